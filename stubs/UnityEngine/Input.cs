// Stands in for Unity's UnityEngine.Input: nothing is pressed unless the Player sets it; presses last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        // Set by the Player before a frame; the down/up sets and touches are cleared after it.
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly HashSet<int> mouseButtonsUp = new HashSet<int>();
        public static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtonsDown.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return mouseButtonsUp.Contains(button);
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseButtonsDown.Clear();
            mouseButtonsUp.Clear();
            touches.Clear();
        }
    }
}
