// Stand-in for the Unity engine: keys, mouse, touches and the screen. The host sets the next frame's input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, D, E, F, P, W, X, Z, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, LeftShift, RightShift, Mouse0
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), taps = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static List<Touch> nextTouches = new List<Touch>();
        static Touch[] frameTouches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        /// <summary>A KeyCode name (W, LeftShift, Alpha1) or Unity's key string ("x", "1").</summary>
        public static KeyCode ToKeyCode(string key)
        {
            // Only KeyCode names (in any case) and single digits parse here. A key string that
            // Unity accepts, such as "left shift", throws an ArgumentException in this stub.
            if (key.Length == 1 && char.IsDigit(key[0])) key = "Alpha" + key;
            return (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
        }

        // Host calls: what holds from the next frame on, or for the next frame only.
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void TapKey(KeyCode key) { taps.Add(key); }
        public static void Click(float x, float y) { mousePosition = new Vector3(x, y, 0); taps.Add(KeyCode.Mouse0); }
        public static void AddTouch(Touch touch) { nextTouches.Add(touch); }

        internal static void Reset()
        {
            held.Clear(); taps.Clear(); now.Clear(); before.Clear(); nextTouches.Clear();
            frameTouches = new Touch[0];
            mousePosition = Vector3.zero;
        }

        internal static void NextFrame()
        {
            (before, now) = (now, before);
            now.Clear();
            now.UnionWith(held);
            now.UnionWith(taps);
            taps.Clear();
            frameTouches = nextTouches.ToArray();
            nextTouches.Clear();
        }

        public static bool GetKey(KeyCode key) { return now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !now.Contains(key) && before.Contains(key); }
        public static bool GetKeyDown(string key) { return GetKeyDown(ToKeyCode(key)); }
        public static bool GetKeyUp(string key) { return GetKeyUp(ToKeyCode(key)); }
        /// <summary>
        /// Only button 0 can ever report a press here, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && GetKeyDown(KeyCode.Mouse0); }

        public static int touchCount { get { return frameTouches.Length; } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }
        public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        /// <summary>
        /// The fullscreen argument is ignored, unlike Unity, which applies it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public enum iPhoneScreenOrientation { LandscapeLeft }

    public static class iPhoneSettings
    {
        public static iPhoneScreenOrientation screenOrientation;
    }
}
