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
        private static bool s_QueuedMouseUp;

        // What holds during the current frame.
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        private static bool s_MouseDownThisFrame;
        private static bool s_MouseUpThisFrame;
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

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUpThisFrame;
        }

        internal static void QueueKey(KeyCode key)
        {
            s_QueuedKeys.Add(key);
        }

        /// <summary>The pointer moves at once; a press or release shows in GetMouseButtonDown/Up next frame.</summary>
        internal static void SetMouse(Vector3 position, bool down)
        {
            s_MousePosition = position;
            if (down && !s_MouseHeld)
            {
                s_QueuedMouseDown = true;
            }
            else if (!down && s_MouseHeld)
            {
                s_QueuedMouseUp = true;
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
            s_MouseUpThisFrame = s_QueuedMouseUp;
            s_QueuedMouseDown = false;
            s_QueuedMouseUp = false;
        }

        internal static void Clear()
        {
            s_QueuedKeys.Clear();
            s_KeysDown.Clear();
            s_QueuedMouseDown = s_QueuedMouseUp = false;
            s_MouseDownThisFrame = s_MouseUpThisFrame = false;
            s_MouseHeld = false;
            s_MousePosition = Vector3.zero;
        }
    }

    /// <summary>Key codes with Unity's values.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
