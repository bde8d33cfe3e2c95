// Stand-in for Unity: UnityEngine.Input. Nothing is pressed and the mouse rests at (0,0) unless a test presses
// something through EngineHost.PressKey / ReleaseKey / PressMouseButton / ReleaseMouseButton / SetMousePosition.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
        static Vector3 s_MousePosition;
        static Vector2 s_ScrollDelta;
        static Vector2 s_PendingScroll;

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return s_ScrollDelta; } }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }


        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // The Input Manager's axes the scripts read: the wheel; "Horizontal" D/right arrow minus A/left arrow, "Vertical" W/up
        // arrow minus S/down arrow, at once (no smoothing); any other axis rests at 0.
        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse ScrollWheel") return s_ScrollDelta.y * 0.1f;
            if (axisName == "Horizontal") return KeyAxis(KeyCode.D, KeyCode.RightArrow) - KeyAxis(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return KeyAxis(KeyCode.W, KeyCode.UpArrow) - KeyAxis(KeyCode.S, KeyCode.DownArrow);
            // Unity throws an ArgumentException for an axis that is not set up in the Input
            // Manager.
            return 0f;
        }

        static float KeyAxis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

        // The project's Input Manager buttons the scripts read, each on its key (the TPC kit's "Sight": the right mouse
        // button, UInput.GetButton -> WeaponZoom.Update); any other button is never pressed.
        static readonly Dictionary<string, KeyCode> s_Buttons = new Dictionary<string, KeyCode> { { "Sight", KeyCode.Mouse1 } };

        /// <summary>
        /// A button name missing from s_Buttons gives false here; Unity throws an ArgumentException
        /// for a button that is not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return s_Buttons.TryGetValue(buttonName, out KeyCode k) && GetKey(k); }
        public static bool GetButtonDown(string buttonName) { return s_Buttons.TryGetValue(buttonName, out KeyCode k) && GetKeyDown(k); }
        public static bool GetButtonUp(string buttonName) { return s_Buttons.TryGetValue(buttonName, out KeyCode k) && GetKeyUp(k); }

        static KeyCode KeyFromName(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            string n = name.Trim();
            if (n.Length == 1)
            {
                char ch = char.ToLowerInvariant(n[0]);
                if (ch >= 'a' && ch <= 'z') return (KeyCode)ch;
                if (ch >= '0' && ch <= '9') return KeyCode.Alpha0 + (ch - '0');
                if (ch == ' ') return KeyCode.Space;
            }
            switch (n.ToLowerInvariant())
            {
                case "enter": return KeyCode.Return;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
            }
            KeyCode k;
            if (Enum.TryParse(n.Replace(" ", string.Empty), true, out k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        // ---- simulation (EngineHost calls these) ----
        internal static void Press(KeyCode key) { s_PendingDown.Add(key); }
        internal static void Release(KeyCode key) { s_PendingUp.Add(key); }
        internal static void SetMouse(Vector3 position) { s_MousePosition = position; }
        internal static void Scroll(Vector2 delta) { s_PendingScroll += delta; }

        // start of a frame: pending presses become this frame's "down"
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode k in s_PendingDown)
            {
                if (s_Held.Add(k)) s_Down.Add(k);
            }
            foreach (KeyCode k in s_PendingUp)
            {
                if (s_Held.Remove(k)) s_Up.Add(k);
            }
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_ScrollDelta = s_PendingScroll;
            s_PendingScroll = Vector2.zero;
        }

        internal static void ResetState()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear();
            s_MousePosition = Vector3.zero;
            s_ScrollDelta = s_PendingScroll = Vector2.zero;
        }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }


    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
}
