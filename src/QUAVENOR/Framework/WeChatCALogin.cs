/*
 * Wraps a Java WeChat manager instance obtained once through getInstance in the constructor. Each
 * method is a direct instance call on that object by Java method name, so the names must match the
 * plugin. SDKLogin passes the current Unity activity, and ISWXAppInstalled returns the Java side's
 * boolean.
 */
using UnityEngine;
namespace QUAVENOR.Framework
{
    /// <summary>
    ///  Android 微信调用类
    /// </summary>
    public class WeChatCALogin
    {
        //微信接口
        private AndroidJavaObject weChat;

        public WeChatCALogin()
        {
            DebugUtil.LogError(GetType() + "/WeChatCALogin()..ctor ");
            weChat = SDK.GetTargetJavaObject("com.mellanex.jaltatra.WeChatSdkManager",
                "getInstance");
        }
        /// <summary>
        /// 初始化SDK
        /// </summary>
        public void InitSdk()
        {
            weChat.Call("InitSDK");
        }
        /// <summary>
        /// 微信登陆验证
        /// </summary>
        public void SDKLogin()
        {
            // The Unity activity is passed so the Java side can start login from it.
            weChat.Call("SDKLogin", SDK.GetUnityActivity());
        }

        public void SDKSetRole(string json)
        {
            weChat.Call("SetRole", json);
        }

        public void ShareURLToWX(string title, string des, string url)
        {
            weChat.Call("ShareURLToWX", title, des, url);
        }
        /// <summary>
        /// Adds imageUrl; the Java side must provide both the three- and four-argument
        /// ShareURLToWX.
        /// </summary>
        public void ShareURLToWX(string title, string des, string url, string imageUrl)
        {
            weChat.Call("ShareURLToWX", title, des, url, imageUrl);
        }

        internal void SetWeChatAppId(string weChatAppID)
        {
            weChat.Call("SetWeChatAppId", weChatAppID);
        }

        public void SetLanguage(string type)
        {
            weChat.Call("SetLanguage", type);
        }

        public bool ISWXAppInstalled()
        {
            return weChat.Call<bool>("ISWXAppInstalled");
        }
    }
}
