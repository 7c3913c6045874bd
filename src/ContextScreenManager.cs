/*
 * Holds a context screen view prefab reference; the tracking-status request takes an int callback,
 * and the private Init only logs a non-iOS platform message.
 */
using Unity.Advertisement.IosSupport.Components;
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.UI;

public class ContextScreenManager 
{
    public ContextScreenView contextScreenPrefab;
    public void RequestATTrackingStatu(System.Action<int> callBack)
    {
    }

    void Init(System.Action<int> callBack)
    {
        Debug.Log("Unity iOS Support: App Tracking Transparency status not checked, because the platform is not iOS.");
    }
}
