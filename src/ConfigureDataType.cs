using System;

[Serializable]//营地升级建筑升级条件
public class BuildingUpdataCondition
{
    public int buildingId;//建筑id
    public int num;//数量
}

[Serializable]
public class DamageAdditional
{
    public int id;//id
    public float rate;//倍率加成
}

[Serializable]//攻击目标属性
public class Damage
{
    public int targetAttribute;//攻击目标属性
    public int damageType;//攻击类型
    /// <summary>
    /// The meaning of damageNum depends on damageType: an attack value, a share of max health, or a
    /// share of enemy health.
    /// </summary>
    public float damageNum;//1.攻击力数值2.生命上限指定比例 代表几百分比   3.攻击敌方某血量百分比类型用
}

[Serializable]//绝对次数随机多次事件
public class Absolute
{
    public int sn;//事件
    public int min;//次数下限
    /// <summary>
    /// Event runs a number of times between min and max.
    /// </summary>
    public int max;//次数上限
}

[Serializable]//随机多次事件
public class RandomDrop
{
    public int sn;//事件
    public int min;//次数下限
    public int max;//次数上限
    /// <summary>
    /// value is this entry's weight among the random choices.
    /// </summary>
    public int value;//随机数区间比重
}

[Serializable]//等级掉落
public class LevelDrop
{
    public int level;//地图等级
    public int dropSn;//掉落事件
}

[Serializable]//经济系统
public class Money
{
    public int currencyType;//货币类型
    public int num;//总数量
}

[Serializable]//等级经济
public class LevelMoney
{
    public int level;//地图等级
    public int currencyType;//货币类型
    public int num;//总数量
}

[Serializable]//经济系统-产矿量
public class OutputMoney
{
    public int currencyType;//货币类型
    public float num;//产矿量
}

[Serializable]//单功能事件-出战次数
public class BattleTime
{
    public int timeType;//时间类型
    public float timeNum;//时间数值
}

[Serializable]//事件-建筑类事件
public class BuildEvent
{
    public int id;//事件id
    /// <summary>
    /// For output buildings this holds building ids joined by "&amp;"; for other types an event id.
    /// </summary>
    public string stringValue1;//参数1:	产矿类-建筑sn1&sn2&sn3&sn4	其他内容类型-事件sn
    public float floatValue1;//随机类-随机下限
    public float floatValue2;//随机类-随机上限
    /// <summary>
    /// Multiplier type used by output events.
    /// </summary>
    public int intValue1;//产矿类-几倍类型
}

[Serializable]//事件-地标 页面位置
public class Position
{
    public int x;
    public int y;
}

[Serializable]//采集+事件类型产出
public class GatherAword
{
    public float rate;//怎率
    public int currencyType;//货币类型
    public float num;//奖励数量
}

[Serializable]//事件-数字权重
public class NumWeight
{
    public int num;//数量/随机结果
    /// <summary>
    /// num is picked with probability proportional to value.
    /// </summary>
    public int value;//随机权重
}

[Serializable]//炼金术
public class Alchemys
{
    public int sn1;//原料sn
    public int sn2;//兑换物sn
    public int sn3;//事件sn
}
