using QUAVENOR.Framework;
using UnityEngine;

public class PangleHumeSdk
{
    private static AndroidJavaClass pangleHume;
    private static AndroidJavaClass GetAdManager()
    {
        if (pangleHume == null)
        {
            pangleHume = new AndroidJavaClass("com.bytedance.hume.readapk.HumeSDK");
        }
        return pangleHume;
    }

    public static string GetChannel()
    {
        return GetAdManager().CallStatic<string>("getChannel", SDK.GetUnityActivity());
    }
    
    public static string GetVersion()
    {
        return GetAdManager().CallStatic<string>("getVersion");
    }
}
