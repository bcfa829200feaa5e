// Stands in for UnityEngine.Input: no touch screen, keyboard or mouse is attached, so nothing is pressed and there
// are no touches, except keys, mouse buttons, the pointer position and typed text the host injects
// (EngineHost.SetKey, SetMousePosition, TypeText); a press or typed text shows in the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static Vector3 s_MousePosition;
        static string s_PendingText = "";
        static string s_InputString = "";

        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        // The characters typed this frame (EngineHost.TypeText).
        public static string inputString { get { return s_InputString; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>
        /// Every axis reads 0 here, even an unknown name, whereas Unity returns the axis value and
        /// throws an ArgumentException for an axis not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }

        public static void ResetInputAxes()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_Held.Clear();
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (s_Held.Add(key))
                    s_PendingDown.Add(key);
            }
            else if (s_Held.Remove(key))
                s_PendingUp.Add(key);
        }

        internal static void SetMousePosition(Vector3 position)
        {
            s_MousePosition = position;
        }

        internal static void TypeText(string text)
        {
            s_PendingText += text ?? "";
        }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_Down.UnionWith(s_PendingDown);
            s_Up.UnionWith(s_PendingUp);
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_InputString = s_PendingText;
            s_PendingText = "";
        }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            s_InputString = "";
        }

        internal static void Reset()
        {
            s_Held.Clear();
            s_PendingDown.Clear();
            s_PendingUp.Clear();
            s_Down.Clear();
            s_Up.Clear();
            s_MousePosition = Vector3.zero;
            s_PendingText = "";
            s_InputString = "";
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
