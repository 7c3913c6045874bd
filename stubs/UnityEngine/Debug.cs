// Stand-in for the Unity engine: Debug (prints to the console)
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// The context object is ignored; Unity uses it to select the object in the Editor.
        /// </summary>
        private static void Write(string level, object message, Object context = null)
        {
            Console.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
    }
}
