// The start program's way in to the immediate-mode GUI: the engine runs one OnGUI pass a frame;
// each pass lays out and records what its controls show (LastFrame), and answers the input queued
// here for its frame: a tap on the control showing a text, text typed into a field, and the
// frame's key going down or up as Event.current (keys come from HostInput.PressKey).
using System;
using System.Collections.Generic;

namespace UnityEngine.Hosting
{
    public static class HostGUI
    {
        /// <summary>A laid-out control (Text set) or group of controls (Children set).</summary>
        private sealed class Node
        {
            public string Text;
            public List<Node> Children;
            public bool Horizontal;
            public Rect Rect;
            public Vector2 Cursor;
            public bool Placed = true;
        }

        private static readonly KeyCode[] s_Keys = (KeyCode[])Enum.GetValues(typeof(KeyCode));
        private static readonly List<Node> s_Groups = new List<Node>();
        private static readonly List<string> s_LastFrame = new List<string>();
        private static readonly List<string> s_Tappable = new List<string>();
        private static readonly List<string> s_ShownTappable = new List<string>();
        private static readonly List<string> s_FieldNames = new List<string>();
        private static readonly List<string> s_ShownFieldNames = new List<string>();
        private static string s_Tap;
        private static int s_TapSkip;
        private static string s_Typed;
        private static string s_TypedAfter;
        private static bool s_TypeToFocus;
        private static string s_LastLabel;
        private static string s_NextControlName;
        private static string s_Focused = string.Empty;
        private static Rect s_LastRect;
        private static int s_ControlID;

        // ------------------------------------------------------------------ the start program's side

        /// <summary>
        /// Taps, in a coming frame (in turn with HostInput's queued keys), the button, toggle,
        /// toolbar or grid entry showing exactly this text; occurrence picks among several.
        /// "Label/text" taps the one drawn after that label ("Penguin/Buy Costume").
        /// </summary>
        public static void Tap(string text, int occurrence = 0)
        {
            Input.Queue(() => { s_Tap = text; s_TapSkip = occurrence; });
        }

        /// <summary>
        /// Types text, in a coming frame, into the focused text field (or else the first one drawn),
        /// or into the first field after the label naming afterLabel ("Username" finds "Username: ").
        /// The field's content becomes the text.
        /// </summary>
        public static void Type(string text, string afterLabel = null)
        {
            Input.Queue(() => { s_Typed = text; s_TypedAfter = afterLabel; });
        }

        /// <summary>True when the last pass drew an enabled control a tap on this text would press.</summary>
        public static bool Shows(string text) { return s_ShownTappable.Contains(text); }

        /// <summary>What the last pass drew, a line per row: [button], [x] toggle, {field}, toolbar entries with the selected one as [*entry*].</summary>
        public static IList<string> LastFrame { get { return s_LastFrame.AsReadOnly(); } }

        /// <summary>The clipboard (GUIUtility.systemCopyBuffer).</summary>
        public static string Clipboard { get { return GUIUtility.systemCopyBuffer; } set { GUIUtility.systemCopyBuffer = value; } }

        // ------------------------------------------------------------------ the engine's side

        internal static void BeginPass()
        {
            var root = new Node { Children = new List<Node>(), Rect = new Rect(0f, 0f, Screen.width, Screen.height) };
            s_Groups.Clear();
            s_Groups.Add(root);
            s_Tappable.Clear();
            s_FieldNames.Clear();
            s_LastLabel = null;
            s_NextControlName = null;
            s_ControlID = 0;
            s_TypeToFocus = s_Focused.Length > 0 && s_ShownFieldNames.Contains(s_Focused);
            GUI.ResetState();

            // The frame's event: a key going down, else one coming up, else a tap's mouse-up, else a repaint.
            var e = new Event { type = s_Tap != null ? EventType.MouseUp : EventType.Repaint };
            foreach (KeyCode key in s_Keys)
            {
                if (Input.GetKeyDown(key)) { e.type = EventType.KeyDown; e.keyCode = key; break; }
                if (Input.GetKeyUp(key) && e.type != EventType.KeyUp) { e.type = EventType.KeyUp; e.keyCode = key; }
            }
            Event.current = e;
        }

        internal static void EndPass()
        {
            s_LastFrame.Clear();
            if (s_Groups.Count > 0) Render(s_Groups[0], s_LastFrame);
            s_ShownTappable.Clear();
            s_ShownTappable.AddRange(s_Tappable);
            s_ShownFieldNames.Clear();
            s_ShownFieldNames.AddRange(s_FieldNames);
            s_Tap = null;
            s_Typed = null;
        }

        internal static void Reset()
        {
            s_Groups.Clear();
            s_LastFrame.Clear();
            s_ShownTappable.Clear();
            s_ShownFieldNames.Clear();
            s_Tap = null;
            s_Typed = null;
            s_Focused = string.Empty;
            GUIUtility.systemCopyBuffer = null;
            GUI.ResetState();
        }

        // ------------------------------------------------------------------ controls

        internal static Rect LastRect { get { return s_LastRect; } }
        internal static int NextControlID() { return ++s_ControlID; }
        internal static string Focused { get { return s_Focused; } set { s_Focused = value ?? string.Empty; } }
        internal static void NameNextControl(string name) { s_NextControlName = name; }

