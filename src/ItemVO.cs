/*
 * Asset table of item rows, each with an id, text and icon id.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemVO : ScriptableObject
{
    public ItemData[] item;
}

[Serializable]
public class ItemData
{
    public int id;
    public string txt;
    public int icon;
}
