// Stand-in for UnityEngine's Input (the host sets the mouse position and presses keys).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// True for keys passed to PressKey until EndFrame clears them, not from real input.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        public static void PressKey(KeyCode key) { pressed.Add(key); }
        internal static void EndFrame() { pressed.Clear(); }
        internal static void ResetState() { pressed.Clear(); mousePosition = Vector3.zero; }
    }
}