        /// <summary>Records a control showing text; with a size it is laid out in the current group.</summary>
        internal static void Show(string text, GUIStyle style, GUILayoutOption[] options, bool layout = true)
        {
            s_NextControlName = null;
            style = style ?? GUI.skin.label;
            float width = GUILayoutOption.Get(options, GUILayoutOption.Kind.Width, Math.Max(style.TextWidth(text), GUILayoutOption.Get(options, GUILayoutOption.Kind.MinWidth, 0f)));
            float height = GUILayoutOption.Get(options, GUILayoutOption.Kind.Height, style.CalcHeight(new GUIContent(text), width));
            Add(new Node { Text = text, Placed = layout }, width, height);
        }

        internal static void Label(string text, GUIStyle style, GUILayoutOption[] options)
        {
            s_LastLabel = text;
            Show(text, style, options);
        }

        /// <summary>True when this frame's tap names the text (and this is the occurrence tapped); the tap is then used up.</summary>
        internal static bool Tapped(string text)
        {
            if (!GUI.enabled) return false;
            string labelled = Trimmed(s_LastLabel) + "/" + text;
            s_Tappable.Add(text);
            s_Tappable.Add(labelled);
            if (s_Tap == null || (s_Tap != text && s_Tap != labelled)) return false;
            if (s_TapSkip-- > 0) return false;
            s_Tap = null;
            return true;
        }

        /// <summary>A text field: takes this frame's typed text if it is the one typed into, and with it the focus.</summary>
        internal static string Field(string text, GUIStyle style, GUILayoutOption[] options)
        {
            string name = s_NextControlName ?? string.Empty;
            s_FieldNames.Add(name);
            bool target = s_TypedAfter != null ? Matches(s_LastLabel, s_TypedAfter) : !s_TypeToFocus || name == s_Focused;
            if (GUI.enabled && s_Typed != null && target)
            {
                text = s_Typed;
                s_Typed = null;
                s_Focused = name;
            }
            Show("{" + text + "}", style, options);
            return text;
        }

        private static bool Matches(string label, string wanted)
        {
            return label != null && Trimmed(label) == Trimmed(wanted);
        }

        private static string Trimmed(string label) { return (label ?? string.Empty).Trim().TrimEnd(':').Trim(); }

        // ------------------------------------------------------------------ layout

        internal static void BeginGroup(bool horizontal, GUILayoutOption[] options)
        {
            if (s_Groups.Count == 0) return;
            var group = new Node { Children = new List<Node>(), Horizontal = horizontal };
            Add(group, GUILayoutOption.Get(options, GUILayoutOption.Kind.Width, 0f), GUILayoutOption.Get(options, GUILayoutOption.Kind.Height, 0f));
            s_Groups.Add(group);
        }

        /// <summary>A group at a fixed place (an area, a scroll view's content): it takes no room in its parent.</summary>
        internal static void BeginFixedGroup(Rect rect, string title)
        {
            if (s_Groups.Count == 0) return;
            if (!string.IsNullOrEmpty(title)) Show(title, GUI.skin.window, null, false);
            var group = new Node { Children = new List<Node>(), Rect = rect, Placed = false };
            Top.Children.Add(group);
            s_Groups.Add(group);
        }

        internal static void EndGroup()
        {
            if (s_Groups.Count <= 1) { Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping."); return; }
            Node group = Top;
            s_Groups.RemoveAt(s_Groups.Count - 1);
            s_LastRect = group.Rect;
            if (!group.Placed) return;
            // A grown group moves its parent's cursor on by what it grew.
            Node parent = Top;
            if (parent.Horizontal) parent.Cursor.x = Math.Max(parent.Cursor.x, group.Rect.xMax - parent.Rect.x);
            else parent.Cursor.y = Math.Max(parent.Cursor.y, group.Rect.yMax - parent.Rect.y);
            Grow(parent, group.Rect);
        }

        internal static void Space(float pixels)
        {
            if (Top.Horizontal) Top.Cursor.x += pixels; else Top.Cursor.y += pixels;
        }

        private static Node Top { get { return s_Groups[s_Groups.Count - 1]; } }

        private static void Add(Node node, float width, float height)
        {
            if (s_Groups.Count == 0) return;
            Node group = Top;
            group.Children.Add(node);
            if (!node.Placed) return;
            node.Rect = new Rect(group.Rect.x + group.Cursor.x, group.Rect.y + group.Cursor.y, width, height);
            if (node.Children != null) return;
            s_LastRect = node.Rect;
            if (group.Horizontal) group.Cursor.x += width; else group.Cursor.y += height;
            Grow(group, node.Rect);
        }

        private static void Grow(Node group, Rect inner)
        {
            if (group.Rect.xMax < inner.xMax) group.Rect.width = inner.xMax - group.Rect.x;
            if (group.Rect.yMax < inner.yMax) group.Rect.height = inner.yMax - group.Rect.y;
        }

        // ------------------------------------------------------------------ printing

        /// <summary>A horizontal group of plain controls is one line; anything else puts each control on its own line.</summary>
        private static void Render(Node group, List<string> lines)
        {
            bool flat = group.Horizontal && group.Children.TrueForAll(c => c.Children == null);
            if (flat)
            {
                var texts = new List<string>();
                foreach (Node c in group.Children)
                    if (!string.IsNullOrEmpty(c.Text)) texts.Add(c.Text.Replace("\n", " ").Trim());
                if (texts.Count > 0) lines.Add(string.Join("  ", texts.ToArray()));
                return;
            }
            foreach (Node c in group.Children)
            {
                if (c.Children != null) { Render(c, lines); continue; }
                foreach (string line in (c.Text ?? string.Empty).Split('\n'))
                    if (line.Trim().Length > 0) lines.Add(line.TrimEnd());
            }
        }
    }
}
