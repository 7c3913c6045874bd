using QUAVENOR.Framework;public static class AdTrackingSDKManager
{
    /// <summary>
    /// 广告归因接口
    /// </summary>  
    private static ITrackingBase jTTracking;
    private static bool hadInit;
    //是否第三方sdk进行初始化
    static AdTrackingSDKManager()
    {
        // Runs on first use of the class; an SDK without IInitCallBack is initialized here and
        // counts as ready.
        jTTracking = GetAdTrackingSDK.GetSDK();

        if (!(jTTracking is IInitCallBack))
        {
            jTTracking.Init();
            hadInit = true;
        }
    }

    //已初始化时不再重复初始化
    public static void Init()
    {
        if (hadInit)
        {
            DebugUtil.Log(nameof(AdTrackingSDKManager) + "/Init()   已初始化，return");
            return;
        }
        DebugUtil.Log(nameof(AdTrackingSDKManager) + "/Init()");
        // For a callback-based SDK, hadInit stays false until InitCallBack(true), so repeated Init
        // calls re-initialize it.
        jTTracking.Init();
    }
    /// <summary>
    /// 初始化回调
    /// </summary>
    /// <param name="success"></param>
    /// <param name="message"></param>
    public static void InitCallBack(bool success, string message)
    {
        // A failed callback turns every reporting method into a no-op.
        hadInit = success;
    }

    /// <summary>
    /// 广告归因-设置账户注册，使用广告归因进行注册
    /// </summary>
    /// <param name="account"></param>
    public static void AdTrackingRegister(string account)
    {
        if (hadInit)
            jTTracking.AdTrackingRegister(account);
    }

    /// <summary>
    /// 广告归因-设置账户登陆，使用广告归因进行登陆
    /// </summary>
    /// <param name="account"></param>
    public static void AdTrackingLogin(string account)
    {
        if (hadInit)
            jTTracking.AdTrackingLogin(account);
    }

    /// <summary>
    /// 广告归因-生成订单
    /// </summary>
    /// <param name="account">玩家账号</param>
    /// <param name="orderId">订单号（游戏自己下单获得）</param>
    /// <param name="amount">充值金额，单位分</param>
    /// <param name="currencyType">充值货币类型，按币种填写： CNY/USD/JPY</param>
    /// <param name="payType">充值途径</param>
    public static void SetOrder(string account, string orderId, int amount, string currencyType, string payType)
    {
        // amount is in fen. Example: 990 becomes 9.9 when passed to the SDK.
        if (hadInit)
            jTTracking.SetOrder(account, orderId, amount * 0.01, currencyType, payType);
    }

    /// <summary>
    /// 广告归因-充值成功上报 发放虚拟币时调用
    /// </summary>
    /// <param name="account">玩家账号</param>
    /// <param name="orderId">订单号（游戏自己下单获得）</param>
    /// <param name="amount">充值金额，单位分</param>
    /// <param name="currencyType">充值货币类型，按币种填写： CNY/USD/JPY</param>
    /// <param name="payType">充值途径</param>
    public static void OnPay(string account, string orderId, int amount, string currencyType, string payType)
    {
        // Same conversion as SetOrder: an amount of 600 is reported as 6.0.
        if (hadInit)
            jTTracking.OnPay(account, orderId, amount * 0.01, currencyType, payType);
    }


    /// <summary>
    /// 广告归因-记录事件
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="key">字段名称，可选</param>
    /// <param name="value">字段值</param>
    public static void SetEvent(string eventName, string key = "", string value = "")
    {
        if (hadInit)
            jTTracking.SetEvent(eventName, key, value);
    }

    /// <summary>
    /// 广告归因-广告点击
    /// </summary>
    /// <param name="adPlatform"></param>
    /// <param name="adId"></param>
    [System.Obsolete("使用'IEventAd'进行广告数据整理")]
    public static void SetTrackAdClick(string adPlatform, string adId)
    {
        if (hadInit)
            jTTracking.SetTrackAdClick(adPlatform, adId);
    }

    /// <summary>
    /// 广告归因-广告展示
    /// </summary>
    /// <param name="adPlatform"></param>
    /// <param name="adId"></param>
    /// <param name="playSuccess"></param>
    [System.Obsolete("使用'IEventAd'进行广告数据整理")]
    public static void SetTrackAdShow(string adPlatform, string adId, bool playSuccess)
    {
        if (hadInit)
            jTTracking.SetTrackAdShow(adPlatform, adId, playSuccess);
    }

    /// <summary>
    /// 广告归因-应用时长
    /// </summary>
    /// <param name="duration"></param>
    public static void SetTrackAppDuration(long duration)
    {
        if (hadInit)
            jTTracking.SetTrackAppDuration(duration);
    }

    /// <summary>
    /// 广告归因-页面时长
    /// </summary>
    /// <param name="pageID"></param>
    /// <param name="duration"></param>
    public static void SetTrackViewDuration(string pageID, long duration)
    {
        if (hadInit)
            jTTracking.SetTrackViewDuration(pageID, duration);
    }
}
