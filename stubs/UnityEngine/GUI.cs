// Part of the plain stand-in for the Unity engine: the immediate-mode GUI (GUI, GUIStyle,
// GUIStyleState, GUISkin, GUISettings, GUIUtility, Event, EventType, KeyCode). Controls react to
// this frame's input event and record what they draw (see GUIHost); nothing is rendered.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only six of Unity's event types exist here, though their numeric values match Unity's.
    /// </summary>
    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Repaint = 7, Layout = 8, Used = 12 }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13 }

    public sealed class Event
    {
        private static Event currentEvent = new Event();

        public EventType type { get; set; } = EventType.Layout;
        public Vector2 mousePosition { get; set; }
        public KeyCode keyCode { get; set; }
        public char character { get; set; }

        // Never null: outside a GUI pass it is a neutral Layout event.
        public static Event current
        {
            // Unity returns null outside OnGUI.
            get { return currentEvent; }
            internal set { currentEvent = value ?? new Event(); }
        }

        public void Use() { type = EventType.Used; }

        public static Event KeyboardEvent(string key)
        {
            KeyCode code;
            char character;
            // Unity's KeyboardEvent also accepts single characters, many other key names and
            // modifier prefixes. Here any name other than return or backspace logs this error and
            // still returns a KeyDown with KeyCode.None and a '\0' character.
            if (!KeyName(key, out code, out character)) Debug.LogError("Unable to find key name that matches '" + key + "'");
            return new Event { type = EventType.KeyDown, keyCode = code, character = character };
        }

        // The key names src and the host use: "return" and "backspace" (typed text goes as characters).
        internal static bool KeyName(string key, out KeyCode code, out char character)
        {
            code = KeyCode.None;
            character = '\0';
            switch ((key ?? "").ToLowerInvariant())
            {
                case "return": code = KeyCode.Return; character = '\n'; return true;
                case "backspace": code = KeyCode.Backspace; character = '\b'; return true;
            }
            return false;
        }

        public override bool Equals(object obj)
        {
            // src compares only with KeyboardEvent(..): a key event equals one of the same key.
            Event other = obj as Event;
            return other != null && type == other.type && (type != EventType.KeyDown || keyCode == other.keyCode);
        }

        public override int GetHashCode() { return ((int)type * 397) ^ (int)keyCode; }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;

        internal GUIStyleState Copy() { return new GUIStyleState { background = background, textColor = textColor }; }
    }

    public class GUIStyle
    {
        public string name { get; set; } = "";
        public Font font { get; set; }
        public TextAnchor alignment { get; set; }
        public Vector2 contentOffset { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public GUIStyleState focused { get; set; } = new GUIStyleState();
        public GUIStyleState onNormal { get; set; } = new GUIStyleState();
        public GUIStyleState onFocused { get; set; } = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            font = other.font;
            alignment = other.alignment;
            contentOffset = other.contentOffset;
            normal = other.normal.Copy();
            hover = other.hover.Copy();
            active = other.active.Copy();
            focused = other.focused.Copy();
            onNormal = other.onNormal.Copy();
            onFocused = other.onFocused.Copy();
        }

        // A style given by name is looked up in the current skin.
        public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
    }

    public class GUISettings
    {
        public Color cursorColor { get; set; } = Color.white;
    }

    public class GUISkin : Object
    {
        private GUIStyle[] styles = new GUIStyle[0];
        private readonly System.Collections.Generic.HashSet<string> warned = new System.Collections.Generic.HashSet<string>();

        public GUIStyle button { get; set; } = new GUIStyle { name = "button" };
        public GUIStyle label { get; } = new GUIStyle { name = "label" };
        public GUISettings settings { get; } = new GUISettings();

        public GUIStyle[] customStyles
        {
            get { return styles; }
            set { styles = value ?? new GUIStyle[0]; }
        }

        public GUISkin() { name = ""; }

        // Case-insensitive; a custom style wins over the built-in button (the only one src asks for by name).
        public GUIStyle GetStyle(string styleName)
        {
            for (int i = styles.Length - 1; i >= 0; i--)
                if (styles[i] != null && string.Equals(styles[i].name, styleName, StringComparison.OrdinalIgnoreCase)) return styles[i];
            // Only the custom styles and button are searched here. A name such as "label" reaches
            // the warning and gets a fresh empty style, while Unity finds its built-in styles by
            // name.
            if (string.Equals(styleName, "button", StringComparison.OrdinalIgnoreCase)) return button;
            // The engine warns on every lookup; once per name keeps the log readable.
            if (warned.Add(styleName ?? "")) Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return new GUIStyle();
        }
    }

    public static class GUIUtility
    {
        // Rotates the GUI drawn after this around a point in screen coordinates.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Matrix4x4 rotate = Matrix4x4.TRS(new Vector3(pivotPoint.x, pivotPoint.y, 0f), Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(new Vector3(-pivotPoint.x, -pivotPoint.y, 0f), Quaternion.identity, Vector3.one);
            GUI.matrix = rotate * GUI.matrix;
        }
    }

    public static class GUI
    {
        private static GUISkin currentSkin;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static Color color { get; set; } = Color.white;

        public static GUISkin skin
        {
            get { return currentSkin ?? (currentSkin = GUIHost.DefaultSkin); }
            set { currentSkin = (object)value == null ? GUIHost.DefaultSkin : value; }
        }

        public static void SetNextControlName(string name) { GUIHost.nextControlName = name; }

        public static void FocusControl(string name) { GUIHost.focus = string.IsNullOrEmpty(name) ? null : name; }

        public static void Label(Rect position, string text) { Label(position, text, skin.label); }

        public static void Label(Rect position, Texture image)
        {
            GUIHost.Draw("Label", position, null, image, skin.label, null);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            GUIHost.Draw("Label", position, text ?? "", null, style, null);
        }

        public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

        // True on a mouse release inside the button while the GUI is enabled.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            // Unity counts a click only when the press began on the same button. Here any release
            // inside the rect counts, even after a press elsewhere; Toggle behaves the same way.
            return GUIHost.Clicked(GUIHost.Draw("Button", position, text ?? "", null, style, null));
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            return GUIHost.Clicked(GUIHost.Draw("Toggle", position, text ?? "", null, style, value ? "on" : "off")) ? !value : value;
        }

        // While focused, typed characters are appended (up to maxLength) and Backspace deletes.
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            text = text ?? "";
            if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
            string key = GUIHost.TextFieldKey();
            Rect screen = GUIHost.ToScreen(position);
            Event e = Event.current;
            if (enabled && e.type == EventType.MouseDown && screen.Contains(e.mousePosition))
            {
                GUIHost.focus = key;
                e.Use();
            }
            bool focused = GUIHost.HasFocus(key);
            if (focused && enabled && e.type == EventType.KeyDown)
            {
                if (e.keyCode == KeyCode.Backspace)
                {
                    if (text.Length > 0)
                    {
                        text = text.Substring(0, text.Length - 1);
                        changed = true;
                    }
                    e.Use();
                }
                else if (e.character >= ' ' && e.character != (char)127)
                {
                    if (maxLength < 0 || text.Length < maxLength)
                    {
                        text += e.character;
                        changed = true;
                    }
                    e.Use();
                }
            }
            GUIHost.Draw("TextField", position, text, null, style, focused ? "focused" : null);
            return text;
        }
    }
}
