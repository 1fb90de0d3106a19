// Stand-in for Unity's Input: the start and tests queue what the player does (keys, mouse clicks,
// axes); each queued press holds for the next EngineLoop.Frame() only.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static HashSet<string> keysNext = new HashSet<string>(), keys = new HashSet<string>();
        static HashSet<int> clicksNext = new HashSet<int>(), clicks = new HashSet<int>();
        static Dictionary<string, float> axesNext = new Dictionary<string, float>(), axes = new Dictionary<string, float>();
        static Vector3 mouse;

        public static void PressKey(KeyCode key) => keysNext.Add(key.ToString().ToLowerInvariant());
        public static void PressKey(string name) => keysNext.Add(name.ToLowerInvariant());

        public static void ClickMouse(int button, Vector3 screenPos)
        {
            clicksNext.Add(button);
            mouse = screenPos;
        }

        public static void SetAxis(string name, float value) => axesNext[name] = value;

        public static Vector3 mousePosition => mouse;

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key.ToString().ToLowerInvariant());
        /// <summary>
        /// Any key name is accepted here, and one that no key has gives false. Unity throws an
        /// ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKeyDown(string name) => keys.Contains(name.ToLowerInvariant());

        public static bool GetMouseButtonDown(int button) => clicks.Contains(button);

        // "Fire1" and "Fire2" are the left and right mouse buttons.
        public static bool GetButton(string buttonName) =>
            clicks.Contains(0) && buttonName == "Fire1" || clicks.Contains(1) && buttonName == "Fire2";

        /// <summary>
        /// An axis that was not set for this frame gives 0, whatever its name. Unity throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        internal static void BeginFrame()
        {
            (keys, keysNext) = (keysNext, keys);
            (clicks, clicksNext) = (clicksNext, clicks);
            (axes, axesNext) = (axesNext, axes);
        }

        internal static void EndFrame()
        {
            keys.Clear();
            clicks.Clear();
            axes.Clear();
        }

        internal static void ResetAll()
        {
            keys.Clear(); keysNext.Clear(); clicks.Clear(); clicksNext.Clear();
            axes.Clear(); axesNext.Clear();
            mouse = Vector3.zero;
        }
    }
}
