/*
 * Asset table of portrait rows, each with a group id, an icon id and an integer whetherShow value.
 */
using System;
using UnityEngine;

[Serializable]
public class PortraitVO : ScriptableObject
{
    public PortraitData[] portrait;
}

[Serializable]
public class PortraitData{
    public int id;
    public string txt;
    public int portraitGroup;
    public int icon;
    public int whetherShow;
}
