/*
 * Shows the LoginSDKManager calls a game makes: start login with a login type and separate success
 * and failure callbacks, read which login type the channel SDK used, log out, and check whether
 * the player is logged out.
 */
using QUAVENOR.Framework;using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginExample : MonoBehaviour
{
    #region 游戏登录与账户绑定

    //登录SDK与发行渠道无关，使用此方法进行登录

    /// <summary>
    /// 登录SDK-开始游戏
    /// </summary>
    private void LoginSdk()
    {
        // The first lambda receives the user info on success; the second receives the failure type
        // and the error text.
        LoginSDKManager.Instance.GameStart(LoginType.WeChat, (userInfo) =>
        {
            DebugUtil.LogErrorReal(userInfo.userId); // 登录成功进行游戏逻辑
        }, (failType, error) =>
        {
            DebugUtil.LogErrorReal($"登陆失败：{failType}"); // 登录失败进行游戏处理
        });
    }

    /// <summary>
    /// 使用渠道登录sdk返回
    /// </summary>
    public LoginType GetSDKLoginType()
    {
        return LoginSDKManager.Instance.GetSDKLoginType();
    }




    

    /// <summary>
    /// 退出登录SDK
    /// </summary>
    public void LogoutSDK()
    {
        LoginSDKManager.Instance.LogoutSDK((result) =>
        {
        });
    }

    /// <summary>
    /// 判断是否为登出
    /// </summary>
    /// <returns></returns>
    private bool IsLogout()
    {
        return LoginSDKManager.Instance.IsLogout;
    } 


    #endregion
}
