/*
 * Lazily loads the SDK id asset from Resources and exposes its ids, giving an empty string when
 * the asset is missing.
 */
using UnityEngine;

/// <summary>
/// SDK id配置，读取 Resources/SDKIDDataVO
/// </summary>
public static class SDKIDData
{
    private static SDKIDDataVO data;

    private static SDKIDDataVO Data
    {
        get
        {
            // Retried on every read while the asset is missing, logging an error each time.
            if (data == null)
            {
                data = Resources.Load<SDKIDDataVO>("SDKIDDataVO");
                if (data == null)
                {
                    DebugUtil.LogError("未找到SDK id配置数据");
                }
            }
            return data;
        }
    }

    public static string WeChatAppID
    {
        get { return Data != null ? Data.WeChatAppID : ""; }
    }

    public static string GameAnalytics_AppId
    {
        get { return Data != null ? Data.GameAnalytics_AppId : ""; }
    }
}
