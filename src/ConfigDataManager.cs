/*
 * Looks up rows of the config table loaded from Data/ConfigureData by scanning for a matching id,
 * logging an error and returning null on a miss.
 */
using UnityEngine;
public class ConfigDataManager : DataManagerBase<ConfigDataManager, ConfigureVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/ConfigureData";
        }
    }

    public ConfigureData GetConfigData(int id)
    {
        for (int i = 0; i < data.configure.Length; i++)
        {
            if (data.configure[i].id == id)
            {
                return data.configure[i];
            }
        }
        Debug.LogError("未找到对应配置：" + id);
        return null;
    }
}
