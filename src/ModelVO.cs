/*
 * Asset table mapping an id to a model string, which other code passes to Resources.Load as a
 * path.
 */
using System;
using UnityEngine;

[Serializable]
public class ModelVO : ScriptableObject
{
    public ModelData[] model;
}

[Serializable]
public class ModelData{
    public int id;
    public string txt;
    public string model;
}
