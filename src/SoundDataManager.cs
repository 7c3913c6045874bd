/*
 * Finds a sound row in the table at Data/SoundData by scanning for its id; a miss logs an error
 * and returns null.
 */
using UnityEngine;
public class SoundDataManager : DataManagerBase<SoundDataManager, SoundVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/SoundData";
        }
    }

    public SoundData GetSound(int id)
    {
        for (int i = 0; i < data.sound.Length; i++)
        {
            if (data.sound[i].id == id)
            {
                return data.sound[i];
            }
        }
        Debug.LogError("未找到对应音效：" + id);
        return null;
    }
}
