/*
 * ScriptableObject asset that holds a stage's cards; each one is stored as a position, an id and
 * the ids of its parent cards.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "StageInfoData", menuName = "CreatScriptableObject/StageInfoData")]
public class StageInfoData : ScriptableObject
{
    public List<CardData> cardData = new List<CardData>();
}

[System.Serializable]
public struct CardData
{
    public Vector2 pos;
    public int id;
    /// <summary>
    /// Each entry matches the id of another CardData in the same list.
    /// </summary>
    public int[] parents;
    public CardData(Vector2 pos,int id ,int[] parents)
    {
        this.pos = pos;
        this.id = id;
        this.parents = parents;
    }
}
