/*
 * Runs one rewarded ad at a time through an SDK object from GetAdSDK.GetSDK, and turns the SDK's
 * separate callbacks into a single Action<bool, AdError> for whoever called PlayAd. PlayAd rejects
 * a request while an ad plays, during the cooldown, or when nothing is loaded. Otherwise it pauses
 * background music, turns the danmu flag off and hands the ad to the SDK. The SDK reports back
 * through the IAdCallBack methods: OnReward and OnAdPlayEnd set flags, OnAdClosed turns them into
 * a result after a short real-time wait, and OnAdComplete either releases the WaitForAdClosed
 * coroutine on success or reports failure at once. Loading waits for initSuccess, and after the
 * first load request Update retries loading every ten unscaled seconds while no ad is ready.
 */
using QUAVENOR.Framework;using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 使用前请先将广告平台导出的AD SDK文件放到项目的 Project_Associated 目录下
/// 广告相关操作由此类进行
/// 播放广告请调用 PlayAd 方法
/// </summary>
public class AdManager : MonoSingleton<AdManager>, IAdCallBack
{
    #region 广告完整接入方式(sdk接入有问题可在此查找问题)
    //以下所有广告调用统一走AdManager类的方法
    //依次调用 AdManager/IAdCallBack /GetAdSDk /AdSdkManagerxxx/AdSdkManagerAndroid/ADSDK 这个顺序追踪代码

    //*先初始化 AdManager
    //  BaseGameMono:   AdManager.Instance.Init();
    //* SDK_IAdCallBack 是AD SDK 触发AdManager 特殊方法的接口 ，一般接入方式不需要修改
    //*渠道的调用写法：  GetAdSDk ->AdSdkManagerAndroid ->AdSdkManager (BeiZi ，Ogury)    这三个脚本代码都在SDK文件夹 Project_QUAVENOR
    //*渠道的具体实现：  调用第三方广告SDk 具体方法代码在 Project_Associated 中的第三方广告代码 
    //                  调用第三方广告SDk 具体方法代码在 AdSdkManager (QUAVENOR)文件夹里的 BeiZi，Ogury
    #endregion

    /// <summary>
    /// 广告是否正在播放
    /// </summary>
    private bool playing;

    /// <summary>
    /// 是否自动重新加载广告
    /// </summary>
    [SerializeField] private bool autoload = false;

    /// <summary>
    /// 广告时间限制
    /// </summary>
    private float _adTimeLimmit = 0;

    /// <summary>
    /// 广告播放间隔时间限制
    /// </summary>
    private float adInterval = -1;

    /// <summary>
    /// 广告是否正在加载
    /// </summary>
    private bool loading;

    /// <summary>
    /// 广告加载完成回调
    /// </summary>
    public Action loadingComplete;

    /// <summary>
    /// 广告自动加载刷新时间
    /// </summary>
    private float reLoadTime = 10;

    /// <summary>
    /// 广告加载时间计时
    /// </summary>
    private float reLoadTimeCount = 0;

    /// <summary>
    /// 广告是否正在播放
    /// </summary>
    public bool Playing
    {
        // True from PlayRewardAd until OnAdComplete; PlayAd and LoadRewardAdDelay both refuse to
        // act while it is set.
        get { return playing; }
    }

    //广告开始播放
    public Action OnAdShow;

    /// <summary>
    /// 是否正在加载广告
    /// </summary>
    public bool IsLoading
    {
        // Set when LoadRewardAdDelay hands a request to the SDK, and cleared by LoadAdComplete on
        // either request callback.
        get { return loading; }
    }


    /// <summary>
    /// 广告是否已经关闭
    /// </summary>
    private bool adClose = false;


    /// <summary>
    /// 广告播放完成回调
    /// </summary>
    private Action<bool, AdError> onComplete;

    /// <summary>
    /// Assigned once in Init. Every load, play and readiness check goes through it, so Init must
    /// run before any of them.
    /// </summary>
    private AdSdkManagerBase adSdkManager;

    /// <summary>
    /// Gates LoadRewardAdDelay. Init sets it when the SDK has no init callback; otherwise
    /// InitCallBack sets it, and that call can also set it back to false.
    /// </summary>
    private bool initSuccess;

  

