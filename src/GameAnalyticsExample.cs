using QUAVENOR.Framework;using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameAnalyticsExample
{
    /* GameAnalytics/SDK参数说明：
     * 1、account 玩家账号；
     * 2、serverId 游戏服务器ID；
     * 3、rolename 角色名称；
     * 4、level 玩家等级；
     * 5、accountType 玩家登陆方式，登录类型可看枚举 LoginType；
     */

    #region 数据统计接口说明
    /*  调用时机说明： 
     *  记录玩家的账号信息使用；
     *  一般在设置账户登录时调用；
     *  可以放在创建角色或者加载完角色数据。
     */
    private void Awake()
    {
        // Call this before any other GameAnalyticsManager method in this class.
        GameAnalyticsManager.Init();
    }

    /// <summary>
    /// 数据统计-设置玩家创建账号与初始角色信息 
    /// 账号创建成功后进行调用
    /// </summary>
    /// <param name="account">角色账户</param>
    /// <param name="serverId">游戏服务器ID</param>
    /// <param name="rolename">角色名称</param>
    /// <param name="accountType">登录类型</param>
    private void Registerr(string account, string serverId, string rolename = "", LoginType accountType = LoginType.Guest)
    {
        // Call once, right after the account is created; rolename defaults to empty and the login
        // type to Guest.
        GameAnalyticsManager.Register(account, serverId, rolename, accountType);
    }
    /// <summary>
    /// 数据统计-设置玩家账户登陆状态
    /// 账号登录时及断线重连成功后进行调用
    /// </summary>
    /// <param name="account">账户账号</param>
    /// <param name="serverId">游戏服务器ID</param>
    /// <param name="accountType">登录类型</param>
    /// <param name="rolename">角色名称</param>
    /// <param name="level">角色等级</param>
    public void Login(string account, string serverId, LoginType accountType, string rolename, int level = -1)
    {
        // Call on every login and again after a successful reconnect; level defaults to -1.
        GameAnalyticsManager.Login(account, serverId, accountType, rolename, level);
    }


    /// <summary>
    /// 数据统计  -  玩家升级通知
    /// 角色升级时进行调用
    /// </summary>
    /// <param name="level">角色等级</param>
    public static void SetLevel(int level)
    {
        // Call each time the character levels up, passing the new level.
        GameAnalyticsManager.SetLevel(level);
    }


    /// <summary>
    /// 数据统计  -  玩家进入游戏
    /// 进入游戏后调用
    /// </summary>
    public static void EnterGame()
    {
        GameAnalyticsManager.EnterGame();
    }

    /// <summary>
    /// 充值与购买  -  充值成功
    /// 仅充值成功后调用
    /// </summary>
    public static void PaySuccess()
    {
        // Sample values only; replace every argument with the real purchase data, and call it only
        // after a recharge has succeeded.
        GameAnalyticsManager.PaySuccess("", 1, 1000, "大堆金币", 10000, 1);
    }

    /// <summary>
    /// 任务/事件统计  -  任务统计
    /// 任务开始/完成/失败 时调用
    /// </summary>
    /// <param name="questId">任务编号</param>
    /// <param name="questStatu">任务状态/开始；完成；失败</param>
    /// <param name="questType">任务类型/主线/支线</param>  
    public static void SetMission(string questId, MissionStatus questStatu, string questType)
    {
        // The fourth argument is always passed as an empty string here.
        GameAnalyticsManager.SetMission(questId, questStatu, questType, "");
    }


    /// <summary>
    /// 事件统计  -  事件统计
    /// </summary>
    /// <param name="eventName">事件名称</param>
    /// <param name="dict">事件参数</param>
    public static void SetEvent(string eventName, Dictionary<string, object> dict)
    {
        // The dictionary holds extra event parameters that are sent along with the event name.
        GameAnalyticsManager.SetEvent(eventName, dict);
    }
    #endregion
}
