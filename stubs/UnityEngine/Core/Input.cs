// Stand-in for UnityEngine's Input and KeyCode (keys and mouse, set by the host for one frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306
    }

    public static class Input
    {
        static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static HashSet<int> s_PendingButtons = new HashSet<int>();
        static HashSet<int> s_Buttons = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        // Host: the key is pressed in the next frame (GetKeyDown and GetKey true for that frame).
        public static void SetKeyDown(KeyCode key)
        {
            s_PendingKeys.Add(key);
        }

        // Host: the mouse button is pressed in the next frame.
        public static void SetMouseButtonDown(int button)
        {
            s_PendingButtons.Add(button);
        }

        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
        /// <summary>
        /// GetKey reads the same one-frame set as GetKeyDown, so a key never counts as held over
        /// later frames, as it would in Unity.
        /// </summary>
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return s_Buttons.Contains(button); }
        /// <summary>
        /// Always empty here, as if no joystick were connected, while Unity lists the connected
        /// ones.
        /// </summary>
        public static string[] GetJoystickNames() { return new string[0]; }

        internal static void BeginFrame()
        {
            HashSet<KeyCode> keys = s_Keys;
            s_Keys = s_PendingKeys;
            s_PendingKeys = keys;
            HashSet<int> buttons = s_Buttons;
            s_Buttons = s_PendingButtons;
            s_PendingButtons = buttons;
        }

        internal static void EndFrame()
        {
            s_Keys.Clear();
            s_Buttons.Clear();
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_Keys.Clear();
            s_PendingButtons.Clear();
            s_Buttons.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
