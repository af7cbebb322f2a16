// Stand-in for UnityEngine.Input and Screen: state the host sets through Engine (PressKey, Tap); no button or axis moves.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only these two phases exist, while Unity's TouchPhase also has Moved, Stationary and
    /// Canceled. The two kept here have Unity's values.
    /// </summary>
    public enum TouchPhase { Began = 0, Ended = 3 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public sealed class Input
    {
        internal static readonly List<KeyCode> s_pendingKeys = new List<KeyCode>();
        internal static readonly List<Vector2> s_pendingTaps = new List<Vector2>();
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>();
        static readonly List<Touch> s_touches = new List<Touch>();
        static Vector3 s_mousePosition;

        public static Vector3 mousePosition { get { return s_mousePosition; } }

        // one frame of input: last frame's presses are released, the pending ones pressed
        internal static void NextFrame()
        {
            s_held.Clear();
            s_down.Clear();
            foreach (KeyCode k in s_pendingKeys)
            {
                s_held.Add(k);
                s_down.Add(k);
            }
            s_pendingKeys.Clear();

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
                s_touches.Clear();
                s_touches.Add(new Touch { fingerId = 0, position = p, phase = TouchPhase.Began });
            }
        }

        internal static void Reset()
        {
            s_pendingKeys.Clear();
            s_pendingTaps.Clear();
            s_held.Clear();
            s_down.Clear();
            s_touches.Clear();
            s_mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        /// <summary>
        /// An unknown key name gives false here, while Unity throws an ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }

        static bool TryKey(string name, out KeyCode key)
        {
            return System.Enum.TryParse(name.Replace(" ", ""), true, out key);
        }

        public static bool GetButton(string buttonName) { return false; }

        public static float GetAxis(string axisName) { return 0f; }

        /// <summary>
        /// This is always empty, unlike Unity, which lists the connected joysticks.
        /// </summary>
        public static string[] GetJoystickNames() { return new string[0]; }

        // a tap presses the left button (0) only
        public static bool GetMouseButton(int button) { return button == 0 && GetKey(KeyCode.Mouse0); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && GetKeyDown(KeyCode.Mouse0); }

        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
    }

    public sealed class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720, unlike Unity, whose Screen reports the current screen
        /// or window size.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    // The keys the game and the host use; values are the stand-in's own.
    public enum KeyCode
    {
        None, Escape, Return, Space, Backspace, Tab, UpArrow, DownArrow, LeftArrow, RightArrow,
        Mouse0,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4,
        JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
        JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13, JoystickButton14,
        JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
    }
}
