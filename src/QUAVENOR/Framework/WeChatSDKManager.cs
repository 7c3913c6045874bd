/*
 * Adapts the WeChat login SDK to the game's login, bind, share and device-data interfaces, picking
 * the iOS bridge or the Android wrapper by Application.platform. Native init and login results
 * come back through InitCallBack and SDKLoginSuccessCallBack. These route a login either to
 * LoginSDKManager as a game login or to a pending bind callback. Only the wrapper for the running
 * platform is created, in the constructor. On any other platform both stay null, and every
 * platform switch does nothing or yields an empty string or false.
 */
using System;
using System.Collections;
using UnityEngine;
using QUAVENOR.Framework;

namespace QUAVENOR.Framework
{
    public class WeChatSDKManager : ILoginBase, ILoginCallBack, ILogoutCallBack, IPlayerBind, IShareUrl, IGetDeviceData, IIsAppInstalled, IOpenDebug, ICallAndroid
    {
        private string uid { get; set; }
        private string token { get; set; }

        public WeChatCALogin weChat;
        public SDKios sdkIOS;
        /// <summary>
        /// Invoked once after the next successful game login (not a bind) and then cleared, so a
        /// subscriber must register again for each login.
        /// </summary>
        public Action OnWXLoginSuccess;

        public  WeChatSDKManager()
        {
            DebugUtil.Log(GetType() + "/WeChatSDKManager ..ctor");
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    sdkIOS = new SDKios();
                    // isInstalled is sampled once here and later served by IsSDKInstalled, while
                    // SDKLogin checks live each time.
                    isInstalled = ISWXAppInstalled();
                    DebugUtil.LogError("isInstalled：" + isInstalled);
                    break;

                case RuntimePlatform.Android:
                    weChat = new WeChatCALogin();
                    weChat.SetWeChatAppId(SDKIDData.WeChatAppID);
                    DebugUtil.LogError("SDKIDData.weChatAppID：" + SDKIDData.WeChatAppID);
                    isInstalled = ISWXAppInstalled();
                    break;
            }
        }

        public LoginType GetSDKPlatform()
        {
            return LoginType.WeChat;
        }


