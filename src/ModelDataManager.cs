/*
 * Finds a model row in the table at Data/ModelData by scanning for its id; a miss logs an error
 * and returns null.
 */
using UnityEngine;
public class ModelDataManager : DataManagerBase<ModelDataManager, ModelVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/ModelData";
        }
    }

    public ModelData GetModelData(int id)
    {
        for (int i = 0; i < data.model.Length; i++)
        {
            if (data.model[i].id == id)
            {
                return data.model[i];
            }
        }
        Debug.LogError("未找到对应模型：" + id);
        return null;
    }
}
