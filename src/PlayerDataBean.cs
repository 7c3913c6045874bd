/*
 * Serializable data shapes: three ScriptableObject containers each hold one array of plain row
 * classes. Small records for roles, unlock counts, UI and target data sit alongside them, together
 * with an empty PropertyAttribute subclass.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class StageVO : ScriptableObject
{
    /// <summary>
    /// Unity serialises this public array, so an asset of this type stores the rows; StageData
    /// needs [Serializable] to be stored as its elements.
    /// </summary>
    public StageData[] stage;
}

/// <summary>
/// 阶段数据
/// </summary>
[Serializable]
public class StageData
{
    public int id;
    public String txt;
    public String stage1Model;
    public Int32[] stage1Item;
    public String stage2Model;
    public Int32[] stage2Item;
    public int day;
    public int reward;
}

/// <summary>
/// 皮肤配置
/// </summary>
[Serializable]
public class SkinVO : ScriptableObject
{
    /// <summary>
    /// Same pattern as StageVO: the asset keeps its rows in this one public array.
    /// </summary>
    public SkinData[] skin;
}

[Serializable]
public class SkinData
{
    public int id;
    public string txt;
    public int catModel;
    public int catIcon;
    public int sort;
    public int whetherShow;
    public int questType;
    public int questConditions;
    public string getDesc;
}

[Serializable]
public class SoundVO : ScriptableObject
{
    public SoundData[] sound;
}

[Serializable]
public class SoundData
{
    public int id;
    public String txt;
    public String sound;
}

[Serializable]
public class Role
{
    public int id;
    public int level; //层级
}

/// <summary>
/// 场景解锁
/// </summary>
[Serializable]
public class SceneUnlockNum
{
    public int itemId;
    public int num;
}

[Serializable]
public class UiInfo
{
    public int string1;
    public int string2;
}

[Serializable]
public class UiAttri
{
    public int id;
    public int modle;
    public int icon;
}

[Serializable]
public class TargetInfo
{
    public int typeIndex; //类型Index
    public string typeName; //类型名字
}

[Serializable]
public class TargetDamageInfo
{
    public int typeIndex; //类型Index
    public string typeName; //类型名字
    public float rate; //比例
}

[Serializable]
public class ViaCondition
{
    public int viaType;
    public int icon;
    public int targetType;
    public int targetId;
    public int num;
    public int desc;
}

/// <summary>
/// Deriving from PropertyAttribute lets it be placed on serialized fields; it holds no data of its
/// own.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
