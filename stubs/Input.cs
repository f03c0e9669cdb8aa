// Stand-in for the Unity engine: keyboard and mouse input, fed by the host, plus the screen and
// cursor, written from what the game scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key and mouse button names.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, KeypadEnter,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, LeftControl, LeftAlt, Mouse0, Mouse1, Mouse2
    }

    /// <summary>
    /// The keys held this frame and the pointer's position.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _pressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        internal static void SetKey(KeyCode key, bool held)
        {
            if (!held)
                _held.Remove(key);
            else if (_held.Add(key))
                _pressed.Add(key);
        }

        internal static void EndFrame()
        {
            _pressed.Clear();
        }

        internal static void Clear()
        {
            _held.Clear();
            _pressed.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        /// <summary>
        /// True on the first frame of a press.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return _pressed.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return _pressed.Count > 0; }
        }

        /// <summary>
        /// Fire1 is Mouse0 or LeftControl, Fire2 is Mouse1 or LeftAlt.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            if (buttonName == "Fire1")
                return GetKeyDown(KeyCode.Mouse0) || GetKeyDown(KeyCode.LeftControl);
            if (buttonName == "Fire2")
                return GetKeyDown(KeyCode.Mouse1) || GetKeyDown(KeyCode.LeftAlt);
            return false;
        }

        /// <summary>
        /// Horizontal from A/D and the left/right arrows, Vertical from W/S and the up/down arrows:
        /// -1, 0 or 1.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal")
                return Axis(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical")
                return Axis(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
            return 0f;
        }

        private static float Axis(KeyCode plus, KeyCode plusArrow, KeyCode minus, KeyCode minusArrow)
        {
            return (GetKey(plus) || GetKey(plusArrow) ? 1f : 0f) - (GetKey(minus) || GetKey(minusArrow) ? 1f : 0f);
        }
    }

    /// <summary>
    /// The game window, 1920 x 1080.
    /// </summary>
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    /// <summary>
    /// The mouse cursor's state.
    /// </summary>
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState = CursorLockMode.None;
    }
}
