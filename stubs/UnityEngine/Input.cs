// Stand-in for Unity's Input (engine stub): keys, virtual buttons and axes, fed by the host through
// EngineHost. A key or button counts as down in the first frame it is held or tapped, up in the frame after.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only a subset of Unity's key codes.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    }

    public static class Input
    {
        internal sealed class States<T>
        {
            internal readonly HashSet<T> held = new HashSet<T>(), taps = new HashSet<T>();
            internal HashSet<T> now = new HashSet<T>(), down = new HashSet<T>(), up = new HashSet<T>();

            internal void NextFrame()
            {
                HashSet<T> next = new HashSet<T>(held);
                next.UnionWith(taps);
                taps.Clear();
                down = new HashSet<T>(next);
                down.ExceptWith(now);
                up = new HashSet<T>(now);
                up.ExceptWith(next);
                now = next;
            }
        }

        internal static States<KeyCode> keys = new States<KeyCode>();
        internal static States<string> buttons = new States<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Reset()
        {
            keys = new States<KeyCode>();
            buttons = new States<string>();
            axes.Clear();
        }

        public static bool anyKeyDown { get { return keys.down.Count > 0 || buttons.down.Count > 0; } }
        public static bool GetKey(KeyCode key) { return keys.now.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keys.up.Contains(key); }
        /// <summary>
        /// An unknown button name gives false here, unlike Unity, which throws for a button not set
        /// up in the input manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttons.down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return buttons.up.Contains(buttonName); }
        /// <summary>
        /// An unknown axis gives 0 here, unlike Unity, which throws an ArgumentException for an
        /// axis not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
    }
}
