/*
 * Per-type lazy singleton: Instance finds a T in the scene or creates a GameObject for one, and
 * Awake registers the first instance and calls Init.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    // AddComponent runs Awake at once, which sets instance and calls Init.
                    new GameObject("Singleto of " + typeof(T)).AddComponent<T>();
                }
                else
                {
                    // The found object's later Awake sees instance already set and skips Init.
                    instance.Init();
                }
            }

            return instance;
        }
    }

    protected void Awake()
    {
        if (instance == null)
        {
            instance = this as T;

            Init();
        }
    }

    public virtual void Init()
    {
        
    }

    public void DestroySelf() {
        if (instance != null) {
            DestroyImmediate (instance.gameObject);
            instance = default(T);
        }
    }
}
