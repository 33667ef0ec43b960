// Stand-in for the Unity engine (UnityEngine): Input (mouse, touches, keys as the host sets them), Touch, KeyCode, Screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>The state the host set for this frame (EngineHost.SetPointer/SetTouches/SetKey).</summary>
    public static class Input
    {
        internal static Vector2 nextPointer;
        internal static bool nextHeld;
        internal static Touch[] nextTouches = new Touch[0];
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();

        static bool held, wasHeld;
        static Touch[] m_touches = new Touch[0];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount { get { return m_touches.Length; } }
        public static Touch[] touches { get { return (Touch[])m_touches.Clone(); } }

        public static Touch GetTouch(int index)
        {
            return m_touches[index];
        }

        /// <summary>
        /// Only button 0 is modelled: buttons 1 and 2 always read false here, unlike Unity, which
        /// tracks them.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

        /// <summary>
        /// Keys come only from EngineHost.SetKey, so KeyCode.Mouse0 does not follow the mouse
        /// button as it does in Unity.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !prevKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && prevKeys.Contains(key); }
        public static bool GetKey(string name) { return GetKey(ToKeyCode(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(ToKeyCode(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(ToKeyCode(name)); }

        /// <summary>Unity key names: "1".."9", "a".."z", "space", "escape", "return", "up"...</summary>
        static KeyCode ToKeyCode(string name)
        {
            if (name.Length == 1 && name[0] >= '0' && name[0] <= '9')
                return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 1 && name[0] >= 'a' && name[0] <= 'z')
                return KeyCode.A + (name[0] - 'a');
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": return KeyCode.Return;
                case "tab": return KeyCode.Tab;
                case "backspace": return KeyCode.Backspace;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                // An unknown name gives KeyCode.None here and so reads as not pressed, whereas
                // Unity throws an ArgumentException for a key name it does not know.
                default: return KeyCode.None;
            }
        }

        /// <summary>Touch phases and deltas follow from finger ids between frames; a finger that is gone is Ended for one frame.</summary>
        internal static void BeginFrame()
        {
            wasHeld = held;
            held = nextHeld;
            mousePosition = new Vector3(nextPointer.x, nextPointer.y, 0);
            HashSet<KeyCode> t = prevKeys;
            prevKeys = keys;
            keys = t;
            keys.Clear();
            keys.UnionWith(nextKeys);

            var list = new List<Touch>();
            foreach (Touch n in nextTouches)
            {
                Touch touch = n;
                int old = System.Array.FindIndex(m_touches, o => o.fingerId == n.fingerId && o.phase != TouchPhase.Ended);
                touch.deltaPosition = old < 0 ? Vector2.zero : n.position - m_touches[old].position;
                touch.phase = old < 0 ? TouchPhase.Began : touch.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                list.Add(touch);
            }
            foreach (Touch o in m_touches)
            {
                if (o.phase != TouchPhase.Ended && System.Array.FindIndex(nextTouches, n => n.fingerId == o.fingerId) < 0)
                {
                    Touch ended = o;
                    ended.phase = TouchPhase.Ended;
                    ended.deltaPosition = Vector2.zero;
                    list.Add(ended);
                }
            }
            m_touches = list.ToArray();
        }

        internal static void Reset()
        {
            nextPointer = Vector2.zero;
            nextHeld = held = wasHeld = false;
            nextTouches = new Touch[0];
            m_touches = new Touch[0];
            nextKeys.Clear();
            keys.Clear();
            prevKeys.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Stays at 1280 by 720 unless the host changes it, rather than following the real window
        /// as in Unity.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }
}
