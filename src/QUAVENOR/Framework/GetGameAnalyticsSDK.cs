/*
 * Builds a fresh two-entry list of analytics implementations on each call, so callers may change
 * it freely. The second entry is the same Instance that GetAdTrackingSDK returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    public class GetGameAnalyticsSDK
    {
        public static List<IGameAnalyticsBase> GetSDKs()
        {
            List<IGameAnalyticsBase> sdkList = new List<IGameAnalyticsBase>();
            sdkList.Add(TalkingDataGameAnalyticsSDK.Instance);
            sdkList.Add(PangleRangersAppLogSDK.Instance);
            return sdkList;
        }
    }
}
