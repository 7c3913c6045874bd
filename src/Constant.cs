/// <summary>
/// String constants shared by scene loading, PlayerPrefs storage and server requests; the CMD_
/// values are appended to the base URL given to NetManager.Init, so each must match a server route
/// exactly.
/// </summary>
public class Constant
{
    /// <summary>
    /// 场景名：游戏场景
    /// </summary>
    public const string Scene_GameScene = "GameScene";
    /// <summary>
    /// 场景名：主场景
    /// </summary>
    public const string Scene_Main = "Main";
    /// <summary>
    /// 场景名：加载场景
    /// </summary>
    public const string Scene_Loading = "Loading";
    /// <summary>
    /// 场景名：加载到战斗
    /// </summary>
    public const string Scene_LoadingToBattle = "LoadingToBattle";


    /// <summary>
    /// 本地计时器 首次运行时间戳
    /// </summary>
    public const string Key_LocalTimeManager_TimeCount = "Key_LocalTimeManager_TimeCount";//本地计时器 首次运行时间戳

    /// <summary>
    /// 商城位-限时道具 当前限时时限
    /// </summary>
    public const string Key_ShopItem_XianShi_Time = "Key_ShopItem_XianShi_Time";
    /// <summary>
    /// 商城位-限时道具 当前商品id
    /// </summary>
    public const string Key_ShopItem_XianShi_CurGoodsIndex = "Key_ShopItem_XianShi_CurGoodsId";//商城位置1标签 当前第几个限时道具
    /// <summary>
    /// 商城位-限时道具 当前道具是否已购买
    /// </summary>
    public const string Key_ShopItem_XianShi_CurHadBuy = "Key_ShopItem_XianShi_CurHadBuy";//商城位置1标签 当前道具是否已购买

    /// <summary>
    /// 通行证 开启条件，大于这个关卡才开启
    /// </summary>
    public const string Key_TongXingZheng_Open_Condition = "Key_TongXingZheng_Open_Condition";      //通行证 开启条件，大于这个关卡才开启


    //账号登录
    public const string CMD_ACCOUNT_LOGIN = "account/login";
    //随机赛道名称
    public const string CMD_PLAYER_RANDOM_NAME = "player/random-name";
    //更改赛道名称
    public const string CMD_PLAYER_CHANGE_NAME = "player/change-name";
    //更换皮肤
    public const string CMD_PLAYER_CHANGE_SKIN = "player/change-skin";
    //创建角色
    public const string CMD_PLAYER_CREATE_CHARACTOR = "player/create-charactor";



    //领取体力
    public const string CMD_PLAYER_Vitality_Collect = "player/vitality-collect";
    //购买体力
    public const string CMD_PLAYER_Vitality_Buy = "player/vitality-buy";
    //更新货币
    public const string CMD_PLAYER_Update_Money = "player/update-money";
    //更换服装
    public const string CMD_PLAYER_Change_Suit = "player/change-suit";
    //更换交通工具
    public const string CMD_PLAYER_Change_Vehicle = "player/change-vehicle";
    //开启盲盒
    public const string CMD_PLAYER_Box_Open = "player/box-open";
    //新手引导
    public const string CMD_PLAYER_Guide = "player/guide";


    /// <summary>
    /// 更换皮肤
    /// </summary>
    public const string CMD_RANK_CHANGE_SKIN = "player/change-skin";

    /// <summary>
    ///服务器时间
    /// </summary>
    public const string CMD_Game_Time = "game/time";
    /// <summary>
    /// 挑战
    /// </summary>
    public const string CMD_CHALLENGE_LEVEL = "challenge/challenge-level";

    /// <summary>
    /// 单人模式重置挑战次数
    /// </summary>
    public const string CMD_Single_Challenge_Reset = "single/challenge-reset";
    /// <summary>
    /// 单人模式挑战
    /// </summary>
    public const string CMD_Single_Challenge = "single/challenge";
    /// <summary>
    /// 领取赛段奖励
    /// </summary>
    public const string CMD_Single_Chapter = "single/chapter";


    /// <summary>
    /// 查询商城物品
    /// </summary>
    public const string CMD_Shop_Shop = "shop/shop";
    /// <summary>
    /// 查询每日赛场物品
    /// </summary>
    public const string CMD_Shop_Shop_Thing = "shop/shop-thing";
    /// <summary>
    /// 购买体力
    /// </summary>
    public const string CMD_Shop_Buy = "shop/buy";
    /// <summary>
    /// 购买每日赛场物品
    /// </summary>
    public const string CMD_Shop_Buy_Thing = "shop/buy-thing";
    /// <summary>
    /// 购买衣服
    /// </summary>
    public const string CMD_Shop_Buy_Suit = "shop/buy-suit";
    /// <summary>
    /// 购买交通工具
    /// </summary>
    public const string CMD_Shop_Buy_Vehicle = "shop/buy-vehicle";



    /// <summary>
    /// 充值消耗计算
    /// </summary>
    public const string CMD_Recharge_Purchase = "recharge/purchase";
    /// <summary>
    /// 充值提醒
    /// </summary>
    public const string CMD_Recharge_Remind = "recharge/remind";


    /// <summary>
    /// 领取签到奖励
    /// </summary>
    public const string CMD_Activity_CheckIn = "activity/check-in";
    /// <summary>
    /// 抽卡
    /// </summary>
    public const string CMD_Activity_Lottery_Suit = "activity/lottery-suit";
    /// <summary>
    /// 日常任务
    /// </summary>
    public const string CMD_Activity_Daily_Task = "activity/daily-task";
    /// <summary>
    /// 领取日常任务奖励
    /// </summary>
    public const string CMD_Activity_Daily_Task_Reward = "activity/daily-task-reward";
    /// <summary>
    /// 领取日常任务额外奖励
    /// </summary>
    public const string CMD_Activity_Daily_Task_Collect = "activity/daily-task-collect";
    /// <summary>
    /// 领取赛季通行证
    /// </summary>
    public const string CMD_Activity_Season_Passport = "activity/season-passport";
    /// <summary>
    /// 领取赛季通行证奖励
    /// </summary>
    public const string CMD_Activity_Season_Passport_Reward_Collect = "activity/season-passport-reward-collect";


    /// <summary>
    /// 结算
    /// </summary>
    public const string CMD_CHALLENGE_SETTLE = "challenge/challenge-settle";

    /// <summary>
    /// 成就
    /// </summary>
    public const string CMD_Condition_Condition_Query = "condition/condition-query";

    /// <summary>
    /// 更新成就
    /// </summary>
    public const string CMD_Condition_Condition_Update = "condition/condition-update";

    /// <summary>
    /// 排行榜
    /// </summary>
    public const string CMD_Rank_Rank_List = "rank/rank-list";

    /// <summary>
    /// 语言配置
    /// </summary>
    public const string VOFileName = "MyVORs";

    /// <summary>
    /// 撞到炸弹后等待时间
    /// </summary>
    public const float MeetBombWaitTime = 0.5f;
}
