// Stand-in for the Unity engine: Input (mouse and keys set by the host through EngineHost) and KeyCode
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        private static readonly object gate = new object();
        private static readonly Dictionary<int, int> buttonDownFrame = new Dictionary<int, int>();
        private static readonly List<int> pendingClicks = new List<int>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly Dictionary<KeyCode, int> keyDownFrame = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<KeyCode, int> keyUpFrame = new Dictionary<KeyCode, int>();
        private static readonly List<(KeyCode key, bool held)> pendingKeys = new List<(KeyCode, bool)>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return 0; } }
        public static bool touchSupported { get { return false; } }
        public static bool multiTouchEnabled { get; set; }

        internal static void QueueClick(int button) { lock (gate) pendingClicks.Add(button); }
        internal static void QueueKey(KeyCode key, bool isHeld) { lock (gate) pendingKeys.Add((key, isHeld)); }

        internal static void BeginFrame()
        {
            lock (gate)
            {
                foreach (var b in pendingClicks) buttonDownFrame[b] = Time.frameCount;
                pendingClicks.Clear();
                foreach (var (key, isHeld) in pendingKeys)
                {
                    if (isHeld && held.Add(key)) keyDownFrame[key] = Time.frameCount;
                    if (!isHeld && held.Remove(key)) keyUpFrame[key] = Time.frameCount;
                }
                pendingKeys.Clear();
            }
        }

        internal static void Reset()
        {
            lock (gate)
            {
                buttonDownFrame.Clear(); pendingClicks.Clear(); held.Clear();
                keyDownFrame.Clear(); keyUpFrame.Clear(); pendingKeys.Clear();
            }
            mousePosition = Vector3.zero;
        }

        private static int DownFrame(int button) { lock (gate) return buttonDownFrame.TryGetValue(button, out var f) ? f : -10; }
        public static bool GetMouseButtonDown(int button) { return DownFrame(button) == Time.frameCount; }
        public static bool GetMouseButton(int button) { int f = DownFrame(button); return Time.frameCount == f || Time.frameCount == f + 1; }
        public static bool GetMouseButtonUp(int button) { return DownFrame(button) + 2 == Time.frameCount; }

        public static bool GetKey(KeyCode key) { lock (gate) return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { lock (gate) return keyDownFrame.TryGetValue(key, out var f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { lock (gate) return keyUpFrame.TryGetValue(key, out var f) && f == Time.frameCount; }
        public static bool anyKey { get { lock (gate) return held.Count > 0; } }
    }
}
