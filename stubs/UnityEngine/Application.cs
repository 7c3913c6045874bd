// Stand-in for the Unity engine: Application, SystemInfo, Screen and the platform enums
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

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

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get; internal set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data").Replace('\\', '/'); } }
        public static string persistentDataPath { get { return DataDir.Replace('\\', '/'); } }
        public static string temporaryCachePath { get { return Path.Combine(DataDir, "cache").Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets").Replace('\\', '/'); } }
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.example.cardgame"; } }
        public static string productName { get { return "CardGame"; } }
        public static string companyName { get { return "Example"; } }
        public static string unityVersion { get { return "2021.3.0f1"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static void Quit() { EngineHost.QuitRequested = true; }
        public static void Quit(int exitCode) { Quit(); }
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
        public static string deviceModel { get { return "StandIn Phone"; } }
        public static string deviceName { get { return "standin"; } }
        public static string operatingSystem { get { return "Android OS 13 / API-33"; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 440f; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool fullScreen { get; set; } = true;
        public static Rect safeArea { get { return new Rect(0, 0, width, height); } }
    }
}

namespace UnityEngine.iOS
{
    public static class Device
    {
        public static string vendorIdentifier { get { return ""; } }
        public static string advertisingIdentifier { get { return ""; } }
    }
}

namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep = 0, Zero = 1, Replace = 2, IncrementSaturate = 3, DecrementSaturate = 4, Invert = 5, IncrementWrap = 6, DecrementWrap = 7 }
    public enum CompareFunction { Disabled = 0, Never = 1, Less = 2, Equal = 3, LessEqual = 4, Greater = 5, NotEqual = 6, GreaterEqual = 7, Always = 8 }
    [System.Flags]
    public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
}