        public void Init()
        {
            DebugUtil.Log(GetType() + "/Init()");
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    DebugUtil.Log(GetType() + "/sdkIOS.InitSdk()");
                    sdkIOS.InitSdk();
                    break;

                case RuntimePlatform.Android:
                    weChat.InitSdk();
                    break;
            }
        }

        public bool InitCallBack(string hadInit)
        {
            string hadInitRet = "";
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // iOS reports init as JSON parsed into WXInitInfo, while Android passes the flag
                // string itself. In both cases only the exact string "true" counts as success.
                hadInitRet = JsonUtility.FromJson<WXInitInfo>(hadInit).succee;
            }
            else
            {
                hadInitRet = hadInit;
            }

            if (hadInitRet != "true")
            {
                // Any other answer starts WaitRetryInit on LoginSDKManager's coroutine runner, so
                // Init repeats every two seconds until a "true" arrives, with no retry limit.
                LoginSDKManager.Instance.StartCoroutine(WaitRetryInit());
                return false;
            }

            DebugUtil.Log(GetType() + "/WXInitCallBack()/  初始化成功");
            return true;
        }

        IEnumerator WaitRetryInit()
        {
            yield return new WaitForSeconds(2);
            Init();
        }


        public void SDKLogin()
        {
            // In the editor and on other platforms ISWXAppInstalled returns false, so the call
            // ends here with an UnInstalled failure and the default case below is not reached. A
            // pending bind is answered false first.
            if (!ISWXAppInstalled())
            {
                PlayerBindFalse();
                LoginSDKManager.Instance.LoginFailed?.Invoke(SDKLoginFailType.UnInstalled, "");
                GameAnalyticsManager.ActivatedCheck("C_dl_Activate_Check-Wechat_Login_Fail-App_UnInstalled");
                return;
            }
            
            DebugUtil.Log(GetType() + "/SDKLogin()  微信开始授权");
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    sdkIOS.Login();
                    break;
                case RuntimePlatform.Android:
                    weChat.SDKLogin();
                    break;
                default: //编辑器和其他平台，直接返回
                    break;
            }
        }


        /// <summary>
        /// A stored callback turns the next login result into a bind result instead of a game
        /// login. It is cleared after one result (a missing WeChat app answers false at once), and
        /// a second call before the result replaces the first callback.
        /// </summary>
        public void PlayerBind(Action<bool, SDKUserInfo> callback)
        {
            playerBindCallBack = callback;
            SDKLogin();
        }

        private Action<bool, SDKUserInfo> playerBindCallBack;
        private bool isInstalled;

        public void SDKLoginSuccessCallBack(string json)
        {
            wxApplyData = JsonUtility.FromJson<WXApplyData>(json);


            // int.Parse throws when errCode is missing or not an integer, so such a reply ends the
            // callback before any routing.
            int cdoe = int.Parse(wxApplyData.errCode);
            DebugUtil.Log(GetType() + "/WXAuthorizeSDKSuccess()   Login返回成功  json：" + json);
            DebugUtil.Log(GetType() + "/WXAuthorizeSDKSuccess()   Login返回成功  errCode：" + cdoe);

            // errCode 0 is success, -2 is a user cancel, -4 is refused authorisation, and any
            // other value is a generic failure. For example, a cancel (-2) during a bind first
            // answers the bind callback with false, then also reports a login error to
            // LoginSDKManager.
            switch (cdoe)
            {
                case 0:

                    //玩家登录成功
                    if (playerBindCallBack == null)
                    {
                        if (wxApplyData != null)
                        {
                            // With no bind pending, WeChat's authorisation code is passed as
                            // userId with an empty token and agent "wechat".
                            SDKUserInfo userInfo = new SDKUserInfo();
                            userInfo.userId = wxApplyData.code;
                            userInfo.token = "";
                            userInfo.agent = "wechat";

                            DebugUtil.LogError(GetType() + "/SDKLoginSuccessCallBack()  agent1：wechat");

                            LoginSDKManager.Instance.LoginGame(userInfo); 
                        }
                        OnWXLoginSuccess?.Invoke();
                        OnWXLoginSuccess = null;
                    }
                    else
                    {
                        if (wxApplyData != null)
                        {
                            // Bind mode builds the same code-as-userId shape and also records it
                            // in uid. It then clears the callback so the next login is a normal
                            // one.
                            uid = wxApplyData.code;
                            token = "";
                            SDKUserInfo userInfo = new SDKUserInfo();
                            userInfo.userId = wxApplyData.code;
                            userInfo.token = "";
                            userInfo.agent = "wechat";
                            playerBindCallBack?.Invoke(true,userInfo);
                        }
                        playerBindCallBack = null;
                    }

                    //登录成功打事件
                    GameAnalyticsManager.ActivatedCheck("C_dl_Activate_Check-Wechat_Login_Success");
                    break;
                case -2:
                    //用户取消
                    PlayerBindFalse();
                    LoginSDKManager.Instance.LoginErrorCallBack("微信 登陆取消");
                    GameAnalyticsManager.ActivatedCheck("C_dl_Activate_Check-Wechat_Login_Cancel");
                    break;
                case -4:
                    //用户拒绝授权
                    PlayerBindFalse();
                    LoginSDKManager.Instance.LoginErrorCallBack("微信 用户拒绝授权");
                    GameAnalyticsManager.ActivatedCheck("C_dl_Activate_Check-Wechat_Login_Fail-User_Refuse");
                    break;
                default:
                    PlayerBindFalse();
                    LoginSDKManager.Instance.LoginErrorCallBack("微信 登录失败");
                    GameAnalyticsManager.ActivatedCheck("C_dl_Activate_Check-Wechat_Login_Fail-Unknown_Reason");
                    break;
            }
        }

        /// <summary>
        /// Answers a pending bind with failure and clears it. With no bind pending it does nothing,
        /// so normal login failures leave bind state untouched.
        /// </summary>
        void PlayerBindFalse()
        {
            if (playerBindCallBack != null)
            {
                playerBindCallBack?.Invoke(false,null);
                playerBindCallBack = null;
            }
        }

        private WXApplyData wxApplyData;


        /// <summary>
        /// Only settles a pending bind; no login failure is reported to LoginSDKManager here.
        /// </summary>
        public void SDKLoginErrorCallBack(string error)
        { 
            PlayerBindFalse();
        }


        public void SDKLogout()
        {  
            // Logout makes no SDK call, and success is reported to LoginSDKManager at once with an
            // empty string.
            LoginSDKManager.Instance.LogoutSuccessCallBack("");
        }

        public void SDKLogoutSuccessCallBack(string str)
        {
        }

        public void SDKLogoutErrorCallBack(string error)
        {
        }


        public void ExitGame() { }

        /*************************** 模块化SDK需要实现的接口  *****************************/

        public void StartDebug(bool open)
        {
            //开启日志报错调试 默认是不开启的
            switch (Application.platform)
            {
                // Only iOS has a debug switch; it is turned on only when asked to open.
                case RuntimePlatform.IPhonePlayer:
                    if (open)
                        sdkIOS.StartDebug();
                    break;
            }
        }

        #region 微信分享

        //分享链接
        public void ShareUrl(string title, string desc, string url)
        {
            // Sharing goes to the bridge of the running platform and is skipped on any other
            // platform.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    sdkIOS.ShareUrl(title, desc, url);
                    break;
                case RuntimePlatform.Android:
                    weChat.ShareURLToWX(title, desc, url);
                    break;
            }
        }

        /// <summary>
        /// 验证APP是否安装
        /// </summary>
        /// <returns></returns>
        public bool ISWXAppInstalled()
        {
            bool result = false; 
            // Returns false on every platform other than iOS and Android.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    result = sdkIOS.ISWXAppInstalled();
                    break;
                case RuntimePlatform.Android:
                    result = weChat.ISWXAppInstalled();
                    break;
            }

            return result;
        }

        public AdTrackingData GetDeviceData()
        {
            // On iOS only os and idfa can carry values, and on Android only os, oaid, imei and
            // androidId. userAgent is empty on both.
            AdTrackingData adTrackingData = new AdTrackingData();
            adTrackingData.os = SDKUtility.GetPhonePlatform(); 
            adTrackingData.oaid = GetOAID(); //（oaid与imei二选一）
            adTrackingData.imei = GetIMEI(); //（oaid与imei二选一）
            adTrackingData.androidId = GetAndroidId(); //（安卓A，androidid与idfa二选一）
            adTrackingData.idfa = GetIDFA(); //（苹果A，androidid与idfa二选一，广告sdk监控安装必须）
            adTrackingData.userAgent = GetUserAgent();

            DebugUtil.Log(GetType() + "  jtAdTracking  os:" + adTrackingData.os);
            DebugUtil.Log(GetType() + "  jtAdTracking  imei:" + adTrackingData.imei);
            DebugUtil.Log(GetType() + "  jtAdTracking  androidId:" + adTrackingData.androidId);
            DebugUtil.Log(GetType() + "  jtAdTracking  oaid:" + adTrackingData.oaid);
            DebugUtil.Log(GetType() + "  jtAdTracking  idfa:" + adTrackingData.idfa);
            DebugUtil.Log(GetType() + "  jtAdTracking  userAgent:" + adTrackingData.userAgent);

            return adTrackingData;
        }

        public string GetPhoneUID()
        {
            // 获取唯一id
            string result = "";
            // The device id comes from the iOS bridge or from DeviceData on Android, and other
            // platforms get an empty string.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    result = sdkIOS.GetPhoneUID();
                    break;
                case RuntimePlatform.Android:
                    result = DeviceData.GetDeviceId();
                    break;
            }

            return result;
        }

        // 获取 IMEI
        public string GetIMEI()
        {
            string result = "";
            // An Android-only identifier; iOS and other platforms get an empty string.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    result = ""; 
                    break;
                case RuntimePlatform.Android:
                    result = DeviceData.GetIMEI();
                    break;
            }
            return result;
        }

        //获取 OAID imei
        public string GetOAID()
        {
            string result = "";
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    result = "";
                    break;
                case RuntimePlatform.Android:
                    result = DeviceData.GetOAID();
                    break;
            }

            return result;
        }

        //获取 idfa  ios
        public string GetIDFA()
        {
            string result = "";
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    // The iOS IDFA is read through the same bridge call as GetPhoneUID, so both
                    // return the same string on iOS.
                    result = sdkIOS.GetPhoneUID();
                    break;
                case RuntimePlatform.Android:
                    result = ""; 
                    break;
            }

            return result;
        }

        // 获取获取设备信息 ios
        public string GetUserAgent()
        {
            // Both branches return empty, so userAgent is always an empty string.
            string result = "";
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    result = ""; 
                    break;
                case RuntimePlatform.Android:
                    result = ""; 
                    break;
            }

            return result;
        }

        //获取 android id
        public string GetAndroidId()
        {
            string result = "";
            // An Android-only identifier, read from DeviceData; every other platform gets an empty
            // string.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    result = "";
                    break;
                case RuntimePlatform.Android:
                    result = DeviceData.GetAndroidId();
                    break;
            }
            return result;
        }

        public bool IsSDKInstalled()
        {
            // The value was cached by the constructor and does not follow an install or uninstall
            // after that.
            return isInstalled;
        }
        #endregion
    }

}
