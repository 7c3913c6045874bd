/*
 * Finds an item row in the table at Data/ItemData by scanning for its id; a miss logs an error and
 * returns null.
 */
using UnityEngine;
public class ItemDataManager : DataManagerBase<ItemDataManager, ItemVO>
{
    protected override string AssetPath
    {
        get
        {
            return "Data/ItemData";
        }
    }

    public ItemData GetItemData(int id)
    {
        for (int i = 0; i < data.item.Length; i++)
        {
            if (data.item[i].id == id)
            {
                return data.item[i];
            }
        }
        Debug.LogError("未找到对应道具：" + id);
        return null;
    }
}
