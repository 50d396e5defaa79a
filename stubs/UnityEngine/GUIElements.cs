// Part of the plain stand-in for the Unity engine: the legacy GUI elements (GUIElement, GUITexture,
// GUIText, GUILayer), Camera, Screen and Input. Input holds what the host feeds in through GUIHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }

    public class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }

        // The screen rectangle, y up from the bottom: position in viewport units plus the inset.
        internal Rect ScreenRect
        {
            get
            {
                Vector3 p = transform.position;
                Rect r = pixelInset;
                float x = p.x * Screen.width + r.x, y = p.y * Screen.height + r.y;
                return new Rect(Mathf.Min(x, x + r.width), Mathf.Min(y, y + r.height), Mathf.Abs(r.width), Mathf.Abs(r.height));
            }
        }
    }

    public class GUIText : GUIElement
    {
        public string text { get; set; } = "";
    }

    // Marks a camera that draws (and hit-tests) the GUI elements.
    public class GUILayer : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        private Rect viewport = new Rect(0f, 0f, 1f, 1f);

        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        public float fieldOfView { get; set; } = 60f;

        // In screen pixels, origin at the bottom left; kept as a fraction of the screen like the engine.
        public Rect pixelRect
        {
            get { return new Rect(viewport.x * Screen.width, viewport.y * Screen.height, viewport.width * Screen.width, viewport.height * Screen.height); }
            set { viewport = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
        }

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main { get { return Find(true); } }

        // The camera drawing now: set by the host for each repaint OnGUI call, null on input events.
        public static Camera current { get; internal set; }

        internal static Camera Find(bool tagged)
        {
            foreach (Camera c in EngineHost.SceneComponents<Camera>())
                if (c.enabled && (!tagged || c.gameObject.tag == "MainCamera")) return c;
            return null;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; private set; }

        // The desktop resolution of the machine the game runs on.
        public static Resolution currentResolution { get { return new Resolution { width = 1024, height = 768 }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width <= 0 || height <= 0) return;
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            width = 1024;
            height = 768;
            fullScreen = false;
        }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static bool mouseHeld;
        internal static bool mousePressed;
        internal static Vector2 mouse;

        // Held axis values; a virtual button reads 1 in the frame it is pressed.
        public static float GetAxis(string axisName)
        {
            float value;
            if (axes.TryGetValue(axisName, out value)) return value;
            return buttonsDown.Contains(axisName) ? 1f : 0f;
        }

        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }

        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        internal static void Reset()
        {
            axes.Clear();
            buttonsDown.Clear();
            mouseHeld = false;
            mousePressed = false;
            mouse = new Vector2(0f, 0f);
        }
    }
}
