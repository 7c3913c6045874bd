/*
 * Logs a user in against a web login endpoint and reports the outcome through callbacks. Login
 * runs as a coroutine: it builds device extra info, then yields to RequestLoginInfo.
 * RequestLoginInfo posts a form and either stores the parsed LoginInfoV2, records an error text,
 * or, when the server reports maintenance, yields to DownMaintainNotice to fetch the notice text.
 * These results meet in the shared fields error, LoginInfo and MaintainNotice, which Login reads
 * after the request chain ends to choose success or a failure type. The remaining classes are
 * plain data shapes for server info, maintenance notices and the extra-info JSON.
 */
using System.Collections;
using QUAVENOR.Framework;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace LorleRel
{
    //登陆
    public class LanmerixWebLogin
    {
        /// <summary>
        /// Appended directly to the base url given to the constructor, so that base must end in a
        /// slash for the request path to come out as base plus "v2.1/auth/login".
        /// </summary>
        private const string urlBase = "v2.1/auth/login";
        
        private const string urlBind = "auth/bind";
        
        /// <summary>
        /// Hands the same base url to a LanmerixWebBind, so login and bind share one server root.
        /// </summary>
        public LanmerixWebBind GetLanmerixWebBind()
        {
            return new LanmerixWebBind(url);
        }
        
        // 维护公告
        public string MaintainNotice { get; set; }

        private string error;
        
        /// <summary>
        /// Server root set once in the constructor; both the login path and the maintenance notice
        /// path are appended to it.
        /// </summary>
        private readonly string url;
        
        public const string localWebInfoName = "localWebInfo";
        
        private System.Action<SDKLoginFailType, string> _loginFault;

        public LoginInfoV2 LoginInfo { get; set; }

        public LanmerixWebLogin(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// Callers must run this through StartCoroutine or yield on it, and the callbacks fire only
        /// after the whole request chain has finished. The outcome is decided from the error and
        /// MaintainNotice fields, not from a return value.
        /// </summary>
        public IEnumerator Login(SDKUserInfo userInfo, System.Action<LoginInfoV2> connectSuccess, System.Action<SDKLoginFailType, string> loginFault)
        {
            _loginFault = loginFault;
            
            //额外参数
            var loginExtraInfo = GetLoginExtraInfo(userInfo);

            //请求登陆
            yield return RequestLoginInfo(userInfo.userId, userInfo.token,userInfo.agent, loginExtraInfo, url + urlBase);

            // Success needs both an empty error and no maintenance notice; the agent from userInfo
            // is written into the stored LoginInfo before it is handed to connectSuccess.
            if (string.IsNullOrEmpty(error) && MaintainNotice == null)
            {
                DebugUtil.Log("获取登录信息成功");
                LoginInfo.platform = userInfo.agent;
                connectSuccess?.Invoke(LoginInfo);
            }
            else
            {
                if (!string.IsNullOrEmpty(error))
                {
                    // error can hold the server's message field, so a server message of exactly
                    // "versionRefuse" is reported as GameVersionNotFit; any other text, including
                    // a transport error, becomes NetworkError.
                    if (error == "versionRefuse")
                    {
                        DebugUtil.Log("版本被拒");
                        loginFault?.Invoke(SDKLoginFailType.GameVersionNotFit, error);
                    }
                    else
                    {
                        DebugUtil.Log("网络异常 loginRequest.error：" + error);
                        loginFault?.Invoke(SDKLoginFailType.NetworkError, error);
                    }
                }
                else
                {
                    if (MaintainNotice != null)
                    {
                        DebugUtil.Log("服务器维护中");
                        // The raw notice text is passed on unchanged; MaintainNoticeUI reads text
                        // of this kind as MaintainNotice JSON.
                        loginFault?.Invoke(SDKLoginFailType.ServerInMaintain, MaintainNotice);
                    }
                    else
                    {
                        DebugUtil.LogError("登陆失败");
                        loginFault?.Invoke(SDKLoginFailType.None, "");
                    }
                }
                
            }
        }

        public LoginExtraInfo GetLoginExtraInfo(SDKUserInfo userInfo)
        {
            // lang is always the text "Chinese" and tdid is empty; the device fields come from the
            // LoginSDKManager singleton's tracking data, and device, udid, model, ram and
            // avatarUrl keep their default values.
            return new LoginExtraInfo
            {
                lang = SystemLanguage.Chinese.ToString(),
                tdid = "",
                identityToken = userInfo.appleIdentityToken,
                googleIdToken = userInfo.googleIdentityToken,
                os = LoginSDKManager.Instance.JTAdTrackingData.os,
                imei = LoginSDKManager.Instance.JTAdTrackingData.imei,
                idfa = LoginSDKManager.Instance.JTAdTrackingData.idfa,
                androidId = LoginSDKManager.Instance.JTAdTrackingData.androidId,
                oaid = LoginSDKManager.Instance.JTAdTrackingData.oaid,
                userAgent = LoginSDKManager.Instance.JTAdTrackingData.userAgent
            };
        }

        /// <summary>
        /// The username and password fields carry the SDK user id and token, and the whole extra
        /// info goes out as one JSON string in the extra field.
        /// </summary>
        private IEnumerator RequestLoginInfo(string username, string password, string agent, LoginExtraInfo loginExtraInfo, string url)
        {
            var loginExtraInfoJson = JsonUtility.ToJson(loginExtraInfo);
            var wWWForm = new WWWForm();
            wWWForm.AddField("username", username);
            wWWForm.AddField("password", password);
            wWWForm.AddField("clientVersion", "1.0");
            wWWForm.AddField("platform", agent);
            wWWForm.AddField("meta", "");
            wWWForm.AddField("extra", loginExtraInfoJson);
            wWWForm.AddField("app", GameVersion.App);
            DebugUtil.Log("WebLogin URL:" + url);

            DebugUtil.Log("111111111111WebLogin username:" + username);
            DebugUtil.Log("333333333333333WebLogin loginExtraInfoJson:" + loginExtraInfoJson);
            DebugUtil.Log("444444444444444WebLogin platform:" + agent);
            PlayerPrefs.SetInt("1.1first", 1);
            using (var unityWeb = UnityWebRequest.Post(url, wWWForm))
            {
                // When SDK.GetSDKInt() reports a value below 26, a CertificateHandlerExtend is
                // attached to this request; otherwise Unity's default certificate checks apply.
                if (SDK.GetSDKInt() < 26)
                {
                    unityWeb.certificateHandler = new CertificateHandlerExtend();
                }
                yield return unityWeb.SendWebRequest();
                // A transport error and any status other than 200 both count as failure, so a 503
                // response with no error text still takes this branch.
                if (!string.IsNullOrEmpty(unityWeb.error) || unityWeb.responseCode != 200)
                {
                    DebugUtil.Log("44444请求web登陆失败error：" + unityWeb.error);
                    DebugUtil.Log("55555请求web登陆失败url：" + url);
                    error = unityWeb.error;
                }
                else
                {
                    var text = unityWeb.downloadHandler.text;
                    var loginInfo = JsonConvert.DeserializeObject<LoginInfoV2>(text);
                    // The status string is compared with the enum name, so the server must send
                    // "MAINTAINING" in exactly that case. On maintenance, LoginInfo is left unset
                    // and the coroutine ends once the notice download finishes.
                    if (loginInfo.Server.status == WebLoginStatus.MAINTAINING.ToString())
                    {
                        yield return DownMaintainNotice(loginInfo.Server.maintainNoticeUrl);
                        yield break;
                    }
                    
                    // An empty error field means success. Otherwise message is preferred and
                    // "loginFailed" is the fallback, so error is never left empty on this path.
                    if (string.IsNullOrEmpty(loginInfo.error))
                    {
                        LoginInfo = loginInfo;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(loginInfo.message))
                        {
                            error = loginInfo.message;
                        }
                        else
                        {
                            error = "loginFailed";
                        }
                    }
                }
            }
        }

        private IEnumerator DownMaintainNotice(string noticeUrl)
        {
            // noticeUrl is treated as a path relative to the same server root as the login
            // request.
            var url = this.url + noticeUrl;
            using (var maintainNotice = UnityWebRequest.Get(url))
            {
                yield return maintainNotice.SendWebRequest();
                if (!string.IsNullOrEmpty(maintainNotice.error) || maintainNotice.responseCode != 200)
                {
                    // A failed notice download sets error, so Login reports a network error
                    // instead of maintenance.
                    error = maintainNotice.error;
                }
                else
                {
                    MaintainNotice = maintainNotice.downloadHandler.text;
                }
            }
        }
    }

    [System.Serializable]
    public class WebServerInfo
    {
        public string serverId;
        public string serverSn;
        public string ip;
        public int port;
        public int apiPort;
        public string name;
        public string description;
        public string status;
        public bool recommended;
        public string maintainNoticeUrl;
    }

    [System.Serializable]
    public class Extra
    {
        public string[] plats;
    }

    [System.Serializable]
    public class GamePlatform
    {
        public string platform;

        public GamePlatform(string platform)
        {
            this.platform = platform;
        }
    }

    public class PlayerLoginData
    {
        public string Account;
        public string Password;
        public string ClientVersion;
        public string ExtraJson;
    }

    /// <summary>
    /// JSON shape read by MaintainNoticeUI; only the CN entry is displayed there.
    /// </summary>
    [System.Serializable]
    public class MaintainNotice
    {
        public MaintainNoticeDetail languages;
    }

    [System.Serializable]
    public class MaintainNoticeDetail
    {
        public MaintainNoticeLanguage EN;
        public MaintainNoticeLanguage CN;
    }

    [System.Serializable]
    public class MaintainNoticeLanguage
    {
        public string title;
        public string content;
    }

    /// <summary>
    /// Serialized with JsonUtility into the extra form field, so its public field names become the
    /// JSON keys.
    /// </summary>
    public class LoginExtraInfo
    {
        public string device;
        public string lang;
        public string udid;
        public string model;
        public int ram;
        public string avatarUrl;
        public string tdid;
        public string identityToken;
        public string googleIdToken;
        public string os;
        public string imei;
        public string androidId;
        public string oaid;
        public string idfa;
        public string userAgent;
    }
}
