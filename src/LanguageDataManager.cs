/*
 * Supplies Data/LanguageData as AssetPath and looks up an id in data with a linear scan, returning
 * its zhHans entry. An unknown id logs an error and returns an empty string.
 */
using UnityEngine;
public class LanguageDataManager : DataManagerBase<LanguageDataManager, LanguageVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/LanguageData";
        }
    }

    public string GetLanguage(int id)
    {
        for (int i = 0; i < data.language.Length; i++)
        {
            if (data.language[i].iD == id)
            {
                return data.language[i].zhHans;
            }
        }
        Debug.LogError("未找到对应多语言：" + id);
        return "";
    }
}
