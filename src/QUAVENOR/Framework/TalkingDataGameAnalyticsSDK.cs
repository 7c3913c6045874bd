/*
 * Sends game analytics to TalkingDataSDK from a lazily created singleton component that persists
 * across scene loads. Init enables background sessions, initializes with the app id from SDKIDData
 * and the channel from PangleHumeSdk, and turns off verbose logs when debugging is off. Register
 * and Login build a profile from the role name and a mapped account type. Events go through
 * MarkBaseMethod or MarkBaseMethodMulKeyValue. Both first refresh the profile through SetAccount
 * when GameAnalyticsManager has a player uuId, then call OnEvent with a value of 0.
 */
using System.Collections.Generic;
using UnityEngine;
namespace QUAVENOR.Framework
{
    /// <summary>
    /// TalkingData调用SDK
    /// </summary>
    public class TalkingDataGameAnalyticsSDK : MonoBehaviour, IGameAnalyticsBase, IEventAd, IPageStay
    {
        private static TalkingDataGameAnalyticsSDK _instance;

        public static TalkingDataGameAnalyticsSDK Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new GameObject("TalkingDataGameAnalyticsSDK").AddComponent<TalkingDataGameAnalyticsSDK>();
                }
                return _instance;
            }
        }
        protected void Awake()
        {
            DebugUtil.Log(GetType() + "/Awake()  ", null);
            DontDestroyOnLoad(gameObject);
        }

        public void Init()
        {
            OnStart();
        }

        void OnStart()
        {

            // Background sessions are enabled before Init, and verbose logging is switched off
            // only after Init.
            TalkingDataSDK.BackgroundSessionEnabled();
            TalkingDataSDK.Init(SDKIDData.GameAnalytics_AppId, PangleHumeSdk.GetChannel(), "");
            if (!DebugUtil.OpenDebug)
            {
                TalkingDataSDK.SetVerboseLogDisable();
            }
        }

        void RegisterForRemoteNotificationTypes()
        {

        }

        public void Register(string account, string serverId, string rolename = "", LoginType accountType = LoginType.Guest)
        {
            TalkingDataProfile profile = TalkingDataProfile.CreateProfile();
            profile.SetName(rolename);
            profile.SetType(GetAccountType(accountType));
            profile.SetGender(TalkingDataGender.UNKNOWN);
            // Sends the account and profile, with a fixed third argument.
            TalkingDataSDK.OnRegister(account, profile, "123456");
        }
        /// <summary>
        /// Maps login types to profile types; for example, Google gives TYPE1, and any unlisted
        /// type gives TYPE10.
        /// </summary>
        TalkingDataProfileType GetAccountType(LoginType accountType)
        {
            switch (accountType)
            {
                case LoginType.Guest:
                    return TalkingDataProfileType.ANONYMOUS;
                case LoginType.WeChat:
                    return TalkingDataProfileType.WEIXIN;
                case LoginType.Google:
                    return TalkingDataProfileType.TYPE1;
                case LoginType.FaceBook:
                    return TalkingDataProfileType.TYPE2;
                case LoginType.Apple:
                    return TalkingDataProfileType.TYPE3;
                default:
                    return TalkingDataProfileType.TYPE10;
            }
        }

        /// <summary>
        /// Login reports through OnLogin, with the same profile contents as Register.
        /// </summary>
        public void Login(string account, string serverId, LoginType accountType, string rolename, int level = -1)
        {
            TalkingDataProfile profile = TalkingDataProfile.CreateProfile();
            profile.SetName(rolename);
            profile.SetType(GetAccountType(accountType));
            profile.SetGender(TalkingDataGender.UNKNOWN);
            TalkingDataSDK.OnLogin(account, profile);
        }

        void SetAccount(string roleId, string serverId)
        {
            // An empty roleId logs an error, reports a failure event through GameAnalyticsManager,
            // and returns without updating the profile.
            if (string.IsNullOrEmpty(roleId))
            {
                Debug.LogError("TalkingDataGameAnalyticsSDK/SetAccount()  roleId为空，请检查");
                GameAnalyticsManager.SetEvent(new EventNameData
                {
                    eventName_en = "TDGame_SetAccout_Fail",
                    eventName_ch = "TDGame 设置账号信息失败：roleId为空",
                });
                return;
            }
            DebugUtil.Log("TalkingDataGameAnalyticsSDK/SetAccount()  roleId：" + roleId + "serverId：" + serverId, null);
            if (serverId.Length > 16)
            {
                serverId = serverId.Substring(serverId.Length - 16);
            }
            TalkingDataProfile profile = TalkingDataProfile.CreateProfile();
            profile.SetName(roleId);
            // The account type comes from LoginSDKManager's current login, not from a parameter.
            profile.SetType(GetAccountType(LoginSDKManager.Instance.GetSDKLoginType()));
            TalkingDataSDK.OnProfileUpdate(profile);
        }

        public void SetLevel(int level)
        {
            // The level is only logged and is not sent to the SDK.
            DebugUtil.Log("TalkingDataGameAnalyticsSDK/SetLevel()  " + "TD 设置游戏等级:" + level, null);
        }

        public void OnChargeRequest(string orderId, string iapId, double currencyAmount,
            string currencyType = "CNY", double virtualCurrencyAmount = 1000, string paymentType = "WeChat")
        {
           
            // A charge request is only logged.
            DebugUtil.LogErrorFormat("------ 充值：iapId：{0}，currencyAmount：{1}", iapId, currencyAmount);
        }

        public void PaySuccess(string transactionId, string paymentType, string currencyType,
            float currencyAmount, float virtualCoinAmount,
            string iapName, int iapAmount, int level)
        {
            // OnChargeSuccess has an empty body, so nothing about the payment is sent.
            OnChargeSuccess(transactionId, paymentType);
        }

        void OnChargeSuccess(string orderId, string paymentType)
        {
        }

        public void EnterGame()
        {
        }

        public void SetEvent(string eventName, Dictionary<string, object> dict)
        {
            MarkBaseMethodMulKeyValue(eventName, dict);
        }

        public string GetDeviceId()
        {
            return TalkingDataSDK.GetDeviceId();
        }
        public void MarkBaseMethod(string enventName, string key, object value)
        {
            // Runs before every event, so the profile is updated each time while a uuId is set.
            if (!string.IsNullOrEmpty(GameAnalyticsManager.PlayerData.uuId))
            {
                SetAccount(GameAnalyticsManager.PlayerData.uuId, GameAnalyticsManager.PlayerData.serverId);
            }
            var eventDic = new Dictionary<string, object>();
            eventDic.Add(key, value);
            DebugUtil.Log("------ enventName --", enventName);
            // Wraps the single key and value in a one-entry dictionary, with 0 as the event's
            // numeric value.
            TalkingDataSDK.OnEvent(enventName, 0, eventDic);
        }
        public void MarkBaseMethodMulKeyValue(string enventName, Dictionary<string, object> eventDic)
        {
            if (!string.IsNullOrEmpty(GameAnalyticsManager.PlayerData.uuId))
            {
                SetAccount(GameAnalyticsManager.PlayerData.uuId, GameAnalyticsManager.PlayerData.serverId);
            }
            DebugUtil.Log("------ enventName --", enventName);
            TalkingDataSDK.OnEvent(enventName, 0, eventDic);
        }


        /// <summary>
        /// 点击
        /// </summary>
        /// <param name="eventData"></param>
        public void AdBtnClick(EventAdData eventData)
        {
            // All three ad events share one event name and are told apart by key: A_ for click, B_
            // for start, and C_ for end.
            MarkBaseMethod("广告播放统计（详）", "A_点击播放按钮", eventData.adPositionType);
        }

        /// <summary>
        /// 开始播放
        /// </summary>
        /// <param name="eventData"></param>
        public void AdShow(EventAdData eventData)
        {
            MarkBaseMethod("广告播放统计（详）", "B_开始播放", eventData.adPositionType);
        }
        /// <summary>
        /// 结束播放
        /// </summary>
        /// <param name="eventData"></param>
        public void AdShowEnd(EventAdData eventData)
        {
            // The value joins position and result, so position "shop" with result "ok" gives
            // "shop_ok".
            MarkBaseMethod("广告播放统计（详）", "C_结束播放", eventData.adPositionType + "_" + eventData.result);
        }

        public EventEncodeType GetEventEncodeType()
        {
            // Reports ch as this backend's event encoding type, where PangleRangersAppLogSDK
            // reports en.
            return EventEncodeType.ch;
        }
        public void AdLoad(bool result, EventAdData loadData)
        {

        }

        /// <summary>
        /// Page begin and end are passed by name, so each OnPageEnd needs the same name as its
        /// OnPageBegin.
        /// </summary>
        public void OnPageBegin(string pageName)
        {
            TalkingDataSDK.OnPageBegin(pageName);
        }

        public void OnPageEnd(string pageName)
        {
            TalkingDataSDK.OnPageEnd(pageName);
        }

        public void SetMission(string questId, MissionStatus questStatu, string questType = "", string failReason = "")
        {
        }
    }
}
