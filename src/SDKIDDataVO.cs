/*
 * Stores WeChat, ad-platform, ad-tracking and game-analytics identifiers as a Unity
 * ScriptableObject asset; Unity serializes its public string fields so they can be edited in the
 * Inspector.
 */
using UnityEngine;

/// <summary>
/// SDK 广告的id配置文件
/// </summary>
[CreateAssetMenu(fileName = "SDKIDDataVO", menuName = "AssetConfigFile/SDKIDData", order = 1)]
public class SDKIDDataVO : ScriptableObject
{
    /// <summary>
    /// A Header attribute draws its title above the serialized field it decorates, so each private
    /// description string marks where an Inspector section begins.
    /// </summary>
    [Header("微信")]
    [SerializeField]
    private string platDes0;

    public string WeChatAppID;


    [Space(10)]
    [Header("广告投放平台")]
    [SerializeField]
    private string platDes1;

    [Tooltip("广告投放渠道为公司账户分配的appKey，所有项目通用。目前仅topOn需配置此项")]
    public string AdPlatform_AppKey;

    [Tooltip("广告投放渠道申请的 Android 应用appid")]
    public string AdPlatformAppId_Android;

    [Tooltip("广告投放渠道申请的 IOS 应用appid")]
    public string AdPlatformAppId_IOS;

    [Space(10)]
    [Header("移动广告监测")]
    [SerializeField]
    private string platDes2;
    
    [Tooltip("公司唯一id，所有项目相同，目前仅 appflyer 需配置该id")]
    public string AdTracking_DevKey;

    [Tooltip("Android应用唯一id")]
    public string AdTracking_AppId_Android;

    [Tooltip("IOS应用唯一id")]
    public string AdTracking_AppId_IOS;

    [Space(10)]
    [Header("游戏运营分析")]
    [SerializeField]
    private string platDes3;

    [Tooltip("游戏运营分析 应用唯一id")]
    public string GameAnalytics_AppId;
}
