// Stand-in for the Unity engine's Input and KeyCode: the keys pressed and the mouse/touch state that
// the host (stubs/Player or a test) feeds in through UnityStubs.Host. Written for this project.
using System.Collections.Generic;
using UnityStubs;

namespace UnityEngine
{
    public static class Input
    {
        // What the host queued for the next frame.
        private static readonly HashSet<KeyCode> s_QueuedKeys = new HashSet<KeyCode>();
        private static bool s_QueuedMouseDown;

        // What holds during the current frame.
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static bool s_MouseDownThisFrame;
        private static bool s_MouseHeld;
        private static Vector3 s_MousePosition;

        /// <summary>True during the frame in which the key went down.</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        /// <summary>The pointer position in screen pixels (origin bottom left).</summary>
        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        /// <summary>Whether the button (0: left / touch) is held.</summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_MouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDownThisFrame;
        }

        internal static void QueueKey(KeyCode key)
        {
            s_QueuedKeys.Add(key);
        }

        /// <summary>The pointer moves at once; a press shows in GetMouseButtonDown next frame.</summary>
        internal static void SetMouse(Vector3 position, bool down)
        {
            s_MousePosition = position;
            if (down && !s_MouseHeld)
            {
                s_QueuedMouseDown = true;
            }
            s_MouseHeld = down;
        }

        /// <summary>At the start of a frame: what was queued becomes this frame's input.</summary>
        internal static void BeginFrame()
        {
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_QueuedKeys);
            s_QueuedKeys.Clear();
            s_MouseDownThisFrame = s_QueuedMouseDown;
            s_QueuedMouseDown = false;
        }
    }

    /// <summary>Key codes with Unity's values: the phone's back button, the one key the game reads.</summary>
    public enum KeyCode
    {
        Escape = 27
    }
}
