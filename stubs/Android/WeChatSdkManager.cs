// Stand-in for the WeChat SDK manager of the Android side (com.mellanex.jaltatra.WeChatSdkManager): installed unless a test says not, login answers a fresh auth code, pay never pays unless a test says so, share succeeds.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.mellanex.jaltatra.WeChatSdkManager")]
    public class WeChatSdkManager
    {
        private const string LoginReceiver = "LoginSDKManager";
        private const string PayReceiver = "PayManager";

        /// <summary>Only a test sets this: the next pays answer paid instead of failed.</summary>
        public static bool AnswerPaid;

        /// <summary>Only a test clears this: the WeChat app is then missing.</summary>
        public static bool Installed = true;

        private static WeChatSdkManager instance;

        public string AppId { get; private set; }

        public static WeChatSdkManager getInstance()
        {
            if (instance == null) instance = new WeChatSdkManager();
            return instance;
        }

        public void SetWeChatAppId(string appId)
        {
            AppId = appId;
        }

        public void InitSDK()
        {
            UnityPlayer.UnitySendMessage(LoginReceiver, "InitCallBack", "true");
        }

        public bool ISWXAppInstalled()
        {
            return Installed;
        }

        public void SDKLogin(object activity)
        {
            string json = JsonConvert.SerializeObject(new
            {
                errCode = "0",
                code = Guid.NewGuid().ToString("N"),
                state = "login",
                lang = "zh_CN",
                country = "CN",
            });
            UnityPlayer.UnitySendMessage(LoginReceiver, "LoginSuccessCallBack", json);
        }

        public void ShareURLToWX(string title, string desc, string url)
        {
            UnityPlayer.UnitySendMessage(LoginReceiver, "ShareCallBack", "success");
        }

        public void SDKToPay(string payJson)
        {
            if (!AnswerPaid)
            {
                UnityPlayer.UnitySendMessage(PayReceiver, "PayFailedCallBack", "not paid");
                return;
            }
            JObject order = JObject.Parse(payJson);
            order["transactionId"] = Guid.NewGuid().ToString("N");
            UnityPlayer.UnitySendMessage(PayReceiver, "PaySuccessCallBack", order.ToString(Formatting.None));
        }
    }
}
