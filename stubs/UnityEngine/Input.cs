// Stand-in for Unity: input. The host sets the touches (they stay until changed) and key
// presses; the scripts read them as on a device, where the first finger also drives the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_Touches.Length > 0 ? s_Touches[0].position : Vector2.zero; } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return FirstFinger(button, TouchPhase.Began); }

        public static bool GetMouseButtonUp(int button) { return FirstFinger(button, TouchPhase.Ended); }

        static bool FirstFinger(int button, TouchPhase phase) { return button == 0 && s_Touches.Length > 0 && s_Touches[0].phase == phase; }

        /// <summary>Host side: the fingers on the screen from the next frame on.</summary>
        public static void SetTouches(params Touch[] touches) { s_Touches = touches; }

        /// <summary>Host side: the key is down during the next frame only.</summary>
        public static void PressKey(KeyCode key) { s_Pressed.Add(key); }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Down.UnionWith(s_Pressed);
            s_Pressed.Clear();
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
        }

        internal static void Reset()
        {
            s_Touches = new Touch[0];
            s_Pressed.Clear();
            s_Down.Clear();
        }
    }
}
