// Stand-in for Unity's input (UnityEngine): not Unity. The host sets the keys and buttons held each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        internal static HashSet<string> buttons = new HashSet<string>(), buttonsBefore = new HashSet<string>();

        // Unity's default input settings.
        static readonly Dictionary<string, KeyCode[]> defaults = new Dictionary<string, KeyCode[]>
        {
            ["Jump"] = new[] { KeyCode.Space },
            ["Horizontal-"] = new[] { KeyCode.A, KeyCode.LeftArrow },
            ["Horizontal+"] = new[] { KeyCode.D, KeyCode.RightArrow },
        };

        /// <summary>
        /// A name that is neither held by name nor among the three defaults gives false here. Unity
        /// instead throws an ArgumentException for a button or axis that is not set up.
        /// </summary>
        static bool Held(string name, HashSet<KeyCode> keys, HashSet<string> named) =>
            named.Contains(name) || (defaults.TryGetValue(name, out KeyCode[] k) && k.Any(keys.Contains));

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetButton(string name) => Held(name, held, buttons);
        public static bool GetButtonDown(string name) => Held(name, held, buttons) && !Held(name, before, buttonsBefore);
        public static float GetAxisRaw(string axis) =>
            (GetButton(axis + "+") ? 1 : 0) - (GetButton(axis + "-") ? 1 : 0);
    }
}
