/*
 * Fans analytics calls out to the SDK list from GetGameAnalyticsSDK, but only to SDKs whose type
 * name is in readySdks. Init must run first: it marks SDKs without IInitCallBack ready at once,
 * and the others join only after InitCallBack reports success under their type name, so earlier
 * calls skip them. Register and Login also store the account and server in PlayerData, which
 * PayManager reads as the user id. Events given as EventNameData pick the English or Chinese name
 * per SDK, and ad events reach only SDKs implementing IEventAd.
 */
using System.Collections.Generic;
using QUAVENOR.Framework;

/// <summary>
/// 游戏数据统计，每个调用分发给 GetGameAnalyticsSDK 的所有SDK
/// </summary>
public static class GameAnalyticsManager
{
    // 已初始化完成的SDK（类型名）
    private static HashSet<string> readySdks = new HashSet<string>();
    /// <summary>
    /// Set before the loop, so a second Init returns early even while some SDKs have not yet called
    /// back.
    /// </summary>
    private static bool hadInit;

    /// <summary>
    /// 游戏账户数据，注册与登录时记录
    /// </summary>
    public static SDKPlayerData PlayerData = new SDKPlayerData();

    /// <summary>
    /// Fetched on every use, so readiness is matched by type name against whatever list GetSDKs
    /// returns at that moment.
    /// </summary>
    private static List<IGameAnalyticsBase> SDKs
    {
        get { return GetGameAnalyticsSDK.GetSDKs(); }
    }

    //已初始化时不再重复初始化
    public static void Init()
    {
        if (hadInit)
        {
            DebugUtil.Log(nameof(GameAnalyticsManager) + "/Init()   已初始化，return");
            return;
        }
        hadInit = true;
        DebugUtil.Log(nameof(GameAnalyticsManager) + "/Init()");
        foreach (var sdk in SDKs)
        {
            // 不需要初始化回调的SDK直接视为初始化成功
            if (!(sdk is IInitCallBack))
            {
                readySdks.Add(sdk.GetType().ToString());
            }
            sdk.Init();
        }
    }

    /// <summary>
    /// 初始化回调，message 为SDK的类型名
    /// </summary>
    public static void InitCallBack(bool success, string message)
    {
        DebugUtil.Log(nameof(GameAnalyticsManager) + "/InitCallBack()  " + success + "  " + message);
        // A failure removes the name, so an SDK that reported success and later failure stops
        // receiving calls; a name matching no SDK is stored but never used.
        if (success)
            readySdks.Add(message);
        else
            readySdks.Remove(message);
    }

    /// <summary>
    /// Lazy iterator that checks readiness per SDK as the caller's foreach advances, in list order.
    /// </summary>
    private static IEnumerable<IGameAnalyticsBase> ReadySDKs()
    {
        foreach (var sdk in SDKs)
        {
            if (readySdks.Contains(sdk.GetType().ToString()))
                yield return sdk;
        }
    }

    /// <summary>
    /// 数据统计-账号注册
    /// </summary>
    public static void Register(string account, string serverId, string rolename = "", LoginType accountType = LoginType.Guest)
    {
        // PlayerData is updated even when no SDK is ready, so the id stays available for order
        // tracking.
        SetPlayerData(account, serverId);
        foreach (var sdk in ReadySDKs())
            sdk.Register(account, serverId, rolename, accountType);
    }

    /// <summary>
    /// 数据统计-账号登录
    /// </summary>
    public static void Login(string account, string serverId, LoginType accountType, string rolename = "", int level = -1)
    {
        SetPlayerData(account, serverId);
        foreach (var sdk in ReadySDKs())
            sdk.Login(account, serverId, accountType, rolename, level);
    }

    private static void SetPlayerData(string account, string serverId)
    {
        PlayerData.uuId = account;
        PlayerData.serverId = serverId;
    }

    public static void SetLevel(int level)
    {
        foreach (var sdk in ReadySDKs())
            sdk.SetLevel(level);
    }

    public static void EnterGame()
    {
        foreach (var sdk in ReadySDKs())
            sdk.EnterGame();
    }

    /// <summary>
    /// 充值成功，渠道与币种取当前支付渠道
    /// </summary>
    public static void PaySuccess(string productId, float currencyAmount, float virtualCoinAmount, string iapName, int iapAmount, int level)
    {
        // Read per call, so the channel and currency are those PayManager last chose, with CNY
        // when it has no SDK.
        string payChanel = PayManager.Instance.GetPayType().ToString();
        string currencyType = PayManager.Instance.GetCurrencyType();
        foreach (var sdk in ReadySDKs())
            sdk.PaySuccess(productId, payChanel, currencyType, currencyAmount, virtualCoinAmount, iapName, iapAmount, level);
    }

    public static void SetMission(string questId, MissionStatus questStatu, string questType = "", string failReason = "")
    {
        foreach (var sdk in ReadySDKs())
            sdk.SetMission(questId, questStatu, questType, failReason);
    }

    public static void SetEvent(string eventName)
    {
        // A new empty dictionary rather than null is passed on; the overload below likewise swaps
        // a null dict for an empty one.
        SetEvent(eventName, new Dictionary<string, object>());
    }

    public static void SetEvent(string eventName, Dictionary<string, object> dict)
    {
        foreach (var sdk in ReadySDKs())
            sdk.SetEvent(eventName, dict ?? new Dictionary<string, object>());
    }

    public static void SetEvent(EventNameData eventName)
    {
        foreach (var sdk in ReadySDKs())
            sdk.SetEvent(GetName(eventName, sdk), new Dictionary<string, object>());
    }

    public static void SetEvent(EventNameData eventName, string key, string value)
    {
        foreach (var sdk in ReadySDKs())
            sdk.SetEvent(GetName(eventName, sdk), new Dictionary<string, object>() { { key, value } });
    }

    private static string GetName(EventNameData eventName, IGameAnalyticsBase sdk)
    {
        // Any encode type other than en gets the Chinese name.
        return sdk.GetEventEncodeType() == EventEncodeType.en ? eventName.eventName_en : eventName.eventName_ch;
    }

    /// <summary>
    /// 激活漏斗检查事件（登录流程各节点）
    /// </summary>
    public static void ActivatedCheck(string checkName)
    {
        DebugUtil.Log(nameof(GameAnalyticsManager) + "/ActivatedCheck()  " + checkName);
        // Uses the plain string overload, so the check name goes unchanged to every ready SDK.
        SetEvent(checkName);
    }

    public static void AdButtonClick(EventAdData eventData)
    {
        foreach (var sdk in ReadySDKs())
            (sdk as IEventAd)?.AdBtnClick(eventData);
    }

    public static void AdShow(EventAdData eventData)
    {
        foreach (var sdk in ReadySDKs())
            (sdk as IEventAd)?.AdShow(eventData);
    }

    public static void AdShowEnd(EventAdData eventData)
    {
        foreach (var sdk in ReadySDKs())
            (sdk as IEventAd)?.AdShowEnd(eventData);
    }
}
