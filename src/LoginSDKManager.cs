/*
 * Drives one login SDK at a time: GameStart and PlayerBind pick an SDK through LoginFactory, gated
 * by LoginSwitchSetting except for guest, make it loginSdk, and run the login or bind once that
 * platform has reported init. The public callback methods forward native results to loginSdk;
 * LoginGame and Failed each hand one result to the stored callbacks and clear both. The last login
 * type is kept in PlayerPrefs, and device data and sharing come from the current SDK or the first
 * enabled one supporting them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUAVENOR.Framework;
using UnityEngine;

/// <summary>
/// 登录SDK管理：选择登录SDK、初始化、登录、绑定、分享、登出。
/// 安卓原生层按对象名 "LoginSDKManager" 回调本对象。
/// </summary>
public class LoginSDKManager : SingleTonBase<LoginSDKManager>
{
    /// <summary>
    /// 登录失败回调，每次 GameStart 设置，回答一次后清空
    /// </summary>
    public Action<SDKLoginFailType, string> LoginFailed;

    /// <summary>
    /// Cleared together with LoginFailed by both LoginGame and Failed, so only the first result of
    /// a GameStart reaches its caller.
    /// </summary>
    private Action<SDKUserInfo> loginSuccess;

    // 当前等待回调的登录SDK
    private ILoginBase loginSdk;

    // 初始化完成后要执行的操作
    private Action afterInit;

    /// <summary>
    /// Platforms whose init callback was accepted; RunAfterInit skips Init for them, and nothing
    /// here ever removes an entry.
    /// </summary>
    private HashSet<LoginType> hadInitSdks = new HashSet<LoginType>();

    private AdTrackingData jtAdTrackingData;

    public bool IsLogout { get; private set; }

    /// <summary>
    /// 上次登录使用的方式，存于本地
    /// </summary>
    public LoginType LoginTypeCache
    {
        // With nothing stored the getter yields LoginType.Selection; the setter does not call
        // PlayerPrefs.Save.
        get { return (LoginType)PlayerPrefs.GetInt(LoginConstant.Key_LoginType, (int)LoginType.Selection); }
        set { PlayerPrefs.SetInt(LoginConstant.Key_LoginType, (int)value); }
    }

    /// <summary>
    /// 设备信息（广告监测），取自登录SDK的 IGetDeviceData
    /// </summary>
    public AdTrackingData JTAdTrackingData
    {
        get
        {
            // oaid 可能稍后才获得，为空时重新读取
            if (jtAdTrackingData == null || string.IsNullOrEmpty(jtAdTrackingData.oaid))
            {
                // Re-queried on each read while oaid is empty, so a device SDK that learns the
                // OAID late replaces the cached object.
                IGetDeviceData deviceSdk = GetDeviceDataSdk();
                if (deviceSdk != null)
                {
                    jtAdTrackingData = deviceSdk.GetDeviceData();
                }
                else if (jtAdTrackingData == null)
                {
                    // Without a device SDK only the platform is filled; oaid stays empty, so every
                    // later read repeats the lookup.
                    jtAdTrackingData = new AdTrackingData() { os = QUAVENOR.SDKUtility.GetPhonePlatform() };
                }
            }
            return jtAdTrackingData;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    public LoginType GetSDKLoginType()
    {
        return LoginTypeCache;
    }

    /// <summary>
    /// 开始游戏：初始化对应登录SDK并登录
    /// </summary>
    public void GameStart(LoginType loginType, Action<SDKUserInfo> onLoginSuccess, Action<SDKLoginFailType, string> onLoginFailed)
    {
        DebugUtil.Log(GetType() + "/GameStart()  " + loginType);
        // A new GameStart overwrites the callbacks of any attempt still pending, so that earlier
        // caller never hears back.
        loginSuccess = onLoginSuccess;
        LoginFailed = onLoginFailed;

        ILoginBase sdk = GetLoginSdk(loginType);
        if (sdk == null)
        {
            // Failed clears the callbacks just stored and answers at once; loginSdk keeps its
            // previous value.
            Failed(SDKLoginFailType.SDKLoginError, "登录方式不可用：" + loginType);
            return;
        }

        loginSdk = sdk;
        // Logs in now if this platform already reported init, otherwise once InitCallBack accepts
        // it.
        RunAfterInit(sdk, sdk.SDKLogin);
    }

    /// <summary>
    /// 账户绑定
    /// </summary>
    public void PlayerBind(LoginType loginType, Action<bool, SDKUserInfo> callback)
    {
        IPlayerBind bindSdk = GetLoginSdk(loginType) as IPlayerBind;
        if (bindSdk == null)
        {
            DebugUtil.LogError(GetType() + "/PlayerBind()  不支持的绑定方式：" + loginType);
            callback?.Invoke(false, null);
            return;
        }

        // The cached type switches before binding and the previous one is restored only if the
        // bind reports failure.
        LoginType lastType = LoginTypeCache;
        LoginTypeCache = loginType;
        // From here on, init and native callbacks are routed to the bind SDK.
        loginSdk = bindSdk as ILoginBase;
        RunAfterInit(loginSdk, () => bindSdk.PlayerBind((result, userInfo) =>
        {
            if (!result)
            {
                LoginTypeCache = lastType;
            }
            callback?.Invoke(result, userInfo);
        }));
    }

    public void Share(string title, string desc, string url)
    {
        IShareUrl shareSdk = GetShareSdk();
        if (shareSdk == null)
        {
            DebugUtil.LogError(GetType() + "/Share()  无可用分享SDK");
            return;
        }
        shareSdk.ShareUrl(title, desc, url);
    }

    /// <summary>
    /// 登出SDK，回调参数为是否成功
    /// </summary>
    public void LogoutSDK(Action<bool> callback)
    {
        // Stored first so the native logout callback answers this caller; with no SDK the logout
        // completes at once.
        logoutCallBack = callback;
        if (loginSdk == null)
        {
            LogoutSuccessCallBack("");
            return;
        }
        loginSdk.SDKLogout();
    }

    private Action<bool> logoutCallBack;

    /// <summary>
    /// SDK登录完成，通知登录发起方
    /// </summary>
    public void LoginGame(SDKUserInfo userInfo)
    {
        DebugUtil.Log(GetType() + "/LoginGame()  userId：" + userInfo.userId + "  agent：" + userInfo.agent);
        IsLogout = false;
        if (loginSdk != null)
        {
            LoginTypeCache = loginSdk.GetSDKPlatform();
        }

        // Copied and cleared before invoking, so a callback that starts a new GameStart keeps its
        // own fresh callbacks.
        Action<SDKUserInfo> callback = loginSuccess;
        loginSuccess = null;
        LoginFailed = null;
        callback?.Invoke(userInfo);
    }

    /// <summary>
    /// 上报广告监测激活数据（每日一次）
    /// </summary>
    public void ReportJTAdTrackingData()
    {
        StartCoroutine(ReportActive());
    }

    IEnumerator ReportActive()
    {
        // 服务器列表下载完成后才有接口地址
        while (string.IsNullOrEmpty(MainGameData.Instance._lanmerixApiBase))
        {
            // Checks once per frame with no timeout, so the report never starts if the address is
            // never set.
            yield return null;
        }
        yield return new AdTrackingSDK().ReportActive(MainGameData.Instance._lanmerixApiBase);
    }

    /*/-------------------SDK回调----------------------/*/

    public void InitCallBack(string hadInit)
    {
        DebugUtil.Log(GetType() + "/InitCallBack()  " + hadInit);
        // An init callback with no current SDK, or one the SDK rejects, leaves afterInit pending
        // and the platform uninitialised.
        if (loginSdk == null || !loginSdk.InitCallBack(hadInit))
        {
            return;
        }

        hadInitSdks.Add(loginSdk.GetSDKPlatform());
        Action action = afterInit;
        // Cleared before running, so the action runs at most once even if it triggers another
        // init.
        afterInit = null;
        action?.Invoke();
    }

    public void LoginSuccessCallBack(string json)
    {
        DebugUtil.Log(GetType() + "/LoginSuccessCallBack()  " + json);
        if (loginSdk == null)
        {
            DebugUtil.LogError(GetType() + "/LoginSuccessCallBack()  无登录SDK");
            return;
        }
        loginSdk.SDKLoginSuccessCallBack(json);
    }

    public void LoginErrorCallBack(string error)
    {
        DebugUtil.LogError(GetType() + "/LoginErrorCallBack()  " + error);
        loginSdk?.SDKLoginErrorCallBack(error);
        Failed(SDKLoginFailType.SDKLoginError, error);
    }

    public void LogoutSuccessCallBack(string str)
    {
        DebugUtil.Log(GetType() + "/LogoutSuccessCallBack()");
        loginSdk?.SDKLogoutSuccessCallBack(str);
        // Reached on every logout path, including LogoutSDK with no SDK, so stored login info is
        // cleared and the caller gets true.
        IsLogout = true;
        LoginInfoV2.Clear();
        Action<bool> callback = logoutCallBack;
        logoutCallBack = null;
        callback?.Invoke(true);
    }

    public void OAIDFailedCallBack(string error)
    {
        DebugUtil.LogError(GetType() + "/OAIDFailedCallBack()  " + error);
        GameAnalyticsManager.ActivatedCheck("C_dl_Activate_Check-OAID_Fail");
    }

    public void ShareCallBack(string result)
    {
        DebugUtil.Log(GetType() + "/ShareCallBack()  " + result);
    }

    /*/-------------------内部----------------------/*/

    private void Failed(SDKLoginFailType failType, string error)
    {
        Action<SDKLoginFailType, string> callback = LoginFailed;
        loginSuccess = null;
        LoginFailed = null;
        callback?.Invoke(failType, error);
    }

    private void RunAfterInit(ILoginBase sdk, Action action)
    {
        if (hadInitSdks.Contains(sdk.GetSDKPlatform()))
        {
            action();
            return;
        }
        // Only one pending action is kept; a second request before the init callback replaces the
        // first.
        afterInit = action;
        sdk.Init();
    }

    /// <summary>
    /// 游客登录始终可用，其余看登录开关
    /// </summary>
    private ILoginBase GetLoginSdk(LoginType loginType)
    {
        // Any type other than Guest is refused when the switch setting is missing or disables it.
        if (loginType != LoginType.Guest &&
            (LoginSwitchSetting.Instance == null || !LoginSwitchSetting.Instance.IsLoginTypeUseable(loginType)))
        {
            return null;
        }
        return LoginFactory.GetLoginSDK(loginType);
    }

    // 当前登录SDK，否则第一个开启的登录SDK
    private T GetSdkWith<T>() where T : class
    {
        // The current SDK wins; otherwise enabled types are tried in enum order, skipping
        // Selection and Guest.
        if (loginSdk is T current)
        {
            return current;
        }
        foreach (LoginType type in Enum.GetValues(typeof(LoginType)))
        {
            if (type == LoginType.Selection || type == LoginType.Guest)
                continue;
            if (LoginSwitchSetting.Instance == null || !LoginSwitchSetting.Instance.IsLoginTypeUseable(type))
                continue;
            if (LoginFactory.GetLoginSDK(type) is T sdk)
            {
                return sdk;
            }
        }
        return null;
    }

    private IGetDeviceData GetDeviceDataSdk()
    {
        return GetSdkWith<IGetDeviceData>();
    }

    private IShareUrl GetShareSdk()
    {
        return GetSdkWith<IShareUrl>();
    }
}
