// Stand-in for the Unity engine: input (Input, KeyCode, Touch, TouchPhase) and the mouse
// cursor (Cursor, CursorLockMode). The host feeds it through EngineHost.SetKey/SetMouse*.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // The keys the game reads; mouse button b is Mouse0 + b.
    public enum KeyCode { Escape, Space, A, B, D, R, S, W, LeftControl, LeftAlt, Mouse0 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_prev = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
        internal static Vector3 s_mousePosition;

        internal static void Reset()
        {
            s_held.Clear(); s_prev.Clear(); s_down.Clear(); s_up.Clear();
            s_mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }

        internal static void SetKey(KeyCode k, bool down) { if (down) s_held.Add(k); else s_held.Remove(k); }
        internal static void SetMouseButton(int b, bool down) { SetKey(KeyCode.Mouse0 + b, down); }

        // a change made between frames shows as Down/Up during the next frame only
        internal static void BeginFrame()
        {
            s_down = new HashSet<KeyCode>(s_held); s_down.ExceptWith(s_prev);
            s_up = new HashSet<KeyCode>(s_prev); s_up.ExceptWith(s_held);
            s_prev = new HashSet<KeyCode>(s_held);
        }

        public static bool GetKey(KeyCode key) { return s_prev.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Vector3 mousePosition { get { return s_mousePosition; } }

        /// <summary>The default virtual buttons: Fire1 = left ctrl or mouse 0, Fire2 = left alt or mouse 1.</summary>
        public static bool GetButton(string buttonName)
        {
            switch (buttonName)
            {
                case "Fire1": return GetKey(KeyCode.LeftControl) || GetMouseButton(0);
                case "Fire2": return GetKey(KeyCode.LeftAlt) || GetMouseButton(1);
            }
            throw new ArgumentException("No input button named " + buttonName);
        }

        // no touch screen here
        public static Touch[] touches { get { return new Touch[0]; } }
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
