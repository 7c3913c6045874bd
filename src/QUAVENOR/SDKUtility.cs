/*
 * Maps the running Unity platform to a short platform name string.
 */
using UnityEngine;

namespace QUAVENOR
{
    public class SDKUtility
    {
        /// <summary>
        /// 获取手机平台
        /// </summary>
        /// <returns></returns>
        public static string GetPhonePlatform()
        {
            string res = "";
            // Only Android, iPhone and the Windows player or editor are mapped; any other
            // platform, including the macOS editor, returns "".
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    res = "Android";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    res = "iOS";
                    break;
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    res = "Windows";
                    break;
            }
            return res;
        }
    }
}
