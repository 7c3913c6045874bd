// Stand-in for the Unity engine: Application, SystemInfo, Screen, the platform enums, iOS Device and the rendering enums
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage { Chinese = 6 }

    public static class Application
    {
        internal static string DataDir
        {
            get
            {
                var d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(d)) d = "./.gamedata";
                d = Path.GetFullPath(d);
                Directory.CreateDirectory(d);
                return d;
            }
        }

        /// <summary>
        /// Always Android in this stub; Unity reports the platform the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data").Replace('\\', '/'); } }

        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var f = Path.Combine(Application.DataDir, "device-id.txt");
                lock (typeof(SystemInfo))
                {
                    if (File.Exists(f)) return File.ReadAllText(f).Trim();
                    var id = Guid.NewGuid().ToString("N");
                    File.WriteAllText(f, id);
                    return id;
                }
            }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 1080 by 1920 here; Unity reports the current screen size
        /// in pixels.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}

namespace UnityEngine.iOS
{
    public static class Device
    {
    }
}

namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep = 0 }
    public enum CompareFunction { NotEqual = 6 }
    [System.Flags]
    public enum ColorWriteMask { All = 15 }
}
