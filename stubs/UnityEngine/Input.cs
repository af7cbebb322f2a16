// Stand-in for UnityEngine.Input and Screen: state the host sets through Engine (PressKey, Tap, SetAxis).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        internal static readonly List<KeyCode> s_pendingKeys = new List<KeyCode>();
        internal static readonly List<string> s_pendingButtons = new List<string>();
        internal static readonly List<Vector2> s_pendingTaps = new List<Vector2>();
        internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        static readonly HashSet<string> s_buttons = new HashSet<string>(), s_buttonsDown = new HashSet<string>(), s_buttonsUp = new HashSet<string>();
        static readonly List<Touch> s_touches = new List<Touch>();
        static Vector3 s_mousePosition;

        public static Vector3 mousePosition { get { return s_mousePosition; } }

        // one frame of input: last frame's presses are released, the pending ones pressed
        internal static void NextFrame()
        {
            s_up.Clear();
            s_up.UnionWith(s_held);
            s_held.Clear();
            s_down.Clear();
            s_buttonsUp.Clear();
            s_buttonsUp.UnionWith(s_buttons);
            s_buttons.Clear();
            s_buttonsDown.Clear();
            foreach (KeyCode k in s_pendingKeys)
            {
                s_held.Add(k);
                s_down.Add(k);
                s_up.Remove(k);
            }
            s_pendingKeys.Clear();
            foreach (string b in s_pendingButtons)
            {
                s_buttons.Add(b);
                s_buttonsDown.Add(b);
                s_buttonsUp.Remove(b);
            }
            s_pendingButtons.Clear();

            List<Touch> ended = new List<Touch>();
            foreach (Touch t in s_touches)
                if (t.phase == TouchPhase.Began)
                {
                    Touch e = t;
                    e.phase = TouchPhase.Ended;
                    ended.Add(e);
                }
            s_touches.Clear();
            s_touches.AddRange(ended);
            if (s_pendingTaps.Count > 0)
            {
                Vector2 p = s_pendingTaps[0];
                s_pendingTaps.RemoveAt(0);
                s_mousePosition = new Vector3(p.x, p.y, 0f);
                s_held.Add(KeyCode.Mouse0);
                s_down.Add(KeyCode.Mouse0);
                s_up.Remove(KeyCode.Mouse0);
                s_touches.Clear();
                s_touches.Add(new Touch { fingerId = 0, position = p, tapCount = 1, phase = TouchPhase.Began });
            }
        }

        internal static void Reset()
        {
            s_pendingKeys.Clear();
            s_pendingButtons.Clear();
            s_pendingTaps.Clear();
            s_axes.Clear();
            s_held.Clear();
            s_down.Clear();
            s_up.Clear();
            s_buttons.Clear();
            s_buttonsDown.Clear();
            s_buttonsUp.Clear();
            s_touches.Clear();
            s_mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
        public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }

        static bool TryKey(string name, out KeyCode key)
        {
            return System.Enum.TryParse(name.Replace(" ", ""), true, out key);
        }

        public static bool GetButton(string buttonName) { return s_buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_buttonsDown.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return s_buttonsUp.Contains(buttonName); }

        public static float GetAxis(string axisName) { float v; return s_axes.TryGetValue(axisName, out v) ? v : 0f; }

        public static string[] GetJoystickNames() { return new string[0]; }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static int touchCount { get { return s_touches.Count; } }
        public static Touch[] touches { get { return s_touches.ToArray(); } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

    }

    public sealed class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightCommand = 309, RightApple = 309, RightWindows = 312,
        Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
        JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
        JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344,
        JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
    }
}
