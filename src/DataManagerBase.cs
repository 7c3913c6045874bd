using UnityEngine;

/// <summary>
/// One data table per manager. The table asset is loaded from Resources at AssetPath the first
/// time Instance is read, and again if the engine has dropped it.
/// </summary>
public abstract class DataManagerBase<TManager, TVO>
    where TManager : DataManagerBase<TManager, TVO>, new()
    where TVO : ScriptableObject
{
    private static TManager instance;
    public static TManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TManager();
            }
            if (instance.data == null)
            {
                instance.data = Resources.Load<TVO>(instance.AssetPath);
                if (instance.data == null)
                {
                    Debug.LogError("未找到数据表：" + instance.AssetPath);
                }
            }
            return instance;
        }
    }

    protected TVO data;

    protected abstract string AssetPath { get; }
}
