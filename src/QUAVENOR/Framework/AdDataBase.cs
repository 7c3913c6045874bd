/*
 * Two plain data holders for ad events. EventAdData carries the ad type, the position, the result
 * and the ad-source details, while EventAdPlatData carries only the source details.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QUAVENOR.Framework
{
    public class EventAdData
    {
        public EventAdType adType;
        public string adPositionType;
        /// <summary>
        /// Starts with a non-empty placeholder, so an unset position is never null.
        /// </summary>
        public string adPosition = "未设置";
        public string DestoonAdPlace;
        public string AdsourceId;
        public string NetworkPlacementId;
        public string NetworkFirm;
        public float AdSourcePrice;
        public AdResult result;


    }

    public class EventAdPlatData
    {
        public string DestoonAdPlace;
        public string AdsourceId;
        public string NetworkPlacementId;
        public string NetworkFirm;
        public float AdSourcePrice;
    }
}
