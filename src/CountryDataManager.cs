/*
 * Reads country rows from the table at Data/PortraitData: one row by id via a linear scan that
 * logs and returns null on a miss, or all rows whose portraitGroup equals a given continent id.
 */
using System.Collections.Generic;
using UnityEngine;
public class CountryDataManager : DataManagerBase<CountryDataManager, PortraitVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/PortraitData";
        }
    }

    public PortraitData GetCountryData(int id)
    {
        for (int i = 0; i < data.portrait.Length; i++)
        {
            if (data.portrait[i].id == id)
            {
                return data.portrait[i];
            }
        }
        Debug.LogError("未找到对应国家：" + id);
        return null;
    }

    /// <summary>
    /// The countries of one continent (portraitGroup), in table order.
    /// </summary>
    public List<PortraitData> GetCountryDatasByContient(int continent)
    {
        // A new list on each call, empty when nothing matches, so adding or removing entries
        // leaves the table untouched.
        List<PortraitData> list = new List<PortraitData>();
        for (int i = 0; i < data.portrait.Length; i++)
        {
            if (data.portrait[i].portraitGroup == continent)
            {
                list.Add(data.portrait[i]);
            }
        }
        return list;
    }
}
