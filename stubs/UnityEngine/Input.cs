// Stand-in for Unity: input. The host sets the touches (they stay until changed), mouse state and key
// presses; the scripts read them as on a device.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static bool s_MouseHeld, s_MouseDown, s_MouseUp;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static bool multiTouchEnabled = true;

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

        public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }

        /// <summary>Host side: the fingers on the screen from the next frame on.</summary>
        public static void SetTouches(params Touch[] touches) { s_Touches = touches; }

        /// <summary>Host side: the key is down during the next frame only.</summary>
        public static void PressKey(KeyCode key) { s_Pressed.Add(key); }

        /// <summary>Host side: the left mouse button and pointer for the next frame.</summary>
        public static void SetMouse(Vector3 position, bool held)
        {
            mousePosition = position;
            s_MouseDown = held && !s_MouseHeld;
            s_MouseUp = !held && s_MouseHeld;
            s_MouseHeld = held;
        }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_Pressed);
            s_Pressed.Clear();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_MouseDown = s_MouseUp = false;
        }

        internal static void Reset()
        {
            s_Touches = new Touch[0];
            s_Pressed.Clear();
            s_Down.Clear();
            s_MouseHeld = s_MouseDown = s_MouseUp = false;
            mousePosition = Vector3.zero;
        }
    }
}
