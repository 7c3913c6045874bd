/*
 * Serves the continent table loaded from Data/ContinentData: the whole row array as stored, or one
 * row found by scanning for its id.
 */
using UnityEngine;
public class ContinentDataManager : DataManagerBase<ContinentDataManager, ContinentVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/ContinentData";
        }
    }

    /// <summary>
    /// Every continent row, in table order.
    /// </summary>
    public ContinentData[] GetContinentDatas()
    {
        return data.continent;
    }

    public ContinentData GetContinentDataByID(int id)
    {
        for (int i = 0; i < data.continent.Length; i++)
        {
            if (data.continent[i].id == id)
            {
                return data.continent[i];
            }
        }
        // A miss, including an empty table, logs an error and yields null, so callers must check.
        Debug.LogError("未找到对应大洲：" + id);
        return null;
    }
}
