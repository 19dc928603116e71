// Stand-in for Unity's immediate-mode GUI: GUI, GUILayout (with its scopes), GUILayoutOption,
// GUILayoutUtility, GUIUtility and Event. Nothing is drawn: each control is laid out and recorded
// by the host (UnityEngine.Hosting.HostGUI), which prints what a frame drew and answers the
// start program's taps, typing and keys. A button is pressed in the frame a tap names its text.
using System;
using UnityEngine.Hosting;

namespace UnityEngine
{
    /// <summary>
    /// No Layout event type exists here; per the host's own notes, the engine runs one OnGUI pass
    /// per frame. Unity instead calls OnGUI for a Layout event and then again for the frame's input
    /// or repaint event.
    /// </summary>
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        KeyDown = 4,
        KeyUp = 5,
        Repaint = 7,
        Ignore = 11,
        Used = 12
    }

    public enum FocusType
    {
        Keyboard = 1,
        Passive = 2
    }

    /// <summary>The event of the frame's OnGUI pass: a key down or up, a tap's mouse-up, or a repaint.</summary>
    public sealed class Event
    {
        public static Event current { get; set; } = new Event { type = EventType.Repaint };

        public EventType type { get; set; }
        public KeyCode keyCode { get; set; }

        public void Use() { type = EventType.Used; }

        public EventType GetTypeForControl(int controlID) { return type; }

        /// <summary>A key-down event for a key named as KeyCode names it ("return", "a", "uparrow").</summary>
        public static Event KeyboardEvent(string key)
        {
            // Unity reads modifier prefixes in this string (& Alt, ^ Control, % Command, # Shift);
            // this stub does not parse them. A string like "^c" gives KeyCode.None, as does any
            // name that is not a KeyCode.
            KeyCode code;
            if (!Enum.TryParse(key, true, out code)) code = KeyCode.None;
            return new Event { type = EventType.KeyDown, keyCode = code };
        }

        public override bool Equals(object obj)
        {
            var other = obj as Event;
            return other != null && other.type == type && other.keyCode == keyCode;
        }

        public override int GetHashCode() { return ((int)type << 16) ^ (int)keyCode; }
    }

    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, Height, MinWidth, ExpandWidth, ExpandHeight }

        internal readonly Kind kind;
        internal readonly float value;

        internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }

        /// <summary>The value of the last option of that kind, else the fallback.</summary>
        internal static float Get(GUILayoutOption[] options, Kind kind, float fallback)
        {
            if (options != null)
                foreach (GUILayoutOption o in options)
                    if (o != null && o.kind == kind) fallback = o.value;
            return fallback;
        }
    }

    public static class GUILayoutUtility
    {
        /// <summary>Where the last control (or group) was laid out.</summary>
        public static Rect GetLastRect() { return HostGUI.LastRect; }
    }

    public static class GUIUtility
    {
        /// <summary>Ids in call order, starting again each pass, so a control keeps its id from frame to frame.</summary>
        public static int GetControlID(FocusType focus) { return HostGUI.NextControlID(); }

        /// <summary>
        /// The clipboard. Not public: the code reaches it by reflection as a non-public static
        /// property (LogConsole.Copy); the start program reads it as HostGUI.Clipboard.
        /// </summary>
        internal static string systemCopyBuffer { get; set; }
    }

    public static class GUI
    {
        private static GUISkin s_Skin;
        private static GUISkin s_DefaultSkin;

        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;

        /// <summary>While false, controls are drawn but answer no tap or typing.</summary>
        public static bool enabled { get; set; } = true;

        /// <summary>The skin in use; setting null goes back to the built-in one.</summary>
        public static GUISkin skin
        {
            get
            {
                if (s_Skin != null) return s_Skin;
                if ((object)s_DefaultSkin == null) s_DefaultSkin = new GUISkin { name = "DefaultSkin" };
                return s_DefaultSkin;
            }
            set { s_Skin = value; }
        }

        internal static void ResetState()
        {
            color = backgroundColor = contentColor = Color.white;
            enabled = true;
        }

        public static void Label(Rect position, string text) { Label(position, text, skin.label); }
        public static void Label(Rect position, string text, GUIStyle style) { HostGUI.Show(text, style, null, false); }

        public static void Box(Rect position, string text, GUIStyle style) { HostGUI.Show(text, style, null, false); }

        public static void DrawTexture(Rect position, Texture image) { }

        /// <summary>
        /// Both position and scrollPosition are ignored here: content sits at viewRect with no
        /// clipping or shift. Unity clips the content to position and offsets it by the scroll.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            HostGUI.BeginFixedGroup(viewRect, null);
            return scrollPosition;
        }

        public static void EndScrollView() { HostGUI.EndGroup(); }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
        {
            return Choice(selected, texts, style, null, false);
        }

        /// <summary>Toolbars and grids: the tapped entry becomes the selection; the selected one shows as [*entry*].</summary>
        internal static int Choice(int selected, string[] texts, GUIStyle style, GUILayoutOption[] options, bool layout)
        {
            var shown = new string[texts.Length];
            for (int i = 0; i < texts.Length; i++)
                if (HostGUI.Tapped(texts[i])) selected = i;
            for (int i = 0; i < texts.Length; i++)
                shown[i] = i == selected ? "[*" + texts[i] + "*]" : "[" + texts[i] + "]";
            HostGUI.Show(string.Join(" ", shown), style ?? skin.button, options, layout);
            return selected;
        }

        /// <summary>A button: shown as [text] with its tint ("(green, yellow text)"), pressed when tapped this frame.</summary>
        internal static bool Pressed(string text, GUIStyle style, GUILayoutOption[] options)
        {
            bool pressed = HostGUI.Tapped(text);
            var tint = new System.Collections.Generic.List<string>();
            if (backgroundColor != Color.white) tint.Add(Named(backgroundColor));
            if (contentColor != Color.white) tint.Add(Named(contentColor) + " text");
            if (!enabled) tint.Add("disabled");
            HostGUI.Show("[" + text + "]" + (tint.Count > 0 ? " (" + string.Join(", ", tint) + ")" : string.Empty), style ?? skin.button, options);
            return pressed;
        }

        private static string Named(Color c)
        {
            return c == Color.green ? "green" : c == Color.red ? "red" : c == Color.yellow ? "yellow" : c.ToString();
        }

        public static void SetNextControlName(string name) { HostGUI.NameNextControl(name); }
        public static string GetNameOfFocusedControl() { return HostGUI.Focused; }
        public static void FocusControl(string name) { HostGUI.Focused = name; }
    }

    public static class GUILayout
    {
        public class HorizontalScope : IDisposable
        {
            public HorizontalScope(params GUILayoutOption[] options) { BeginHorizontal(options); }
            public HorizontalScope(GUIStyle style, params GUILayoutOption[] options) { BeginHorizontal(style, options); }
            public void Dispose() { EndHorizontal(); }
        }

        public class VerticalScope : IDisposable
        {
            public VerticalScope(params GUILayoutOption[] options) { BeginVertical(options); }
            public VerticalScope(GUIStyle style, params GUILayoutOption[] options) { BeginVertical(style, options); }
            public void Dispose() { EndVertical(); }
        }

        public class AreaScope : IDisposable
        {
            public AreaScope(Rect screenRect) { BeginArea(screenRect); }
            public AreaScope(Rect screenRect, string text, GUIStyle style) { BeginArea(screenRect, text, style); }
            public void Dispose() { EndArea(); }
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
        /// <summary>
        /// ExpandWidth and ExpandHeight are stored, but HostGUI sizes controls only from Width,
        /// Height and MinWidth, so these change nothing. In Unity they let a control stretch.
        /// </summary>
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandWidth, expand ? 1f : 0f); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(GUILayoutOption.Kind.ExpandHeight, expand ? 1f : 0f); }

        public static void Label(string text, params GUILayoutOption[] options) { HostGUI.Label(text, GUI.skin.label, options); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { HostGUI.Label(text, style, options); }

        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { HostGUI.Show(text, style, options); }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text, GUI.skin.button, options); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed(text, style, options); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed(content.text, style, options); }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return Toggle(value, text, GUI.skin.toggle, options); }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options)
        {
            if (HostGUI.Tapped(text)) value = !value;
            HostGUI.Show((value ? "[x] " : "[ ] ") + text, style, options);
            return value;
        }

        /// <summary>Shown as {text}; returns the typed text in the frame it is typed into.</summary>
        public static string TextField(string text, params GUILayoutOption[] options) { return HostGUI.Field(text, GUI.skin.textField, options); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return HostGUI.Field(text, style, options); }

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GUI.Choice(selected, texts, GUI.skin.button, options, true); }
        public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options) { return GUI.Choice(selected, texts, style, options, true); }

        /// <summary>
        /// xCount is ignored, so every entry prints on one line; Unity lays out xCount entries per
        /// row.
        /// </summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Choice(selected, texts, GUI.skin.button, options, true); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return GUI.Choice(selected, texts, style, options, true); }

        public static void Space(float pixels) { HostGUI.Space(pixels); }
        /// <summary>
        /// This takes no room here. In Unity it soaks up spare room and pushes later controls
        /// along.
        /// </summary>
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { HostGUI.BeginGroup(true, options); }
        /// <summary>
        /// The style is ignored, so its padding and background add no room, unlike Unity.
        /// </summary>
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { HostGUI.BeginGroup(true, options); }
        public static void EndHorizontal() { HostGUI.EndGroup(); }

        public static void BeginVertical(params GUILayoutOption[] options) { HostGUI.BeginGroup(false, options); }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { HostGUI.BeginGroup(false, options); }
        public static void EndVertical() { HostGUI.EndGroup(); }

        /// <summary>Scroll views show all their content; the position passes through.</summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { HostGUI.BeginGroup(false, options); return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { HostGUI.BeginGroup(false, options); return scrollPosition; }
        public static void EndScrollView() { HostGUI.EndGroup(); }

        public static void BeginArea(Rect screenRect) { HostGUI.BeginFixedGroup(screenRect, null); }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { HostGUI.BeginFixedGroup(screenRect, text); }
        public static void EndArea() { HostGUI.EndGroup(); }
    }
}
