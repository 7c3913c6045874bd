/*
 * Asset table of continent rows; name is read as a language id and icon as a model id.
 */
using System;
using UnityEngine;

[Serializable]
public class ContinentVO : ScriptableObject
{
    public ContinentData[] continent;
}

[Serializable]
public class ContinentData
{
    public int id;
    public string txt;
    public int name;
    public int icon;
    public int showIcon;
}
