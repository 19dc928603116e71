// Stand-in for Unity's Input: keys, mouse and touches come from the start program (HostInput)
// and last one frame each (down, then up), as a tap or key press would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// This Touch carries only fingerId, position and phase; members that Unity's Touch also has,
    /// such as deltaPosition or tapCount, are absent here.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly Queue<Action> s_Queued = new Queue<Action>();
        private static readonly List<Touch> s_Touches = new List<Touch>();
        private static string s_InputString = string.Empty;

        /// <summary>As on a phone (simulateMouseWithTouches), the first touch stands for the mouse.</summary>
        public static Vector3 mousePosition { get { return simulateMouseWithTouches && s_Touches.Count > 0 ? (Vector3)s_Touches[0].position : s_MousePosition; } internal set { s_MousePosition = value; } }
        private static Vector3 s_MousePosition;
        public static bool anyKey { get { return s_Held.Count > 0; } }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }
        public static string inputString { get { return s_InputString; } }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch[] touches { get { return s_Touches.ToArray(); } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button) || Touched(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button) || Touched(button, TouchPhase.Began); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button) || Touched(button, TouchPhase.Ended, TouchPhase.Canceled); }

        private static bool Touched(int button, params TouchPhase[] phases)
        {
            return button == 0 && simulateMouseWithTouches && s_Touches.Count > 0 && Array.IndexOf(phases, s_Touches[0].phase) >= 0;
        }
        /// <summary>
        /// These three always return false and ignore the name, whereas Unity reads the named
        /// virtual button from the Input Manager and throws an ArgumentException for a name that is
        /// not set up there.
        /// </summary>
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        private static KeyCode KeyFromName(string name)
        {
            KeyCode key;
            if (name.Length == 1 && char.IsLetterOrDigit(name[0]))
                return char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : KeyCode.A + (char.ToLowerInvariant(name[0]) - 'a');
            string compact = name.Replace(" ", string.Empty);
            if (compact == "escape") return KeyCode.Escape;
            if (compact == "return" || compact == "enter") return KeyCode.Return;
            // A name that Enum.TryParse cannot match, such as Unity's own "up" or "[1]", yields
            // KeyCode.None, so GetKey and its kin quietly return false where Unity throws an
            // ArgumentException for an unknown key name; "left shift" works here only because the
            // spaces are stripped to give "leftshift".
            return Enum.TryParse(compact, true, out key) ? key : KeyCode.None;
        }

        internal static void Press(KeyCode key)
        {
            s_Queued.Enqueue(() => { s_Held.Add(key); s_Down.Add(key); });
            s_Queued.Enqueue(() => { s_Held.Remove(key); s_Up.Add(key); });
        }

        internal static void Queue(Action change) { s_Queued.Enqueue(change); }

        internal static void SetTouches(IEnumerable<Touch> touches)
        {
            s_Touches.Clear();
            s_Touches.AddRange(touches);
        }

        internal static void Type(string text) { s_Queued.Enqueue(() => s_InputString = text); }

        internal static void BeginFrame()
        {
            if (s_Queued.Count > 0) s_Queued.Dequeue()();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_InputString = string.Empty;
        }

        internal static bool HasQueued { get { return s_Queued.Count > 0; } }

        internal static void Reset()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_Queued.Clear();
            s_Touches.Clear();
            s_InputString = string.Empty;
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Exclaim = 33,
        DoubleQuote = 34,
        Hash = 35,
        Dollar = 36,
        Percent = 37,
        Ampersand = 38,
        Quote = 39,
        LeftParen = 40,
        RightParen = 41,
        Asterisk = 42,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58,
        Semicolon = 59,
        Less = 60,
        Equals = 61,
        Greater = 62,
        Question = 63,
        At = 64,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        Caret = 94,
        Underscore = 95,
        BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        LeftCurlyBracket = 123,
        Pipe = 124,
        RightCurlyBracket = 125,
        Tilde = 126,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        RightCommand = 309,
        RightApple = 309,
        LeftCommand = 310,
        LeftApple = 310,
        LeftWindows = 311,
        RightWindows = 312,
        AltGr = 313,
        Help = 315,
        Print = 316,
        SysReq = 317,
        Break = 318,
        Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
    }
}
