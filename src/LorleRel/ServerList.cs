/*
 * Serializable data classes that JsonUtility fills from the server-list JSON. JsonUtility matches
 * JSON keys to public field names exactly, so each underscore-prefixed name is the key the server
 * must send. A renamed field silently keeps its default value.
 */
using System;
using System.Collections.Generic;

namespace LorleRel
{
    /// <summary>
    /// Root object of the download; ConnectToLoginServer uses _lanmerixApiBase from it to build the
    /// web login.
    /// </summary>
    [Serializable]
    public class ServerList
    {
        public string _serverVersion;
        public string _updateUrl;
        public string _serverState;
        public string _serverNotStart;
        public string _serverClose;

        public string _bundleUrlBase;
        public string _bundleUrlCdn;
        public string _bundleName;
        public string _bundleVersion;
        public string _lanmerixApiBase;
        public string _lanmerixShareUrl;
        public string _lanmerixAppId;
        /// <summary>
        /// JsonUtility fills arrays and List&lt;T&gt; of serializable types, so these parse
        /// straight from JSON arrays.
        /// </summary>
        public string[] _tcpEndpoints;
        public List<LanmerixShareInfo> _lanmerixShare;
        public List<AdInfoVO> _adCodeIds = new List<AdInfoVO>();
    }
    [Serializable]
    public class LanmerixShareInfo
    {
        public string _event;
        public string _id;
        public string _title;
        public string _desc;
        public string _imgUrl;
    
    }
    /// <summary>
    /// Uses the same underscore naming so JsonUtility can parse it.
    /// </summary>
    [Serializable]
    public class ServerInfo
    {
        public string _serverId;

        public string _serverSn;

        public string _ipAddress;

        public int _port;

        public string _name;

        public string _description;

        public string _state;

        public string _serverFlag;

        public int _status;

        public string _recommend;
        public string _maintainNoticeUrl;
    }
    /// <summary>
    /// Element type of ServerList._adCodeIds, holding one string per feature that its summary
    /// names.
    /// </summary>
    [Serializable]
    public class AdInfoVO
    {
        /// <summary>
        /// android
        /// </summary>
        public string _platform;
        /// <summary>
        /// 福利大厅离线金币奖励
        /// </summary>
        public string _OfflineReward;
        /// <summary>
        /// 游客登录
        /// </summary>
        public string _Tourist;
        /// <summary>
        /// 福利大厅添加精力
        /// </summary>
        public string _AddEnergy;
        /// <summary>
        /// 福利大厅的钓鱼可以双倍获得奖励
        /// </summary>
        public string _RewardFish;
        /// <summary>
        /// 兑换钻石
        /// </summary>
        public string _AddZuan;
        /// <summary>
        /// 钓鱼处添加渔币
        /// </summary>
        public string _AddFishGold;
        /// <summary>
        /// 福利大厅添加活力值
        /// </summary>
        public string _AddVitality;
        /// <summary>
        /// 钻石自动收集
        /// </summary>
        public string _AutoCollect;
        /// <summary>
        /// 转盘的双倍广告
        /// </summary>
        public string _DoubleReward;
        /// <summary>
        /// 福利大厅领取星星宝箱
        /// </summary>
        public string _DayStar;
        /// <summary>
        /// 每日普通扭蛋次数
        /// </summary>
        public string _NormalCapsuleToys;
        /// <summary>
        /// 每日活动扭蛋次数
        /// </summary>
        public string _ActivityDoubleReward;
        /// <summary>
        /// 发放每日任务双倍奖励
        /// </summary>
        public string _DailyMissionDoubleReward;
        /// <summary>
        /// 发放转盘次数
        /// </summary>
        public string _PropsDial;
        /// <summary>
        /// Like the other fields, it is set only when the JSON carries a key spelled exactly like
        /// this name.
        /// </summary>
        public string _CharmDoubleReward;
    }


}
