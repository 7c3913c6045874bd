/*
 * Keeps one static instance per T. The getter creates a new GameObject carrying a T when none
 * exists. Awake destroys any earlier instance's object and takes its place, and OnDestroy clears
 * the slot only for the current instance.
 */
using UnityEngine;
public abstract class SingleTonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gob = new GameObject(typeof(T).Name);
                _instance = gob.AddComponent<T>();
            }
            return _instance;
        }
    }
    protected virtual void Awake()
    {
        if (_instance != null)
        {
            if (_instance != this)
            {
                DestroyImmediate(_instance.gameObject);
            }
        }
        _instance = this as T;
        gameObject.name = typeof(T).Name;
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

}
