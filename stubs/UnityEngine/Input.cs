// Stand-in for Unity's Input: the start and tests queue what the player does (keys, mouse clicks,
// buttons, axes); each queued press holds for the next EngineLoop.Frame() only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        static HashSet<string> keysNext = new HashSet<string>(), keys = new HashSet<string>();
        static HashSet<int> clicksNext = new HashSet<int>(), clicks = new HashSet<int>(), ups = new HashSet<int>();
        static HashSet<string> buttonsNext = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly HashSet<string> held = new HashSet<string>();
        static Dictionary<string, float> axesNext = new Dictionary<string, float>(), axes = new Dictionary<string, float>();
        static Vector3 mouse;

        // Unity's name of a key, as GetKeyDown(string) takes it.
        static string KeyName(KeyCode k)
        {
            switch (k)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.KeypadEnter: return "enter";
                case KeyCode.Mouse0: return "mouse 0";
                case KeyCode.Mouse1: return "mouse 1";
                case KeyCode.Mouse2: return "mouse 2";
            }
            if (k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((int)k - 48).ToString();
            return k.ToString().ToLowerInvariant();
        }

        public static void PressKey(KeyCode key) => keysNext.Add(KeyName(key));
        public static void PressKey(string name) => keysNext.Add(name.ToLowerInvariant());

        public static void ClickMouse(int button, Vector3 screenPos)
        {
            clicksNext.Add(button);
            mouse = screenPos;
        }

        public static void SetButton(string name, bool isHeld)
        {
            if (isHeld && held.Add(name)) buttonsNext.Add(name);
            else if (!isHeld) held.Remove(name);
        }

        public static void SetAxis(string name, float value) => axesNext[name] = value;
        public static void SetMousePosition(Vector3 position) => mouse = position;

        public static Vector3 mousePosition => mouse;
        public static int touchCount => 0;
        public static bool anyKeyDown => keys.Count > 0 || clicks.Count > 0;
        public static bool anyKey => anyKeyDown || held.Count > 0;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(KeyName(key));
        public static bool GetKeyDown(string name) => keys.Contains(name.ToLowerInvariant());
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
        public static bool GetKey(string name) => GetKeyDown(name);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKeyUp(string name) => false;

        public static bool GetMouseButtonDown(int button) => clicks.Contains(button);
        public static bool GetMouseButton(int button) => clicks.Contains(button);
        public static bool GetMouseButtonUp(int button) => ups.Contains(button);

        public static bool GetButton(string buttonName) => held.Contains(buttonName) || GetButtonDown(buttonName);
        public static bool GetButtonDown(string buttonName) =>
            buttonsDown.Contains(buttonName) || clicks.Contains(0) && buttonName == "Fire1"
            || clicks.Contains(1) && buttonName == "Fire2" || clicks.Contains(2) && buttonName == "Fire3";
        public static bool GetButtonUp(string buttonName) => false;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        internal static void BeginFrame()
        {
            (keys, keysNext) = (keysNext, keys);
            (clicks, clicksNext) = (clicksNext, clicks);
            (buttonsDown, buttonsNext) = (buttonsNext, buttonsDown);
            (axes, axesNext) = (axesNext, axes);
        }

        internal static void EndFrame()
        {
            ups.Clear();
            ups.UnionWith(clicks);
            keys.Clear();
            clicks.Clear();
            buttonsDown.Clear();
            axes.Clear();
        }

        internal static void ResetAll()
        {
            keys.Clear(); keysNext.Clear(); clicks.Clear(); clicksNext.Clear(); ups.Clear();
            buttonsDown.Clear(); buttonsNext.Clear(); held.Clear(); axes.Clear(); axesNext.Clear();
            mouse = Vector3.zero;
        }
    }
}
