/*
 * Initialises the analytics and ad-tracking managers when this component's Awake runs.
 */
using QUAVENOR.Framework;using UnityEngine;
/// <summary>
/// JALTATRAController
/// </summary>
public class JALTATRAController : MonoBehaviour
{
    private void Awake()
    {
        GameAnalyticsManager.Init();
        AdTrackingSDKManager.Init();
    }
}
