// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity engine is not part of this project): there is no
// keyboard, mouse or touch screen here, so Input reports no touches, keys, buttons or axis movement.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        F8 = 289
    }

    public struct Touch
    {
        public Vector2 position { get; private set; }
        public Vector2 deltaPosition { get; private set; }
        public TouchPhase phase { get; private set; }
    }

    public static class Input
    {
        static readonly Touch[] sTouches = new Touch[0];

        public static int touchCount { get { return sTouches.Length; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= sTouches.Length) throw new ArgumentException("Index out of bounds.");
            return sTouches[index];
        }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static float GetAxis(string axisName) { return 0f; }

        public static bool GetButton(string buttonName) { return false; }

        public static bool GetKey(KeyCode key) { return false; }

        public static bool GetKeyDown(KeyCode key) { return false; }

        public static bool GetMouseButton(int button) { return false; }

        public static bool GetMouseButtonDown(int button) { return false; }
    }
}
