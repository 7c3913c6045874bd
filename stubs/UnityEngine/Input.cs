// Stand-in for the Unity engine: Input (mouse and keys set by the host through EngineHost) and KeyCode
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the two Alt keys are listed, with Unity's values; Unity's KeyCode has a member for
    /// every key.
    /// </summary>
    public enum KeyCode
    {
        RightAlt = 307, LeftAlt = 308
    }

    public static class Input
    {
        private static readonly object gate = new object();
        private static readonly Dictionary<int, int> buttonDownFrame = new Dictionary<int, int>();
        private static readonly List<int> pendingClicks = new List<int>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly List<(KeyCode key, bool held)> pendingKeys = new List<(KeyCode, bool)>();

        public static Vector3 mousePosition { get; internal set; }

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
                    if (isHeld) held.Add(key);
                    else held.Remove(key);
                }
                pendingKeys.Clear();
            }
        }

        internal static void Reset()
        {
            lock (gate)
            {
                buttonDownFrame.Clear(); pendingClicks.Clear(); held.Clear();
                pendingKeys.Clear();
            }
            mousePosition = Vector3.zero;
        }

        private static int DownFrame(int button) { lock (gate) return buttonDownFrame.TryGetValue(button, out var f) ? f : -10; }
        public static bool GetMouseButtonDown(int button) { return DownFrame(button) == Time.frameCount; }

        public static bool GetKey(KeyCode key) { lock (gate) return held.Contains(key); }
    }
}
