// Stand-in for the Unity engine: Time (advanced by EngineHost.RunFrame)
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// This is frame-stepped here, whereas in Unity it follows the real clock even within a
        /// frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
