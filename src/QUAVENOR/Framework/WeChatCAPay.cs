/*
 * Wraps the Android Java WeChat SDK singleton for payment. The constructor fetches the singleton
 * through SDK.GetTargetJavaObject and registers the app id. After that, each method forwards its
 * argument to a Java method by name and returns that method's result.
 */
using System;
using UnityEngine;

namespace QUAVENOR.Framework
{
    /// <summary>
    /// 微信安卓SDK支付相关
    /// </summary>
    public class WeChatCAPay
    {
        AndroidJavaObject weChat;

        public WeChatCAPay()
        {
            DebugUtil.LogError(GetType() + "/WeChatCALogin()..ctor ");
            weChat = SDK.GetTargetJavaObject("com.mellanex.jaltatra.WeChatSdkManager", "getInstance");
            SetWeChatAppId(SDKIDData.WeChatAppID);
        }



        internal void SetWeChatAppId(string weChatAppID)
        {
            weChat.Call("SetWeChatAppId", weChatAppID);
        }

        public void ToPay(string payJsonStr)
        {
            weChat.Call("SDKToPay", payJsonStr);
        }

        public bool CheckPay()
        {
            return weChat.Call<Boolean>("CheckPay");
        }
    }
}
