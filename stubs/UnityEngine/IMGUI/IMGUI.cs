// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, styles, skin, Event). Nothing is
// drawn and layout keeps no geometry. Each OnGUI pass records the texts its controls show
// (HostInput.GUITexts), and a control answers the start program's input in the next pass: a
// click queued for the text it shows (HostInput.ClickGUI), text typed into the focused field, or
// else into the first field drawn (HostInput.TypeGUI). Disabled controls (GUI.enabled false)
// answer nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Ignore = 11, Used = 12 }

    public enum FocusType { Keyboard = 1, Passive = 2 }

    /// <summary>The pass's event: a key that went down this frame, else Repaint.</summary>
    public sealed class Event
    {
        public static Event current { get; internal set; } = new Event();

        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; }

        public void Use() { type = EventType.Used; }

        /// <summary>A key press event for a key name such as "return" or "a".</summary>
        public static Event KeyboardEvent(string key)
        {
            KeyCode code;
            if (!Enum.TryParse(key, true, out code)) code = KeyCode.None;
            return new Event { type = EventType.KeyDown, keyCode = code };
        }

        public override bool Equals(object obj)
        {
            var other = obj as Event;
            return !ReferenceEquals(other, null) && other.type == type && other.keyCode == keyCode;
        }

        public override int GetHashCode() { return ((int)type << 16) ^ (int)keyCode; }

        public static bool operator ==(Event a, Event b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(Event a, Event b) { return !(a == b); }

        public EventType GetTypeForControl(int controlID) { return type; }
    }

    public class GUIContent
    {
        public string text;

        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left; this.right = right; this.top = top; this.bottom = bottom;
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public int fontSize;
        public bool wordWrap;
        public RectOffset padding = new RectOffset();
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState onHover = new GUIStyleState();

        public GUIStyle() { }

        /// <summary>A style named by a string is the skin's style of that name.</summary>
        public static implicit operator GUIStyle(string name)
        {
            switch (name)
            {
                case "label": return GUI.skin.label;
                case "box": return GUI.skin.box;
                case "window": return GUI.skin.window;
                default: return new GUIStyle();
            }
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            hover = new GUIStyleState { textColor = other.hover.textColor, background = other.hover.background };
            onHover = new GUIStyleState { textColor = other.onHover.textColor, background = other.onHover.background };
        }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle window = new GUIStyle();
    }

    public sealed class Font : Object { }

    public sealed class GUILayoutOption { }

    public static class GUIUtility
    {
        private static int s_NextControlID;

        public static int GetControlID(FocusType focus) { return ++s_NextControlID; }

        /// <summary>The clipboard; code reaches it by reflection, as it is not public.</summary>
        internal static string systemCopyBuffer { get; set; }
    }

    public static class GUILayoutUtility
    {
        public static Rect GetLastRect() { return new Rect(); }
    }

    public static class GUI
    {
        private static readonly List<string> s_Shown = new List<string>();
        private static string s_Click;
        private static string s_Typed;
        private static string s_NextControlName;
        private static string s_Focused;
        private static GUISkin s_Skin;

        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static Color contentColor = Color.white;
        public static bool enabled = true;

        public static GUISkin skin
        {
            get { return s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>()); }
            set { s_Skin = value; }
        }

        internal static IList<string> Shown { get { return s_Shown; } }
        internal static void QueueClick(string text) { s_Click = text; }
        internal static void QueueText(string text) { s_Typed = text; }

        /// <summary>Starts a pass: forgets the last pass's texts and reads this frame's key.</summary>
        internal static void BeginPass()
        {
            s_Shown.Clear();
            enabled = true;
            var e = new Event();
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(key)) { e.type = EventType.KeyDown; e.keyCode = key; break; }
            }
            Event.current = e;
        }

        internal static bool Clicked(string text)
        {
            s_Shown.Add(text);
            if (!enabled || s_Click == null || s_Click != text) return false;
            s_Click = null;
            return true;
        }

        internal static string Field(string text)
        {
            string name = s_NextControlName;
            s_NextControlName = null;
            if (enabled && s_Typed != null && (s_Focused == null || s_Focused == name))
            {
                text = s_Typed;
                s_Typed = null;
            }
            s_Shown.Add(text);
            return text;
        }

        public static void Label(Rect position, string text) { s_Shown.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { s_Shown.Add(text); }
        public static void Box(Rect position, string text) { s_Shown.Add(text); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { s_Shown.Add(content.text); }
        public static void DrawTexture(Rect position, Texture image) { }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }

        public static int SelectionGrid(Rect position, int selected, GUIContent[] contents, int xCount, GUIStyle style)
        {
            for (int i = 0; i < contents.Length; i++)
                if (Clicked(contents[i].text)) selected = i;
            return selected;
        }

        public static void SetNextControlName(string name) { s_NextControlName = name; }
        public static string GetNameOfFocusedControl() { return s_Focused ?? string.Empty; }
        public static void FocusControl(string name) { s_Focused = name; }
    }

    public static class GUILayout
    {
        public class HorizontalScope : IDisposable
        {
            public HorizontalScope(params GUILayoutOption[] options) { }
            public HorizontalScope(GUIStyle style, params GUILayoutOption[] options) { }
            public void Dispose() { }
        }

        public class VerticalScope : IDisposable
        {
            public VerticalScope(params GUILayoutOption[] options) { }
            public VerticalScope(GUIStyle style, params GUILayoutOption[] options) { }
            public void Dispose() { }
        }

        public class AreaScope : IDisposable
        {
            public AreaScope(Rect screenRect) { }
            public AreaScope(Rect screenRect, string text, GUIStyle style) { GUI.Shown.Add(text); }
            public void Dispose() { }
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Shown.Add(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Shown.Add(text); }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Shown.Add(text); }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(content.text); }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }

        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Field(text); }

        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options)
        {
            for (int i = 0; i < texts.Length; i++)
                if (GUI.Clicked(texts[i])) selected = i;
            return selected;
        }

        public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options)
        {
            return Toolbar(selected, texts, options);
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            return Toolbar(selected, texts, options);
        }

        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options)
        {
            return Toolbar(selected, texts, options);
        }

        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { GUI.Shown.Add(text); }
        public static void EndArea() { }
    }
}

namespace UnityEngine.Profiling
{
    /// <summary>Memory figures of this process, from its garbage collector.</summary>
    public static class Profiler
    {
        public static long GetTotalAllocatedMemory() { return GC.GetTotalMemory(false); }
        public static long GetTotalReservedMemory() { return GC.GetGCMemoryInfo().TotalCommittedBytes; }
        public static long GetTotalUnusedReservedMemory() { return Math.Max(0, GetTotalReservedMemory() - GetTotalAllocatedMemory()); }
        public static long GetMonoHeapSize() { return GC.GetGCMemoryInfo().HeapSizeBytes; }
    }
}
