// Part of the plain stand-in for the Unity engine: assets and rendering data - textures, movie
// textures, fonts, text assets, materials, meshes, MeshFilter, Renderer, legacy Animation and
// AnimationState, the legacy ParticleEmitter, and Resources (reads .wav/.txt/.png from
// EngineHost.ResourcesPath). Nothing is drawn or animated on screen; the objects hold their data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        internal int texWidth;
        internal int texHeight;

        protected Texture() { }

        public int width { get { return texWidth; } }
        public int height { get { return texHeight; } }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            texWidth = width;
            texHeight = height;
        }
    }

    // A movie has no frames here: it is playing from Play until Stop.
    public class MovieTexture : Texture
    {
        private bool playing;
        public bool loop;

        // Not an engine member: the host makes placeholder movies of a given size.
        public MovieTexture(int width, int height)
        {
            texWidth = width;
            texHeight = height;
        }

        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public class Font : Object
    {
        public Font() { }
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text) { content = text ?? ""; }

        public string text { get { return content; } }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    public class Mesh : Object
    {
        public Bounds bounds;

        public Mesh() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        private Material shared;
        private Material instance;
        public bool enabled = true;

        public Material sharedMaterial { get { return shared; } set { shared = value; } }

        // As in the engine, the first read of material gives this renderer its own copy of the
        // shared material; an assigned material is used as it is.
        public Material material
        {
            get
            {
                if (shared && (object)shared != (object)instance)
                {
                    instance = new Material(shared);
                    instance.name = shared.name + " (Instance)";
                    shared = instance;
                }
                return shared;
            }
            set { shared = instance = value; }
        }

        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            instance = null;
        }
    }

    public class AnimationClip : Object
    {
        private readonly float clipLength;

        public AnimationClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length { get { return clipLength; } }
    }

    // A state plays its clip once on the scaled clock (Time.time) at its speed.
    public class AnimationState
    {
        private float speedValue = 1f;
        private float baseTime;
        private float startedAt;
        private bool playing;
        public string name;
        public AnimationClip clip;
        public int layer;

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        private float Raw { get { return playing ? baseTime + (Time.time - startedAt) * speedValue : baseTime; } }
        private bool Done { get { return !clip || Raw >= clip.length; } }

        public float speed
        {
            get { return speedValue; }
            set
            {
                baseTime = Raw;
                startedAt = Time.time;
                speedValue = value;
            }
        }

        public float time
        {
            get { return playing && Done ? 0f : Raw; }
            set
            {
                baseTime = value;
                startedAt = Time.time;
            }
        }

        public bool enabled
        {
            get { return playing && !Done; }
            set
            {
                baseTime = value && Done ? 0f : time;
                startedAt = Time.time;
                playing = value;
            }
        }

        // Play keeps a state that is already running where it is; otherwise it starts from 0.
        internal void Start() { if (!enabled) enabled = true; }

        internal void Stop()
        {
            playing = false;
            baseTime = 0f;
        }

        internal AnimationState Copy()
        {
            AnimationState copy = new AnimationState(clip, name);
            copy.speedValue = speedValue;
            copy.layer = layer;
            return copy;
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying { get { return states.Exists(s => s.enabled); } }

        // A clip added under a name already in use replaces that state.
        public void AddClip(AnimationClip clip, string newName)
        {
            if (!clip)
            {
                Debug.LogError("AddClip: the clip is null");
                return;
            }
            int index = states.FindIndex(s => s.name == newName);
            if (index >= 0) states[index] = new AnimationState(clip, newName);
            else states.Add(new AnimationState(clip, newName));
        }

        public bool Play() { return Play(PlayMode.StopSameLayer); }

        public bool Play(PlayMode mode)
        {
            if (!clip) return false;
            AnimationState state = states.Find(s => s.name == clip.name && (object)s.clip == (object)clip)
                ?? states.Find(s => (object)s.clip == (object)clip);
            if (state == null)
            {
                Debug.LogWarning("Default clip could not be found in attached animations list.");
                return false;
            }
            return PlayState(state, mode);
        }

        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            return PlayState(state, mode);
        }

        private bool PlayState(AnimationState state, PlayMode mode)
        {
            foreach (AnimationState other in states)
                if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer)) other.Stop();
            state.Start();
            return true;
        }

        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        // An Instantiate copy gets its own states, so changing it leaves the original alone.
        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            states = ((Animation)source).states.ConvertAll(s => s.Copy());
        }
    }

    public struct Particle
    {
        public Vector3 position;
        public Color color;
        public float energy;
        public float size;
    }

    public class ParticleEmitter : Component
    {
        private List<Particle> live = new List<Particle>();
        public bool emit = true;
        public float minSize = 0.1f;
        public float maxSize = 0.1f;
        public float minEnergy = 3f;
        public float maxEnergy = 3f;
        public float minEmission = 10f;
        public float maxEmission = 15f;

        // Reading gives a copy; writing replaces the live particles, dropping those without energy.
        public Particle[] particles
        {
            get { return live.ToArray(); }
            set { live = new List<Particle>(value ?? new Particle[0]).FindAll(p => p.energy > 0f); }
        }

        public int particleCount { get { return live.Count; } }

        public void Emit() { Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission))); }

        public void Emit(int count)
        {
            Vector3 at = transform.position;
            for (int i = 0; i < count; i++)
            {
                Particle p = new Particle();
                p.position = at;
                p.color = Color.white;
                p.energy = Random.Range(minEnergy, maxEnergy);
                p.size = Random.Range(minSize, maxSize);
                live.Add(p);
            }
        }

        public void ClearParticles() { live.Clear(); }

        // Live particles are not part of a copy made by Instantiate.
        internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
        {
            base.CopyFrom(source, map);
            live = new List<Particle>();
        }
    }

    // Assets are files under EngineHost.ResourcesPath: <name>.wav an AudioClip (length from the
    // header), <name>.txt a TextAsset, <name>.png a Texture2D (size from the header). Loading the
    // same unchanged file again gives the same object, as in the engine.
    public static class Resources
    {
        private static readonly string[] extensions = { ".wav", ".txt", ".png" };
        private static readonly Dictionary<string, KeyValuePair<DateTime, Object>> cache = new Dictionary<string, KeyValuePair<DateTime, Object>>();

        public static Object Load(string path, Type systemTypeInstance)
        {
            string basePath = Path.Combine(EngineHost.ResourcesPath, path);
            foreach (string ext in extensions)
                if (systemTypeInstance.IsAssignableFrom(AssetType(ext)) && File.Exists(basePath + ext))
                {
                    Object asset = LoadFile(basePath + ext);
                    if (asset) return asset;
                }
            return null;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> found = new List<Object>();
            string folder = Path.Combine(EngineHost.ResourcesPath, path);
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    Type type = AssetType(Path.GetExtension(file).ToLowerInvariant());
                    if (type == null || !systemTypeInstance.IsAssignableFrom(type)) continue;
                    Object asset = LoadFile(file);
                    if (asset) found.Add(asset);
                }
            }
            else
            {
                Object asset = Load(path, systemTypeInstance);
                if (asset) found.Add(asset);
            }
            return found.ToArray();
        }

        private static Type AssetType(string ext)
        {
            switch (ext)
            {
                case ".wav": return typeof(AudioClip);
                case ".txt": return typeof(TextAsset);
                case ".png": return typeof(Texture2D);
                default: return null;
            }
        }

        private static Object LoadFile(string file)
        {
            string full = Path.GetFullPath(file);
            DateTime stamp = File.GetLastWriteTimeUtc(full);
            KeyValuePair<DateTime, Object> cached;
            if (cache.TryGetValue(full, out cached) && cached.Key == stamp && cached.Value) return cached.Value;
            string name = Path.GetFileNameWithoutExtension(full);
            Object asset = null;
            try
            {
                switch (Path.GetExtension(full).ToLowerInvariant())
                {
                    case ".wav": asset = ReadWav(full, name); break;
                    case ".png": asset = ReadPng(full, name); break;
                    case ".txt":
                        asset = new TextAsset(File.ReadAllText(full));
                        asset.name = name;
                        break;
                }
            }
            catch (IOException e) { Debug.LogWarning("Could not read asset " + full + ": " + e.Message); }
            if (asset) cache[full] = new KeyValuePair<DateTime, Object>(stamp, asset);
            else Debug.LogWarning("Not a readable asset: " + full);
            return asset;
        }

        // Walks the RIFF chunks: "fmt " gives channels, sample rate and bits, "data" the byte count.
        private static AudioClip ReadWav(string file, string name)
        {
            using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
            {
                Stream s = r.BaseStream;
                if (s.Length < 12 || Tag(r) != "RIFF") return null;
                r.ReadUInt32();
                if (Tag(r) != "WAVE") return null;
                long channels = 0, sampleRate = 0, bits = 0, byteRate = 0, dataSize = -1;
                while (s.Length - s.Position >= 8 && (dataSize < 0 || sampleRate == 0))
                {
                    string id = Tag(r);
                    long size = r.ReadUInt32();
                    long next = s.Position + size + (size & 1);
                    if (id == "fmt " && size >= 16)
                    {
                        r.ReadUInt16();
                        channels = r.ReadUInt16();
                        sampleRate = r.ReadUInt32();
                        byteRate = r.ReadUInt32();
                        r.ReadUInt16();
                        bits = r.ReadUInt16();
                    }
                    else if (id == "data") dataSize = Math.Min(size, s.Length - s.Position);
                    s.Position = next;
                }
                long bytesPerSecond = sampleRate * channels * bits / 8;
                if (bytesPerSecond <= 0) bytesPerSecond = byteRate;
                if (dataSize < 0 || bytesPerSecond <= 0) return null;
                return new AudioClip(name, (float)((double)dataSize / bytesPerSecond));
            }
        }

        private static string Tag(BinaryReader r) { return Encoding.ASCII.GetString(r.ReadBytes(4)); }

        // A PNG starts with its 8-byte signature and the IHDR chunk: width and height, big-endian.
        private static Texture2D ReadPng(string file, string name)
        {
            byte[] head = new byte[24];
            using (FileStream f = File.OpenRead(file))
                if (f.ReadAtLeast(head, 24, false) < 24) return null;
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            for (int i = 0; i < 8; i++) if (head[i] != signature[i]) return null;
            if (Encoding.ASCII.GetString(head, 12, 4) != "IHDR") return null;
            Texture2D texture = new Texture2D(BigEndian(head, 16), BigEndian(head, 20));
            texture.name = name;
            return texture;
        }

        private static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
    }
}
