// Stand-in for the engine's legacy Input: nothing is pressed unless host/ or a test presses it here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54,
        A = 97, D = 100, H = 104, S = 115, W = 119, F6 = 287, F8 = 289
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<int> buttons = new HashSet<int>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static Input()
        {
            Engine.FrameEnded += EndFrame;
            Engine.Resetting += Clear;
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        /// <summary>True only in the frame that follows the press.</summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetMouseButton(int button) { return buttons.Contains(button); }

        /// <summary>
        /// An axis never set gives 0 in this stub, unlike Unity, which throws an ArgumentException
        /// for an axis not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0f; }

        // Stand-in controls for host/ and tests.
        public static void PressKey(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void ReleaseKey(KeyCode key) { held.Remove(key); }

        public static void PressMouseButton(int button) { buttons.Add(button); }

        public static void ReleaseMouseButton(int button) { buttons.Remove(button); }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>At the end of each frame presses stop being "down".</summary>
        private static void EndFrame() { down.Clear(); }

        private static void Clear()
        {
            held.Clear();
            down.Clear();
            buttons.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
