/*
 * Reads channel and version strings from an Android Java class through static calls. The
 * AndroidJavaClass handle is created on first use and cached in a static field that later calls
 * reuse.
 */
using QUAVENOR.Framework;
using UnityEngine;

public class PangleHumeSdk
{
    private static AndroidJavaClass pangleHume;
    private static AndroidJavaClass GetHumeSDK()
    {
        if (pangleHume == null)
        {
            pangleHume = new AndroidJavaClass("com.bytedance.hume.readapk.HumeSDK");
        }
        return pangleHume;
    }

    public static string GetChannel()
    {
        return GetHumeSDK().CallStatic<string>("getChannel", SDK.GetUnityActivity());
    }
    
    public static string GetVersion()
    {
        return GetHumeSDK().CallStatic<string>("getVersion");
    }
}
