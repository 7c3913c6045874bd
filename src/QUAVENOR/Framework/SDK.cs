using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


namespace QUAVENOR.Framework
{
    public class SDK
    {
        public bool _IOS_IsInstallApp(string packageName) {
            return true;
        }
        static AndroidJavaObject mainActivity;
        static AndroidJavaObject unityActivity;
        static AndroidJavaObject adManager;
        static AndroidJavaObject jaltaTra;

        public static AndroidJavaObject GetSDKManager()
        {
            if (mainActivity == null)
            {
                mainActivity = new AndroidJavaClass("com.jiataigame.jaltatra.SDKManager").GetStatic<AndroidJavaObject>("currentActivity");
            }
            if (mainActivity == null)
            {
                DebugUtil.LogError("JALTATRA/GetMainActivity()  未能正确获得mainActivity");
            }
            return mainActivity;
        }

        public static AndroidJavaObject GetUnityActivity()
        {
            if (unityActivity == null)
            {
                unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            }

            return unityActivity;

        }
        public static AndroidJavaObject GetAdManager()
        {
            if (adManager == null)
            {
                AndroidJavaClass adSdkClass = new AndroidJavaClass("com.jiataigame.jaltatra.Ad.JTAdSdk");
                adManager = adSdkClass.CallStatic<AndroidJavaObject>("getAdManager");
            }

            return adManager;
        }
        public static AndroidJavaObject GetJALTATRA()
        {
            if (jaltaTra == null)
            {
                AndroidJavaClass jaltaTraClass = new AndroidJavaClass("com.jiataigame.jaltatra.JALTATRA");
                jaltaTra = jaltaTraClass.CallStatic<AndroidJavaObject>("getJALTATRA");
            }

            return jaltaTra;
        }

        private static Dictionary<string, AndroidJavaObject> javaObjectDic = new Dictionary<string, AndroidJavaObject>();


        public static AndroidJavaObject GetTargetJavaObject(string className, string instanceName = "getInstance")
        {
            AndroidJavaObject result;

            if (javaObjectDic.ContainsKey(className))
            {
                if (javaObjectDic[className] != null)
                {
                    return javaObjectDic[className];
                }
                else
                {
                    DebugUtil.Log("JALTATRA/GetTargetJavaObject() key已存在，但JavaObject为空，重新获取。" + className);
                    result = new AndroidJavaClass(className).CallStatic<AndroidJavaObject>(instanceName);
                    if (result != null)
                    {
                        javaObjectDic[className] = result;
                    }
                    return result;
                }
            }
            else
            {
                result = new AndroidJavaClass(className).CallStatic<AndroidJavaObject>(instanceName);
                if (result != null)
                {
                    javaObjectDic.Add(className, result);
                    return javaObjectDic[className];
                }
                else
                {
                    DebugUtil.LogError("JALTATRA/GetTargetJavaObject() 获取失败 JavaObject 失败！" + className);
                    return null;
                }


            }
        }


        private static Dictionary<string, bool> IsInstallAppTable = new Dictionary<string, bool>();

        public static bool IsAppInstalled(string packageName)
        {
            if (IsInstallAppTable.ContainsKey(packageName))
            {
                return IsInstallAppTable[packageName];
            }

            return IsAppInstalled_Android(packageName);
        }

        private static bool IsAppInstalled_Android(string packageName)
        {
            AndroidJavaObject packageManager = GetUnityActivity().Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject intent = null;
            try
            {
                intent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
            }
            catch (Exception e)
            {
                DebugUtil.LogErrorReal(e);
                throw e;
            }

            if (intent == null)
            {
                DebugUtil.Log("JALTATRA/IsAppInstalled_Android() 未查找到应用，packageName：" + packageName);
                IsInstallAppTable.Add(packageName, false);
                return false;
            }
            else
            {
                DebugUtil.Log("JALTATRA/IsAppInstalled_Android() 应用已安装，packageName：" + packageName);
                IsInstallAppTable.Add(packageName, true);
                return true;
            }
        }

        public static bool RequestPermission()
        {
            SDK.GetJALTATRA().Call("RequestPermission");
            return true;
        }

        public static int GetSDKInt()
        {
            using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                return version.GetStatic<int>("SDK_INT");
            }
        }

        public static void OpenAppStore(string appID)
        {
#if UNITY_IOS
        Application.OpenURL("itms-apps://itunes.apple.com/app/" + appID); // App Store （iOS）
#elif UNITY_ANDROID
            Application.OpenURL("market://details?id=" + appID); // Google商店 （Android）
#else
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + appID); // Google商店 （Android）
#endif
        }

        public static void OpenDebug() { }
    }
}
