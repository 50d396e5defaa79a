// The scenes, built in code as the engine would load them (scenes.md): the boot scene here, the
// menus, races and tutorial in the files beside it. Art is blank placeholders: textures with a
// size, clips with a short length.
using System.IO;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Adds the boot scene under "boot", then calls the three partial methods so the files
        /// beside this one can add their own scenes; a partial method that has no body anywhere
        /// makes its call do nothing.
        /// </summary>
        public static void RegisterAll()
        {
            // Boot is passed as the scene's builder and is not run at this point.
            EngineHost.RegisterScene("boot", Boot);
            RegisterMenus();
            RegisterRaces();
            RegisterTutorial();
        }

        static partial void RegisterMenus();
        static partial void RegisterRaces();
        static partial void RegisterTutorial();

        /// <summary>
        /// Builds the boot scene: the camera, then one "Global" object that holds the sound
        /// library, driver library, game state and Global components, with each audio source on its
        /// own child object, and finally a separate root "WordList" object.
        /// </summary>
        private static void Boot()
        {
            MainCamera();
            GameObject global = Obj("Global");
            SoundLibrary sounds = global.AddComponent<SoundLibrary>();
            sounds.clickSound = Obj("clickSound", global.transform).AddComponent<AudioSource>();
            sounds.clickSound.clip = Clip("click");
            sounds.menuBackground = Obj("menuBackground", global.transform).AddComponent<AudioSource>();
            // The menu music clip is given a 60-second length and set to loop, unlike the
            // 0.1-second default used for the click.
            sounds.menuBackground.clip = Clip("menu_music", 60);
            sounds.menuBackground.loop = true;
            global.AddComponent<DriverLibrary>();
            global.AddComponent<GameState>();
            global.AddComponent<Global>();
            WordListController words = Obj("WordList").AddComponent<WordListController>();
            words.buckets = new TextAsset[6];
            for (int i = 0; i < 6; i++)
            {
                // With i from 0 to 5 this reads data/bucket1.txt through data/bucket6.txt under
                // Game.Root. ReadAllText throws if any of them is missing, so the scene build
                // stops there.
                words.buckets[i] = new TextAsset(File.ReadAllText(Path.Combine(Game.Root, "data", "bucket" + (i + 1) + ".txt")));
                words.buckets[i].name = "bucket" + (i + 1);
            }
        }

        /// <summary>
        /// A null parent leaves the object at the scene root, and a null tag keeps the default tag.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, string tag = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            if (tag != null) go.tag = tag;
            return go;
        }

        public static Texture2D Tex(string name, int width = 64, int height = 64)
        {
            Texture2D texture = new Texture2D(width, height);
            texture.name = name;
            return texture;
        }

        /// <summary>
        /// Every movie gets the same 320x240 size, whatever its name.
        /// </summary>
        public static MovieTexture Movie(string name)
        {
            MovieTexture movie = new MovieTexture(320, 240);
            movie.name = name;
            return movie;
        }

        public static AudioClip Clip(string name, float length = 0.1f) { return new AudioClip(name, length); }

        /// <summary>
        /// Names are numbered from 1, so Texs("boost_gauge", 3) gives boost_gauge1, boost_gauge2
        /// and boost_gauge3, each 64x64. A count of 0 gives an empty array.
        /// </summary>
        public static Texture2D[] Texs(string name, int count)
        {
            Texture2D[] textures = new Texture2D[count];
            for (int i = 0; i < count; i++) textures[i] = Tex(name + (i + 1));
            return textures;
        }

        public static AudioClip[] Clips(string name, int count)
        {
            AudioClip[] clips = new AudioClip[count];
            // Like Texs, the names run from 1 to count, and each clip gets the 0.1-second default
            // length.
            for (int i = 0; i < count; i++) clips[i] = Clip(name + (i + 1));
            return clips;
        }

        // A GUITexture placed as Unity places it: viewport position (0..1, depth z) plus a pixel
        // inset in 1024x768 design pixels.
        public static GUITexture Gui(string name, Transform parent, Texture texture, float x, float y, float z, Rect inset, bool enabled = true)
        {
            GUITexture gui = Obj(name, parent).AddComponent<GUITexture>();
            gui.transform.position = new Vector3(x, y, z);
            gui.texture = texture;
            gui.pixelInset = inset;
            gui.enabled = enabled;
            return gui;
        }

        public static Camera MainCamera()
        {
            GameObject go = Obj("Main Camera", null, "MainCamera");
            // The GUILayer lets this camera draw the GUITexture and GUIText elements that the
            // scenes place.
            go.AddComponent<GUILayer>();
            return go.AddComponent<Camera>();
        }
    }
}
