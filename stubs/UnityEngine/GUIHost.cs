// Part of the plain stand-in for the Unity engine: the host's side of GUI and input. The host queues
// mouse and keyboard input (one event a frame); each frame this sends the GUITexture mouse messages,
// hands OnGUI its events, keeps focus, and records what the last repaint drew so the host can show it.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class GUIHost
    {
        private enum Kind { Move, Press, Release, Key }

        private struct Queued
        {
            public Kind kind;
            public Vector2 point;
            public KeyCode key;
            public char character;
        }

        private static readonly Queue<Queued> queue = new Queue<Queued>();
        private static readonly HashSet<string> pendingButtons = new HashSet<string>();
        private static readonly List<string> drawn = new List<string>();
        private static List<string> passFields = new List<string>();
        private static List<string> lastFields = new List<string>();
        private static string drawnScene;
        private static Event frameEvent;
        private static bool released;
        private static bool mouseKnown;
        private static GameObject hovered;
        private static GameObject pressed;
        private static int fieldIndex;
        private static GUISkin defaultSkin;
        internal static string nextControlName;
        internal static string focus;

        internal static GUISkin DefaultSkin { get { return defaultSkin ?? (defaultSkin = new GUISkin { name = "GameSkin" }); } }

        public static void QueueMouseMove(float x, float y) { queue.Enqueue(new Queued { kind = Kind.Move, point = new Vector2(x, y) }); }
        public static void QueueMousePress() { queue.Enqueue(new Queued { kind = Kind.Press }); }
        public static void QueueMouseRelease() { queue.Enqueue(new Queued { kind = Kind.Release }); }

        // A key by name ("return" or "backspace"); false for an unknown name.
        public static bool QueueKey(string key)
        {
            KeyCode code;
            char character;
            if (!Event.KeyName(key, out code, out character)) return false;
            queue.Enqueue(new Queued { kind = Kind.Key, key = code, character = character });
            return true;
        }

        // A typed character.
        public static void QueueChar(char c) { queue.Enqueue(new Queued { kind = Kind.Key, character = c }); }

        public static bool InputPending { get { return queue.Count > 0; } }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        public static void PressButton(string name) { pendingButtons.Add(name); }

        internal static void Reset()
        {
            queue.Clear();
            pendingButtons.Clear();
            drawn.Clear();
            passFields.Clear();
            lastFields.Clear();
            drawnScene = null;
            frameEvent = null;
            released = false;
            mouseKnown = false;
            hovered = null;
            pressed = null;
            nextControlName = null;
            focus = null;
            defaultSkin = null;
            Input.Reset();
            Screen.Reset();
            GUI.skin = null;
            GUI.matrix = Matrix4x4.identity;
            GUI.enabled = true;
            GUI.changed = false;
            GUI.color = Color.white;
            Camera.current = null;
            Event.current = null;
        }

        internal static void BeginFrame()
        {
            frameEvent = null;
            released = false;
            Input.mousePressed = false;
            foreach (string b in pendingButtons) Input.buttonsDown.Add(b);
            pendingButtons.Clear();
            if (queue.Count == 0) return;
            Queued next = queue.Dequeue();
            switch (next.kind)
            {
                case Kind.Move:
                    Input.mouse = next.point;
                    mouseKnown = true;
                    break;
                case Kind.Press:
                    mouseKnown = true;
                    Input.mouseHeld = true;
                    Input.mousePressed = true;
                    frameEvent = new Event { type = EventType.MouseDown, mousePosition = Input.mouse };
                    break;
                case Kind.Release:
                    Input.mouseHeld = false;
                    released = true;
                    frameEvent = new Event { type = EventType.MouseUp, mousePosition = Input.mouse };
                    break;
                case Kind.Key:
                    frameEvent = new Event { type = EventType.KeyDown, keyCode = next.key, character = next.character, mousePosition = Input.mouse };
                    break;
            }
        }

        // Enabled GUITextures on active scene objects, top-most (highest z, then latest) first.
        private static List<GUITexture> Textures()
        {
            return EngineHost.SceneComponents<GUITexture>().Where(t => t.enabled).Select((t, i) => new { t, i })
                .OrderByDescending(p => p.t.transform.position.z).ThenByDescending(p => p.i).Select(p => p.t).ToList();
        }

        private static GameObject HitTest(Vector2 topLeft)
        {
            Vector2 p = new Vector2(topLeft.x, Screen.height - topLeft.y);
            foreach (GUITexture t in Textures())
                if (t.ScreenRect.Contains(p)) return t.gameObject;
            return null;
        }

        internal static void MouseEvents()
        {
            GameObject top = mouseKnown ? HitTest(Input.mouse) : null;
            if (top != hovered)
            {
                GameObject old = hovered;
                hovered = top;
                if (old != null && old.active) EngineHost.SendToObject(old, "OnMouseExit", null);
                if (top != null) EngineHost.SendToObject(top, "OnMouseEnter", null);
            }
            if (Input.mousePressed && hovered != null)
            {
                pressed = hovered;
                EngineHost.SendToObject(pressed, "OnMouseDown", null);
            }
            if (released)
            {
                GameObject target = pressed;
                pressed = null;
                if (target != null && target.active) EngineHost.SendToObject(target, "OnMouseUp", null);
            }
        }

        internal static IEnumerable<Event> Passes()
        {
            List<Event> passes = new List<Event>();
            if (frameEvent != null) passes.Add(frameEvent);
            passes.Add(new Event { type = EventType.Repaint, mousePosition = Input.mouse });
            return passes;
        }

        internal static void BeginPass(Event e)
        {
            Event.current = e;
            fieldIndex = 0;
            if (e.type != EventType.Repaint) return;
            drawn.Clear();
            passFields = new List<string>();
            drawnScene = EngineHost.Scene;
        }

        internal static void BeforeOnGUI()
        {
            GUI.matrix = Matrix4x4.identity;
            GUI.enabled = true;
            GUI.changed = false;
            GUI.color = Color.white;
            GUI.skin = null;
            nextControlName = null;
            // As in the engine, a camera is current only while drawing: none on input events.
            Camera.current = Event.current.type == EventType.Repaint ? Camera.main ?? Camera.Find(false) : null;
        }

        internal static void EndFrame()
        {
            Input.buttonsDown.Clear();
            lastFields = passFields;
            Event.current = new Event { mousePosition = Input.mouse };
        }

        // Control rect -> screen rect through GUI.matrix (bounds of the transformed corners).
        internal static Rect ToScreen(Rect r)
        {
            Matrix4x4 m = GUI.matrix;
            Vector3[] corners =
            {
                m.MultiplyPoint3x4(new Vector3(r.x, r.y, 0f)), m.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y, 0f)),
                m.MultiplyPoint3x4(new Vector3(r.x, r.y + r.height, 0f)), m.MultiplyPoint3x4(new Vector3(r.x + r.width, r.y + r.height, 0f))
            };
            float x0 = corners.Min(c => c.x), y0 = corners.Min(c => c.y);
            return new Rect(x0, y0, corners.Max(c => c.x) - x0, corners.Max(c => c.y) - y0);
        }

        // Records a control in the repaint pass; returns its screen rect.
        internal static Rect Draw(string kind, Rect position, string text, Texture image, GUIStyle style, string state)
        {
            nextControlName = null;
            Rect screen = ToScreen(position);
            if (Event.current.type != EventType.Repaint) return screen;
            string line = kind + (text != null ? " \"" + text.Replace("\n", "\\n") + "\"" : " image " + TextureName(image)) + " " + Format(screen);
            if (style != null && !string.IsNullOrEmpty(style.name)) line += " style " + style.name;
            if (style != null && (object)style.normal.background != null) line += " background " + TextureName(style.normal.background);
            if (state != null) line += " " + state;
            Color tint = GUI.color;
            if (tint.r != 1f || tint.g != 1f || tint.b != 1f || tint.a != 1f)
                line += string.Format(CultureInfo.InvariantCulture, " color ({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", tint.r, tint.g, tint.b, tint.a);
            if (!GUI.enabled) line += " disabled";
            drawn.Add(line);
            return screen;
        }

        // Button and toggle: a press inside is taken; a release inside is a click.
        internal static bool Clicked(Rect screen)
        {
            Event e = Event.current;
            if (!GUI.enabled || !screen.Contains(e.mousePosition)) return false;
            if (e.type == EventType.MouseDown) e.Use();
            if (e.type != EventType.MouseUp) return false;
            e.Use();
            GUI.changed = true;
            return true;
        }

        internal static string TextFieldKey()
        {
            string key = nextControlName ?? "textfield#" + fieldIndex;
            fieldIndex++;
            nextControlName = null;
            if (Event.current.type == EventType.Repaint) passFields.Add(key);
            return key;
        }

        // The focused field; with no (drawn) focus, the only text field of the last repaint takes it.
        internal static bool HasFocus(string key)
        {
            if (focus == key) return true;
            if ((focus == null || !lastFields.Contains(focus)) && lastFields.Count == 1 && lastFields[0] == key)
            {
                focus = key;
                return true;
            }
            return false;
        }

        private static string TextureName(Texture t)
        {
            if ((object)t == null) return "none";
            string name = string.IsNullOrEmpty(t.name) ? "unnamed" : t.name;
            return t is MovieTexture && ((MovieTexture)t).playing ? name + " (playing)" : name;
        }

        private static string Format(Rect r)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            return "(" + Mathf.Round(r.x).ToString(c) + ", " + Mathf.Round(r.y).ToString(c) + ", "
                + Mathf.Round(r.width).ToString(c) + ", " + Mathf.Round(r.height).ToString(c) + ")";
        }

        // Top-left origin rect of a GUITexture.
        private static Rect TopLeft(GUITexture t)
        {
            Rect r = t.ScreenRect;
            return new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
        }

        // What the screen shows: the GUITextures, then the controls of the last repaint in this scene.
        public static List<string> Show()
        {
            List<string> lines = new List<string>();
            foreach (GUITexture t in Textures())
                lines.Add("GUITexture " + t.gameObject.name + " " + Format(TopLeft(t)) + " " + TextureName(t.texture));
            if (drawnScene == EngineHost.Scene) lines.AddRange(drawn);
            return lines;
        }

        // The centre (top-left origin) of the top-most enabled GUITexture of the active object named so.
        public static bool ClickTarget(string objectName, out Vector2 point)
        {
            foreach (GUITexture t in Textures())
            {
                if (t.gameObject.name != objectName) continue;
                Rect r = TopLeft(t);
                point = new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
                return true;
            }
            point = new Vector2(0f, 0f);
            return false;
        }
    }
}
