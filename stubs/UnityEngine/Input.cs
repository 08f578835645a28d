// Stand-in for UnityEngine.Input / KeyCode / Touch (Unity engine input), fed by the host through Input.Feed* (not Unity API); no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => new Touch[0];

        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetMouseButton(int button) => s_Held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => s_Down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => s_Up.Contains(KeyCode.Mouse0 + button);

        // ---- host-facing (not Unity API) ----

        /// <summary>Host-facing: presses (down = true) or releases a key or mouse button (KeyCode.Mouse0..2);
        /// GetKeyDown / GetMouseButtonDown / GetMouseButtonUp see it during the next frame.</summary>
        public static void FeedKey(KeyCode key, bool down)
        {
            if (down)
            {
                if (s_Held.Add(key)) s_Down.Add(key);
            }
            else if (s_Held.Remove(key))
            {
                s_Up.Add(key);
            }
        }

        /// <summary>Host-facing: moves the pointer (screen pixels).</summary>
        public static void FeedMousePosition(Vector3 position) => mousePosition = position;

        // End of each frame: key-down and key-up last one frame.
        internal static void EndFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
        }

        internal static void ResetState()
        {
            s_Held.Clear();
            s_Down.Clear();
            s_Up.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
