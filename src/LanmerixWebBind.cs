/*
 * Binds the current account to a web login over HTTP and reports the outcome through callbacks.
 * Bind builds device and token info with GetLoginExtraInfo, then runs the RequestLoginInfo
 * coroutine. That coroutine posts the form and records its result in the shared error and
 * MaintainNotice fields, fetching the notice through DownMaintainNotice when the server reports
 * maintenance. Bind reads those fields only after the request has finished, so it must be driven
 * as a coroutine to completion.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using QUAVENOR.Framework;
using UnityEngine;
using UnityEngine.Networking;


//账户绑定
public class LanmerixWebBind
{
    /// <summary>
    /// Appended directly to the base url from the constructor; base "X/" gives "X/auth/bind", so
    /// the base needs its trailing slash.
    /// </summary>
    private const string urlBind = "auth/bind";
    /// <summary>
    /// Set by RequestLoginInfo or DownMaintainNotice when a request fails; Bind treats any
    /// non-empty value as failure.
    /// </summary>
    private string error;
    private string url;

    /// <summary>
    /// Holds the downloaded notice text when the server reports maintenance; a non-null value makes
    /// Bind report ServerInMaintain.
    /// </summary>
    public string MaintainNotice { get; set; }

    public const string localWebInfoName = "localWebInfo";

    /// <summary>
    /// 登录中任何错误/异常情况的回调
    /// </summary>
    private Action<SDKLoginFailType, string> _loginFault;

    public LanmerixWebBind(string url)
    {
        this.url = url;
    }

    /// <summary>
    /// 绑定账号
    /// </summary>
    /// <param name="userInfo">登录透传参数</param>
    /// <param name="connectSuccess">成功回调</param>
    /// <param name="loginFault">错误回调</param>
    /// <returns></returns>
    public IEnumerator Bind(SDKUserInfo userInfo, Action connectSuccess, Action<SDKLoginFailType, string> loginFault)
    {
        // Stored in the field so RequestLoginInfo can report a refused bind itself and then clear
        // it.
        _loginFault = loginFault;
        var loginExtraInfo = GetLoginExtraInfo(userInfo);

        // The user's id and token are sent as the username and password fields.
        yield return RequestLoginInfo(userInfo.userId, userInfo.token, userInfo.agent, loginExtraInfo, url + urlBind);

        // Both fields come from the request just run; either one being set sends control to the
        // failure branch.
        if (string.IsNullOrEmpty(error) && MaintainNotice == null)           //成功
        {
            DebugUtil.Log("绑定成功");

            connectSuccess?.Invoke();
        }
        else                   //失败
        {
            // Every failure, including a refused bind, resets the cached login type to Guest
            // before the code decides whether to report.
            LoginSDKManager.Instance.LoginTypeCache = LoginType.Guest;
            // A bind the server refused was already reported as BindRepeat.
            if (_loginFault == null)
            {
                yield break;
            }

            if (!string.IsNullOrEmpty(error))             //错误返回
            {
                // Only the exact text versionRefuse is reported as a version rejection; any other
                // error text is reported as a network error carrying that text.
                if (error == "versionRefuse")   //版本被拒
                {
                    DebugUtil.Log("版本被拒");
                    loginFault?.Invoke(SDKLoginFailType.GameVersionNotFit, error);
                }
                else    //网络异常
                {
                    DebugUtil.Log("网络异常 loginRequest.error：" + error);
                    loginFault?.Invoke(SDKLoginFailType.NetworkError, error);
                }
            }
            else if(MaintainNotice != null)            //获取公告，服务器维护中
            {
                DebugUtil.Log("服务器维护中");
                loginFault?.Invoke(SDKLoginFailType.ServerInMaintain, MaintainNotice);
            }
            else              //账号密码错误
            {
                DebugUtil.LogError("绑定失败");
                loginFault?.Invoke(SDKLoginFailType.None, "");
            }
        }
    }

    /// <summary>
    /// 获取web登录的额外信息
    /// </summary>
    /// <returns></returns>
    public LorleRel.LoginExtraInfo GetLoginExtraInfo(SDKUserInfo userInfo) 
    {
        // Device and advertising identifiers are copied from the tracking data LoginSDKManager
        // holds at the moment of the call.
        var trackingAdData = LoginSDKManager.Instance.JTAdTrackingData;
        var extraInfo = new LorleRel.LoginExtraInfo();
        // The language is sent as Chinese whatever the device language is.
        extraInfo.lang = SystemLanguage.Chinese.ToString();
        extraInfo.tdid = ""; //暂时空字符串
        extraInfo.identityToken = userInfo.appleIdentityToken;
        extraInfo.googleIdToken = userInfo.googleIdentityToken;
        extraInfo.os = trackingAdData.os;
        extraInfo.imei = trackingAdData.imei;
        extraInfo.idfa = trackingAdData.idfa;
        extraInfo.androidId = trackingAdData.androidId;
        extraInfo.oaid = trackingAdData.oaid;
        extraInfo.userAgent = trackingAdData.userAgent;
        return extraInfo;
    }

    /// <summary>
    /// 请求web登录信息
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="loginExtraInfo"></param>
    /// <param name="url"></param>
    /// <returns></returns>
    private IEnumerator RequestLoginInfo(string username, string password, string agent, LorleRel.LoginExtraInfo loginExtraInfo, string url)
    {
        // The extra info is serialized with Unity's JsonUtility and sent as one form field.
        string extraInfoJson = JsonUtility.ToJson(loginExtraInfo);
        // The id and token fields are read from data.profile.id and data.token.value of the
        // locally loaded login info, not from the arguments, so that saved info and its nested
        // objects must exist before binding.
        LoginInfoV2 localInfo = LoginInfoV2.LoadLocalLoginInfo();
        WWWForm form = new WWWForm();
        form.AddField("id", localInfo.data.profile.id);
        form.AddField("token", localInfo.data.token.value);
        form.AddField("username", username);
        form.AddField("password", password);
        form.AddField("clientVersion", "1.0");
        form.AddField("platform", agent);
        //可以使用这个参数，做一些全局配置，以便动态的扩展一些功能，而不是都在extra里塞变化地很快的逻辑
        form.AddField("meta", "");
            //一些和登录相关的额外信息
        form.AddField("extra", extraInfoJson);
        form.AddField("app", GameVersion.App); 
        DebugUtil.Log("WebLogin URL:" + url);
        DebugUtil.Log("111111111111WebLogin username:" + username);
        DebugUtil.Log("222222222222222WebLogin password:******");
        DebugUtil.Log("333333333333333WebLogin loginExtraInfoJson:" + extraInfoJson);
        // The 1.1first preference is set to 1 before the request is sent, whatever its outcome.
        PlayerPrefs.SetInt("1.1first", 1);

        using (var unityWeb = UnityWebRequest.Post(url, form))
        {
            if (SDK.GetSDKInt() < 26)
            {
                unityWeb.certificateHandler = new CertificateHandlerExtend();
            }

            yield return unityWeb.SendWebRequest();

            //请求失败
            if (!string.IsNullOrEmpty(unityWeb.error) || unityWeb.responseCode != 200)
            {
                DebugUtil.Log("44444请求web登陆失败error：" + unityWeb.error);
                DebugUtil.Log("55555请求web登陆失败url：" + url);
                error = unityWeb.error;
            }
            else
            {
                //将json转化为具体的WebLoginResult对象
                LoginInfoV2 webLoginResult = JsonConvert.DeserializeObject<LoginInfoV2>(unityWeb.downloadHandler.text);
                // Maintenance is checked before the body's error, so a maintaining server is
                // reported as maintenance even if the body also carries an error.
                if (webLoginResult.Server.status == LorleRel.WebLoginStatus.MAINTAINING.ToString()) //维护状态
                {
                    // Waits for the notice download, so MaintainNotice or error is set before Bind
                    // resumes.
                    yield return DownMaintainNotice(webLoginResult.Server.maintainNoticeUrl);
                }
                else if (string.IsNullOrEmpty(webLoginResult.error)) //没有错误一切正常,下载数据
                {
                    DebugUtil.Log("绑定成功");
                    // The saved result is tagged with platform wechat before it is written
                    // locally.
                    webLoginResult.platform = "wechat";
                    webLoginResult.Save();
                }
                else
                {
                    // The server message is used only when the response has no profile id. For
                    // example, an empty id with message "x" gives error "x", while a filled id
                    // gives "loginFailed".
                    if(string.IsNullOrEmpty(webLoginResult.data.profile.id) && !string.IsNullOrEmpty(webLoginResult.message))
                    {
                        error = webLoginResult.message;
                    }
                    else
                    {
                        error = "loginFailed";
                    }

                    _loginFault?.Invoke(SDKLoginFailType.BindRepeat, error);
                    // Reported here once; Bind does not report it again as a network error.
                    _loginFault = null;
                }
            }
        }
    }
    
    /// <summary>
    /// 下载公告信息
    /// </summary>
    /// <param name="noticeUrl">公告地址，相对于登录地址的。如："/gateway/maintain?id=game.storyTale"</param>
    /// <returns></returns>
    private IEnumerator DownMaintainNotice(string noticeUrl)
    {
        // The notice path is concatenated to the base url with no separator handling.
        string downUrl = url + noticeUrl;
        using (var maintainNotice = UnityWebRequest.Get(downUrl))
        {
            yield return maintainNotice.SendWebRequest();
            //下载失败
            if (!string.IsNullOrEmpty(maintainNotice.error) || maintainNotice.responseCode != 200)
            {
                // A failed notice download records an error, so Bind reports a network or version
                // failure instead of maintenance.
                error = maintainNotice.error;
            }
            else
            {
                MaintainNotice = maintainNotice.downloadHandler.text;
            }
        }
    }
}
