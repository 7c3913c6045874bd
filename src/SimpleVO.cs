/*
 * Three asset tables with the same shape: each row has an id, a txt column and one string value,
 * holding configure entries, dirty words and random names.
 */
using System;
using UnityEngine;

[Serializable]
public class ConfigureVO : ScriptableObject
{
    public ConfigureData[] configure;
}

[Serializable]
public class ConfigureData
{
    public int id;
    public string txt;
    public string configure;
}

[Serializable]
public class DirtyWordsVO : ScriptableObject
{
    public DirtyWordsData[] dirtyWords;
}

[Serializable]
public class DirtyWordsData{
    public int id;
    public string txt;
    public string keyWord;

}

[Serializable]
public class RandNameVO : ScriptableObject
{
    public RandNameData[] randName;
}

[Serializable]
public class RandNameData{
    public int id;
    public string txt;
    public string randName;
}
