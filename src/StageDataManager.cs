/*
 * Finds a stage row in the table at Data/StageData by scanning for its id; a miss logs an error
 * and returns null.
 */
using UnityEngine;
public class StageDataManager : DataManagerBase<StageDataManager, StageVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/StageData";
        }
    }

    public StageData GetStageDataByID(int id)
    {
        for (int i = 0; i < data.stage.Length; i++)
        {
            if (data.stage[i].id == id)
            {
                return data.stage[i];
            }
        }
        Debug.LogError("未找到对应关卡：" + id);
        return null;
    }
}
