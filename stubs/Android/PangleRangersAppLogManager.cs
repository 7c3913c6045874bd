// Stand-in for the app-log (analytics and ad tracking) manager of the Android side (com.mellanex.jaltatra.PangleRangersAppLogManager): records each call it is given.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.mellanex.jaltatra.PangleRangersAppLogManager")]
    public class PangleRangersAppLogManager
    {
        /// <summary>One line a call: the method name, then its arguments, space separated.</summary>
        public static readonly List<string> Records = new List<string>();

        private static void Record(string line)
        {
            lock (Records) Records.Add(line);
        }

        public static void Init() { Record("Init"); }

        public static void OnResume() { Record("OnResume"); }

        public static void OnPause() { Record("OnPause"); }

        public static void SetAccount(string account) { Record("SetAccount " + account); }

        public static void SetEvent(string eventName, string json) { Record("SetEvent " + eventName + " " + json); }

        public static void OpenDebug(bool open) { Record("OpenDebug " + open); }
    }
}
