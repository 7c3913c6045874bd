using QUAVENOR.Framework;using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdTrackingExample
{
    /* 参数说明：account 即玩家账号。
     * 广告归因上报游戏的注册与登录数据，方便投放。
     */

    /// <summary>
    /// 广告归因-初始化
    /// </summary>
    private void Start()
    {
        // Returns early if the static constructor already finished initialization, so calling it
        // again is harmless.
        AdTrackingSDKManager.Init();
    }


    /// <summary>
    /// 广告归因-设置账户注册，使用广告归因进行注册
    /// </summary>
    /// <param name="account"></param>
    private void Register(string account)
    {
        // Silently ignored until tracking has initialized.
        AdTrackingSDKManager.AdTrackingRegister(account);
    }

    /// <summary>
    /// 广告归因-设置账户登陆，使用广告归因进行登陆
    /// </summary>
    /// <param name="account"></param>
    public void Login(string account)
    {
        AdTrackingSDKManager.AdTrackingLogin(account);
    }


    /// <summary>
    /// 广告归因-页面时长
    /// </summary>
    /// <param name="pageID"></param>
    /// <param name="duration"></param>
    public static void SetTrackViewDuration(string pageID, long duration)
    {
        // Dropped without error while tracking is not initialized.
        AdTrackingSDKManager.SetTrackViewDuration(pageID, duration);
    }
}