    /// <summary>
    /// Ad type of the last accepted PlayAd, kept for the analytics events sent from later SDK
    /// callbacks.
    /// </summary>
    private AdType _adType;
    /// <summary>
    /// Set only when PlayAd switched danmu off, so only that ad turns it back on, on either the
    /// success or the failure path.
    /// </summary>
    private bool reOpenDanmu = false;

    /// <summary>
    /// 初始化接口
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Keeps this receiver and its running coroutines alive across scene loads while SDK
        // callbacks are still pending.
        DontDestroyOnLoad(gameObject);

        adSdkManager = GetAdSDK.GetSDK();

        // Runs after adSdkManager is assigned, so the ICallAndroid check sees the new SDK.
        SetCallBackObj();

        // An SDK that implements IInitCallBack leaves initSuccess false until InitCallBack reports
        // back.
        IInitCallBack initCallBack = adSdkManager as IInitCallBack;
        adSdkManager.Init(); 

        //如果此广告平台不需要初始化回调，则直接设置为初始化成功，以免阻碍正常加载流程
        if (initCallBack == null)
            initSuccess = true;
    }

    public void InitCallBack(bool success, string message)
    {
        DebugUtil.Log(GetType() + $"/InitCallBack()`````````````````ad初始化``````" + success + "-----" + message);
        // A false result keeps every load waiting in LoadRewardAdDelay until a later call reports
        // success.
        initSuccess = success;
    }

    /// <summary>
    /// 设置unity消息接收对象
    /// </summary>
    private void SetCallBackObj()
    {
        if (adSdkManager is ICallAndroid)
        {
            // Registers "AdManager" as the name of the Unity message receiver, so the GameObject
            // carrying this component is expected to have that name.
            SDK.GetJALTATRA().Call("SetAdCallBackObj", "AdManager");
        }
    }
    /// <summary>
    /// 用于计时冷却时间，防止多次调广告
    /// </summary>
    private void Update()
    {
        // The cooldown counts down in scaled time, so it does not advance while Time.timeScale is
        // 0. It can end slightly below zero, which still counts as no cooldown.
        if (_adTimeLimmit > 0)
        {
            _adTimeLimmit -= Time.deltaTime;
        }

        // autoload starts false unless set in the Inspector, and LoadRewardAdDelay switches it on
        // with the first load request.
        if (autoload)
        {
            //预加载广告
            reLoadTimeCount += Time.unscaledDeltaTime;
            // Example: with reLoadTime 10, a check runs on the first frame where the accumulated
            // unscaled time passes 10 seconds, and the counter then restarts from zero.
            if (reLoadTimeCount > reLoadTime)
            {
                reLoadTimeCount = 0;
                // Reloads only when idle and the SDK reports no ready ad for AdType.Null, the same
                // type LoadRewardAd requests by default.
                if (!IsLoading && !playing && !adSdkManager.AdHadReady(AdType.Null))
                {
                    LoadRewardAd();
                }
            }
        }
    }

    //用于设置广告播放间隔时间限制,用于避免快速重复播放广告，防止调用三方广告崩溃的情况
    public void Init(int adInterval = 0)
    {
        // Sets the cooldown that WaitForAdClosed applies after each successful ad. For example,
        // Init(1) makes PlayAd return CoolDownTime for about one second after a completed ad.
        // Until this is called the value is -1, which gives no cooldown, and failed ads never
        // start one.
        this.adInterval = adInterval;
    }

    /// <summary>
    /// 播放一个广告
    /// 使用系统聚合广告
    /// 处理回调逻辑
    /// </summary>
    /// <param name="onPlayComplete">广告播放完成回调 bool: 广告播放是否完整播放，用于判断是否给奖励</param>
    public void PlayAd(AdType adType, Action<bool, AdError> onPlayComplete)
    {
        // The click is recorded before any check, so rejected requests are counted too.
        GameAnalyticsManager.AdButtonClick(new EventAdData() {adPositionType = JTAdName.GetAdName(adType)});

        // The rejections below call onPlayComplete before PlayAd returns, and they leave
        // onComplete and _adType unchanged.
        if (Playing)
        {
            onPlayComplete(false, AdError.IsPlaying);
            DebugUtil.LogError(GetType() + "/PlayAd()  正在播放广告，不可再次播放！", null);
            GameAnalyticsManager.SetEvent(new EventNameData
            {
                eventName_en = "Ad_Play_Fail-Is_Playing",
                eventName_ch = "广告：播放失败，正在播放"
            });
            return;
        }

        if (_adTimeLimmit > 0)
        {
            onPlayComplete(false, AdError.CoolDownTime);
            DebugUtil.LogError(GetType() + "/PlayAd()  广告冷却中！", null);
            GameAnalyticsManager.SetEvent(new EventNameData
            {
                eventName_en = "Ad_Play_Fail-In_CoolDownTime",
                eventName_ch = "广告：播放失败，冷却中"
            });
            return;
        }

        // With no ready ad, a load starts unless one is already running, and the caller gets NoAds
        // now instead of waiting for that load, so PlayAd has to be called again later.
        if (!adSdkManager.AdHadReady(adType))
        {
            DebugUtil.Log("广告未准备好！是否正在加载广告：" + loading);
            GameAnalyticsManager.SetEvent(new EventNameData
            {
                eventName_en = "Ad_Play_Fail-NoAds",
                eventName_ch = "广告：播放失败，当前无缓存广告"
            });
            //未正在加载广告中，则直接发起广告加载请求
            if (!loading)
            { 
                DebugUtil.Log(GetType() + " PlayRewardAd()  广告未准备好！无正加载广告，重新发起广告加载");
                LoadRewardAd();
            }

            // Resets the abnormal-close flags and the retry count so a later attempt starts from
            // reset values.
            ReInitDataOnAdPlayError(AdError.NoAds);
            onPlayComplete(false, AdError.NoAds);
            return;
        }
        // From here on the ad is accepted; music is restored by OnAdComplete on failure or by
        // WaitForAdClosed on success.
        SingleTonBase<AudioController>.Instance.BGMPause();
        //关闭弹幕
        if (SingleTonBase<MainGameData>.Instance.IsDanmuOpen)
        {
            SingleTonBase<MainGameData>.Instance.IsDanmuOpen = false;
            reOpenDanmu = true;
        }
        _adType = adType;
        DebugUtil.LogError(GetType() + "/PlayAd()  播放广告！", null);

        // Overwritten for each accepted ad. Playing blocks a second accepted ad, so only one
        // callback is pending at a time.
        onComplete = onPlayComplete;

        PlayRewardAd(_adType);
    }

    /// <summary>
    /// 开始加载一个可用的奖励广告
    /// adType为广告类型
    /// </summary>
    public void LoadRewardAd(AdType adType = AdType.Null)
    {
        // Started by name so the single AdType argument goes through StartCoroutine(string,
        // object); each call starts its own waiting coroutine.
        StartCoroutine(nameof(LoadRewardAdDelay), adType);
    }

    private IEnumerator LoadRewardAdDelay(AdType adType = AdType.Null)
    {
        // Polls once per frame with no timeout, so a queued load waits for as long as init has not
        // succeeded.
        while (!initSuccess)
        {
            DebugUtil.Log(GetType() + " LoadRewardAdDelay()  等待ad初始化成功");
            yield return null;
        }
        DebugUtil.Log(GetType() + " LoadRewardAdDelay()  初始化成功");
        // 如果广告正在播放，则拒绝加载 
        if (Playing)
        {
            DebugUtil.Log(GetType() + " LoadRewardAdDelay()  广告正在播放，拒绝加载新广告");
            yield break;
        }

        // Switching autoload on here means that after the first load request, Update keeps
        // checking for a ready ad every reLoadTime seconds.
        loading = true;
        autoload = true;
        DebugUtil.Log(GetType() + " LoadRewardAdDelay()  加载广告");

        adSdkManager.LoadRewardAd(adType);
    }

    private void PlayRewardAd(AdType adType=AdType.Null)
    {
        // All per-ad flags are reset before the SDK call so values left from the previous ad
        // cannot decide this ad's result.
        adPlayComplete = false;
        playing = true;
        //标记为异常关闭状态，直到收到完成回调
        adClossUnusual = true;
        adClose = false;
        adStart = false;
        onReward = false;

        // WaitForAdClosed starts before the SDK call, so a failure reported during that call can
        // already stop it through OnAdComplete.
        StartCoroutine(nameof(WaitForAdClosed));
        adSdkManager.PlayRewardAd(adType);
    }
    //就此处理回调
    void OnAdComplete(bool result, AdError error)
    {
        //广告播放完成，取消异常关闭状态
        adClossUnusual = false;
        // playing is cleared here on both paths, which is what lets PlayAd and LoadRewardAdDelay
        // accept work again.
        playing = false;

        DebugUtil.Log(GetType() + $"  OnAdComplete()   广告播放完成，result：{result}");

        //result 为 true 时由 WaitForAdClosed 处理回调
       
        if (result)
        {
            // Success only sets the flag; WaitForAdClosed sees it on a later frame and runs the
            // success callback, the music restore and the cooldown.
            adClose = true;
        }
        else
        {
            adClose = false;
            DebugUtil.Log(GetType() + $"  OnAdComplete()   ?????????广告播放完成????????? ：{result}");
            // Stopping by name works only because PlayRewardAd started the coroutine by name.
            StopCoroutine(nameof(WaitForAdClosed));
            if (reOpenDanmu)
            {
                reOpenDanmu = false;
                SingleTonBase<MainGameData>.Instance.IsDanmuOpen = true;
            }

            // The failure path reports at once with the error its caller passed in, and it does
            // not start the cooldown.
            onComplete?.Invoke(false, error);
            SingleTonBase<AudioController>.Instance.BGMReplay();
        }
    }

    //等待广告播放完成关闭才算完成
    IEnumerator WaitForAdClosed()
    {
        // Waits until OnAdComplete sets adClose with a true result.
        while (!adClose)
        {
            yield return null;
        }

        DebugUtil.Log(GetType() + $"  WaitForAdClosed()   adClose：{adClose}");

        // Reset so the next ad starts waiting with adClose false.
        adClose = false;
        if (reOpenDanmu)
        {
            reOpenDanmu = false;
            SingleTonBase<MainGameData>.Instance.IsDanmuOpen = true;
        }

        onComplete?.Invoke(true, AdError.None);
        SingleTonBase<AudioController>.Instance.BGMReplay();
        // The cooldown starts only here, after a successful ad; PlayAd answers CoolDownTime until
        // Update counts it down.
        _adTimeLimmit = adInterval;
        GameAnalyticsManager.SetEvent(new EventNameData
        {
            eventName_en = $"A_gg_{_adType.ToString()}",
            eventName_ch = $"广告：{JTAdName.GetAdName(_adType)}"
        });
        GameAnalyticsManager.AdShowEnd(new EventAdData() { adPositionType = JTAdName.GetAdName(_adType), result = AdResult.Success });
    }
    
    #region 广告异常关闭检测
    //检测广告异常关闭事件
    private bool adClossUnusual = false;
    private int retryCount = 0;
    private bool adStart = false;
    /// <summary>
    /// Only logs the abnormal-close flags when the app regains focus; it changes no state.
    /// </summary>
    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            DebugUtil.Log(GetType() + $" OnApplicationFocus()  广告异常关闭监测：adStart：{adStart}");
            DebugUtil.Log(GetType() + $" OnApplicationFocus()  广告异常关闭监测：adClossUnusual：{adClossUnusual}");
        }
    }

    /// <summary>
    /// 播放发生错误，判定当前广告为异常关闭状态时，重置相关数据，防止重试时无法使用
    /// </summary>
    private void ReInitDataOnAdPlayError(AdError error)
    {
        // Called from PlayAd's NoAds branch.
        adStart = false;
        adClossUnusual = false;
        retryCount = 0;
        DebugUtil.Log(GetType() + $" ReInitDataOnAdPlayError()  ");
    }
    #endregion
    /// <summary>
    /// 广告请求失败回调：失败原因
    /// </summary>
    /// <param name="error">Error.</param>
    public void OnAdRequestFail(string error)
    {
        // Both request callbacks go through LoadAdComplete, so loading is cleared and
        // loadingComplete fires whether the load succeeded or failed.
        LoadAdComplete();
        DebugUtil.LogError(GetType() + "/OnAdRequestFail()  广告加载失败,error：" + error);
        GameAnalyticsManager.SetEvent(new EventNameData
        {
            eventName_en = "Ad_Play_Fail-OnAdRequestFail",
            eventName_ch = "广告：播放失败，请求广告失败"
        },error,"1");
    }
    /// <summary>
    /// 广告请求成功回调
    /// </summary>
    public void OnAdRequestSuccess(EventAdData loadData)
    {
        LoadAdComplete();
        DebugUtil.Log(GetType() + " 广告加载成功");
        // A successful load resets the retry count, as close and skip also do.
        retryCount = 0;
    }

    /// <summary>
    /// 加载广告完成（无论失败还是成功都会在此回调）
    /// </summary>
    private void LoadAdComplete()
    {
        loading = false;
        // loadingComplete fires once, on the next load result, and is then cleared, so a listener
        // has to subscribe again for each load.
        loadingComplete?.Invoke();
        loadingComplete = null;
    }

    /// <summary>
    /// 广告开始播放回调
    /// </summary>
    public void OnAdPlayStart(EventAdData eventAdData)
    {
        // adStart records that the SDK reported the ad on screen; OnAdShow lets other code react
        // to that moment.
        adStart = true;
        OnAdShow?.Invoke();
        

        DebugUtil.Log(GetType() + " 广告开始播放");
        GameAnalyticsManager.AdShow(new EventAdData() {adPositionType = JTAdName.GetAdName(_adType)});
    }

    /// <summary>
    /// 广告播放失败：失败原因、adId
    /// </summary>
    /// <param name="error">错误信息.</param>
    /// <param name="adPlatform">广告商</param> 
    /// <param name="adId">广告Id</param> 
    public void OnAdPlayError(string error, string adPlatform = "", String adId = "")
    {
        DebugUtil.Log(GetType() + " OnAdPlayError() 广告播放失败：" + error+ "  广告平台："+ adPlatform);
        // A play error goes down the failure path, so the caller's callback reports false.
        OnAdComplete(false, AdError.Unknown);

        // This runs after OnAdComplete, so the caller's failure callback has already fired before
        // tracking and analytics record the failure.
        AdTrackingSDKManager.SetTrackAdShow(adPlatform, adId, false);
        GameAnalyticsManager.AdShowEnd(new EventAdData() { adPositionType = JTAdName.GetAdName(_adType), result = AdResult.Fail });
    }

    /// <summary>
    /// 广告播放奖励回调，真实奖励以视频播放完成为准
    /// </summary>
    private bool onReward = false;
    public void OnReward()
    {
        DebugUtil.Log(GetType() + " OnReward()  广告奖励发放");
      
        // A reward only sets the flag; whether the caller gets true is decided in WaitReward when
        // the ad closes.
        onReward = true;
    }

    /// <summary>
    /// 广告播放完成回调
    /// </summary>
    /// <param name="eventAdData">广告数据</param>
    bool adPlayComplete = false;
    public void OnAdPlayEnd(EventAdData eventAdData)
    {
        DebugUtil.Log(GetType() + $" OnAdPlayEnd()  广告播放完成  广告平台：{eventAdData.NetworkFirm}");
        // adPlayComplete only chooses the error code reported at close; it does not decide the
        // result.
        adPlayComplete = true;
    }

    /// <summary>
    /// 广告关闭
    /// </summary>
    public void OnAdClosed()
    {
        retryCount = 0;
        // Close is handled in a coroutine so that an OnReward arriving within 0.1 seconds of real
        // time after the close still counts.
        StartCoroutine(nameof(WaitReward));
    }

    IEnumerator WaitReward()
    {
        // Real time is used so the wait is not stalled when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);
       
       
        DebugUtil.Log(GetType() + "/OnAdClosed()  广告关闭");

        // Reward and end both seen gives (true, None). Reward without end still succeeds, because
        // the success path reports None. End without reward gives (false, None), and neither gives
        // (false, AbnormalShutdown).
        OnAdComplete(onReward, adPlayComplete ? AdError.None : AdError.AbnormalShutdown);
        // A new load is requested after every close; playing has just been cleared, so it goes
        // ahead once init has succeeded.
        LoadRewardAd();
    }

    /// <summary>
    /// 广告跳过
    /// </summary>
    public void OnAdSkip()
    {
        // A skip only resets the retry count; the reward is still decided at close from onReward.
        retryCount = 0;
        DebugUtil.Log(GetType() + "/OnAdSkip()  广告跳过");
    }
}
