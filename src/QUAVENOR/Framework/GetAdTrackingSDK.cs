/*
 * Returns the ad-tracking implementation exposed through a singleton's Instance property.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
    public class GetAdTrackingSDK
    {
        public static ITrackingBase GetSDK()
        {
            return PangleRangersAppLogSDK.Instance;
        }
    }
}
