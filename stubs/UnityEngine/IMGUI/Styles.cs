// Stand-in for Unity's immediate-mode GUI looks: GUIContent, GUIStyle (with its states and
// RectOffset), GUISkin and Font. Nothing is drawn; a style measures text from its font size and
// padding, which is all the layout needs.
using System;

namespace UnityEngine
{
    public sealed class Font : Object
    {
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text) { this.text = text ?? string.Empty; }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;

        public RectOffset() { }
        internal RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left; this.right = right; this.top = top; this.bottom = bottom;
        }

        internal int horizontal { get { return left + right; } }
        internal int vertical { get { return top + bottom; } }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;

        internal GUIStyleState Copy() { return new GUIStyleState { textColor = textColor, background = background }; }
    }

    public class GUIStyle
    {
        /// <summary>Text size used when fontSize is 0 (the font's own size).</summary>
        private const int DefaultFontSize = 13;

        public int fontSize;
        public bool wordWrap;
        public RectOffset padding = new RectOffset();
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState onHover = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            wordWrap = other.wordWrap;
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            normal = other.normal.Copy();
            hover = other.hover.Copy();
            onHover = other.onHover.Copy();
        }

        /// <summary>A style named by a string is the current skin's style of that name.</summary>
        public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }

        private float CharWidth { get { return (fontSize > 0 ? fontSize : DefaultFontSize) * 0.6f; } }
        private float LineHeight { get { return (fontSize > 0 ? fontSize : DefaultFontSize) * 1.25f; } }

        /// <summary>The widest text line's width, plus padding.</summary>
        internal float TextWidth(string text)
        {
            int longest = 0;
            foreach (string line in (text ?? string.Empty).Split('\n')) longest = Math.Max(longest, line.Length);
            return longest * CharWidth + padding.horizontal;
        }

        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
        {
            maxWidth = TextWidth(content.text);
            if (!wordWrap) { minWidth = maxWidth; return; }
            int longestWord = 0;
            foreach (string word in content.text.Split(' ', '\n')) longestWord = Math.Max(longestWord, word.Length);
            minWidth = longestWord * CharWidth + padding.horizontal;
        }

        /// <summary>Height of the text laid out in the given width: wrapped lines when wordWrap is on.</summary>
        public float CalcHeight(GUIContent content, float width)
        {
            float inner = Math.Max(CharWidth, width - padding.horizontal);
            int lines = 0;
            foreach (string line in (content.text ?? string.Empty).Split('\n'))
                lines += wordWrap ? Math.Max(1, Mathf.CeilToInt(line.Length * CharWidth / inner)) : 1;
            return lines * LineHeight + padding.vertical;
        }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle toggle = new GUIStyle();
        public GUIStyle textField = new GUIStyle();
        public GUIStyle textArea = new GUIStyle();
        public GUIStyle box = new GUIStyle();
        public GUIStyle window = new GUIStyle();

        /// <summary>The style of that name (any case); an unknown name logs an error and gives an empty style.</summary>
        public GUIStyle GetStyle(string styleName)
        {
            switch ((styleName ?? string.Empty).ToLowerInvariant())
            {
                case "label": return label;
                case "button": return button;
                case "toggle": return toggle;
                case "textfield": return textField;
                case "textarea": return textArea;
                case "box": return box;
                case "window": return window;
            }
            Debug.LogError("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return new GUIStyle();
        }
    }
}
