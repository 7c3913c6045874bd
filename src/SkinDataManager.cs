/*
 * Serves the skin table at Data/SkinData: one row by linear id scan, or all rows sorted by their
 * sort column and cached.
 */
using System;
using UnityEngine;
public class SkinDataManager : DataManagerBase<SkinDataManager, SkinVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/SkinData";
        }
    }

    private SkinData[] sorted;

    /// <summary>
    /// Every skin row, ordered by its sort column (rows with the same sort keep table order).
    /// </summary>
    public SkinData[] GetSkinDatas()
    {
        // The cache is rebuilt when absent or when the row count differs from the table.
        if (sorted == null || sorted.Length != data.skin.Length)
        {
            sorted = new SkinData[data.skin.Length];
            int[] keys = new int[data.skin.Length];
            for (int i = 0; i < data.skin.Length; i++)
            {
                sorted[i] = data.skin[i];
                // Composite key keeps ties in table order: with 3 rows, sort 2 at index 0 gives 6
                // and sort 2 at index 1 gives 7.
                keys[i] = data.skin[i].sort * data.skin.Length + i;
            }
            Array.Sort(keys, sorted);
        }
        return sorted;
    }

    public SkinData GetSkinData(int id)
    {
        for (int i = 0; i < data.skin.Length; i++)
        {
            if (data.skin[i].id == id)
            {
                return data.skin[i];
            }
        }
        Debug.LogError("未找到对应皮肤：" + id);
        return null;
    }
}
