/*
 * Do-nothing ITrackingBase implementation: every method, from Init to the pay, ad and duration
 * trackers, has an empty body. It can be given to callers that need a tracker, and it discards
 * every event and returns immediately.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
    public class TrackingSDKNone : ITrackingBase
    {



        public void AdTrackingLogin(string account)
        {
        }

        public void AdTrackingRegister(string account)
        {
        }

        public void Init()
        {
        }

        public void OnPay(string account, string orderId, double amount, string currencyType, string payType)
        {
        }


        public void SetEvent(string eventName, string key, string value)
        {
        }

        public void SetOrder(string account, string orderId, double amount, string currencyType, string payType)
        {
        }

        public void SetTrackAdClick(string adPlatform, string adId)
        {
        }

        public void SetTrackAdShow(string adPlatform, string adId, bool playSuccess)
        {
        }

        public void SetTrackAppDuration(long duration)
        {
        }

        public void SetTrackViewDuration(string pageID, long duration)
        {
        }
    }
}
