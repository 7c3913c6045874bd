/*
 * Bridges the analytics and tracking interfaces to a static Android Java class through JNI calls.
 * A lazily created GameObject, kept with DontDestroyOnLoad, hosts the singleton component; Awake
 * subscribes to Android lifecycle events so that pause and resume reach the Java side. Most event
 * methods pack their data into a string-keyed dictionary and pass it to SetEvent. SetEvent
 * serializes it with Newtonsoft.Json and sends the event name and JSON to Java. Init calls Java's
 * Init, then reports success to both GameAnalyticsManager and AdTrackingSDKManager. Several
 * interface members have empty bodies and send nothing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    /// <summary>
    /// Pangle Rangers AppLog
    /// </summary>
    public class PangleRangersAppLogSDK : MonoBehaviour, IGameAnalyticsBase, ITrackingBase, IEventAd, IEventCurrency, IEventInitInfo, IOpenDebug
    {
        /// <summary>
        /// Fully qualified Java class name loaded by ApplogClass; it must match the class in the
        /// Android plugin.
        /// </summary>
        private readonly string Applog_Class = "com.mellanex.jaltatra.PangleRangersAppLogManager";

        private static PangleRangersAppLogSDK _instance;

        private AndroidJavaClass applogClass;

        /// <summary>
        /// Creates its own GameObject when none is cached; Awake runs on that object as the
        /// component is added.
        /// </summary>
        public static PangleRangersAppLogSDK Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new GameObject("PangleRangersAppLog").AddComponent<PangleRangersAppLogSDK>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The Java class wrapper is created on first use and then reused for every CallStatic.
        /// </summary>
        private AndroidJavaClass ApplogClass
        {
            get
            {
                if (null == applogClass)
                {
                    applogClass = new AndroidJavaClass(Applog_Class);
                }
                return applogClass;
            }
        }
        protected void Awake()
        {
            DebugUtil.Log(GetType() + "/Awake()  ", null);
            // Keeps the object, its event subscriptions and the Java class handle alive across
            // scene loads.
            DontDestroyOnLoad(gameObject);
            // Only these three lifecycle events are subscribed, and nothing here unsubscribes
            // them.
            EventManager.AddEvent(EventType.AndroidOnApplicationCreate, AndroidOnApplicationCreate);
            EventManager.AddEvent(EventType.AndroidOnPause, AndroidOnPause);
            EventManager.AddEvent(EventType.AndroidOnResume, AndroidOnResume);
        }
        private void AndroidOnApplicationCreate(object arg1, EventArgs arg2)
        {
            DebugUtil.Log(GetType() + "/AndroidOnApplicationCreate()  ", null);
        }
        private void AndroidOnCreate(object arg1, EventArgs arg2)
        {   
          
            DebugUtil.Log(GetType() + "/AndroidOnCreate()  ", null);
        }
        private void AndroidOnResume(object arg1, EventArgs arg2) 
        {
            DebugUtil.Log(GetType() + "/AndroidOnResume()  ", null);
            // Resume and pause are forwarded as argument-less static calls.
            ApplogClass.CallStatic("OnResume");
        }
        private void AndroidOnPause(object arg1, EventArgs arg2)
        {
            DebugUtil.Log(GetType() + "/AndroidOnPause()  ", null);
            ApplogClass.CallStatic("OnPause");
        }
        public void Init()
        {
            DebugUtil.Log(GetType() + "Init()", null);
            ApplogClass.CallStatic("Init");
            // Success is reported unconditionally after the Java call, with the type name as the
            // message; if CallStatic throws, neither manager hears of it.
            InitCallBack(true, GetType().ToString());
        }

        public void InitCallBack(bool success, string message)
        {
            GameAnalyticsManager.InitCallBack(success, message);
            AdTrackingSDKManager.InitCallBack(success, message);
        }

        public void EnterGame()
        {
        }

        /// <summary>
        /// Only the account reaches Java; serverId, account type, role name and level are not
        /// passed.
        /// </summary>
        public void Login(string account, string serverId, LoginType accountType, string rolename, int level = -1)
        {
            ApplogClass.CallStatic("SetAccount", account);
        }

        public void OnChargeRequest(string orderId, string iapId, double currencyAmount,
            string currencyType = "CNY", double virtualCurrencyAmount = 1000, string paymentType = "WeChat")
        {
           
        }

        public void PaySuccess(string productId, string payChanel, string currencyType, float currencyAmount, float virtualCoinAmount, string goodsName, int goodsAmount, int level)
        {
           
            // Sends product, goods and currency type; currencyAmount, virtualCoinAmount and level
            // are not included.
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("productId", productId);
            eventDict.Add("goodsName", goodsName);
            eventDict.Add("goodsAmount", goodsAmount);
            eventDict.Add("payChanel", payChanel);
            eventDict.Add("currencyType", currencyType);
            SetEvent("Purchase", eventDict);
        }

        public void Register(string account, string serverId, string rolename = "", LoginType accountType = LoginType.Guest)
        {
            // Register sends a fixed Amount of 1 under the event name "register"; the account is
            // not included.
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("Amount", 1);
            SetEvent("register", eventDict);
        }
        public void SetEvent(string eventName, Dictionary<string, object> dict)
        {
            DebugUtil.LogError("PangleRangersAppLogSDK/SetEvent() ：" + eventName);
            // The dictionary becomes a JSON object. For example, SetLevel(5) sends "SetLevel" with
            // {"levelUpTo":5}.
            ApplogClass.CallStatic("SetEvent", eventName, JsonConvert.SerializeObject(dict));
        }

        public void SetLevel(int level)
        {
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("levelUpTo", level);
            SetEvent("SetLevel", eventDict);
        }

        /// <summary>
        /// 关卡任务埋点，如新手任务，引导任务，剧情任务，主线任务，支线任务，日常任务等
        /// </summary>
        /// <param name="questId"></param>
        /// <param name="questType"></param>
        /// <param name="questStatu"></param>
        /// <param name="failReason"></param>
        public void SetMission(string questId, MissionStatus questStatu, string questType = "", string failReason = "")
        {
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            // Start maps to StartPlay, while Done and Fail both map to EndPlay with the quest id.
            // Any other status sends an empty object {}. questType and failReason are not sent.
            switch (questStatu)
            {
                case MissionStatus.Start:
                    eventDict.Add("StartPlay", questId);
                    break;
                case MissionStatus.Done:
                case MissionStatus.Fail:
                    eventDict.Add("EndPlay", questId);
                    break;
            }
            SetEvent("SetMission", eventDict);
        }
        /// <summary>
        /// 获取货币
        /// </summary>
        public void GetMoney(EventCurrencyData currencyData)
        {
            // GetMoney and CostMoney send the same three keys and differ only in event name.
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("type", currencyData.type);
            eventDict.Add("method", currencyData.method);
            eventDict.Add("num", currencyData.num);
            SetEvent("GetMoney", eventDict);
        }
        /// <summary>
        /// 消耗货币
        /// </summary>
        public void CostMoney(EventCurrencyData currencyData)
        {
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("type", currencyData.type);
            eventDict.Add("method", currencyData.method);
            eventDict.Add("num", currencyData.num);
            SetEvent("CostMoney", eventDict);
        }

        public void AdTrackingLogin(string account)
        {
          
        }

        public void AdTrackingRegister(string account)
        {
            
        }

        public void OnPay(string account, string orderId, double amount, string currencyType, string payType)
        {
            
        }

        /// <summary>
        /// This overload has an empty body; only the dictionary overload reaches Java.
        /// </summary>
        public void SetEvent(string eventName, string key, string value)
        {
           
        }

        public void SetOrder(string account, string orderId, double amount, string currencyType, string payType)
        {
        }

        public void SetTrackAdClick(string adPlatform, string adId)
        {
        }

        public void SetTrackAdShow(string adPlatform, string adId, bool playSuccess)
        {
        }

        public void SetTrackAppDuration(long duration)
        {
        }

        public void SetTrackViewDuration(string pageID, long duration)
        {
        }
        public void AdBtnClick(EventAdData eventData)
        {
            // The three ad events send only adPositionType and differ in event name.
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("adPositionType", eventData.adPositionType);
            SetEvent("AdBtnClick", eventDict);
        }

        public void AdShow(EventAdData eventData)
        {
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("adPositionType", eventData.adPositionType);
            SetEvent("AdShow", eventDict);
        }
        public void AdShowEnd(EventAdData eventData)
        {
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("adPositionType", eventData.adPositionType);
            SetEvent("AdShowEnd", eventDict);
        }
       /// <summary>
       /// 初始数据
       /// </summary>
        public void InitInfo(EventInitInfoData initData)
        {
            // Sent as "GameInitInfo" with level, currency type and remaining currency.
            Dictionary<string, object> eventDict = new Dictionary<string, object>();
            eventDict.Add("level", initData.level);
            eventDict.Add("currencyType", initData.currencyType);
            eventDict.Add("currencyLeft", initData.currencyLeft);
            SetEvent("GameInitInfo", eventDict);
        }

        public EventEncodeType GetEventEncodeType()
        {
            // Reports en as this backend's event encoding type.
            return EventEncodeType.en;
        }
        public void AdLoad(bool result, EventAdData loadData)
        {
            
        }

        public void StartDebug(bool open)
        {
            // The open argument is ignored; the Java side receives DebugUtil.OpenDebug instead.
            ApplogClass.CallStatic("OpenDebug", DebugUtil.OpenDebug);
        }
    }
}
