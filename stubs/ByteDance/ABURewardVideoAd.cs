// Stand-in for the GroMore ad SDK: the reward video ad; a load answers cached, a show plays through to close
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public class ABURewardVideoAd
    {
        private static ABURewardVideoAd current;
        private static string ritId = "";

        private readonly ABUAdUnit unit;

        private ABURewardVideoAd(ABUAdUnit unit)
        {
            this.unit = unit;
        }

        // Answers on the next frame, like the SDK answering from its own thread.
        public static void LoadRewardVideoAd(ABUAdUnit adUnit, ABURewardVideoAdCallback callback)
        {
            EngineHost.Post(() =>
            {
                current = new ABURewardVideoAd(adUnit);
                ritId = adUnit.CodeId ?? "";
                callback.OnRewardVideoAdLoad(current);
                callback.OnRewardVideoAdCached();
            });
        }

        public static bool isReady()
        {
            return current != null;
        }

        public static void ShowRewardVideoAdWithRitScene(ABURewardAdInteractionCallback callback, Dictionary<string, object> extraInfo)
        {
            ABURewardVideoAd ad = current;
            EngineHost.Post(() =>
            {
                if (ad == null)
                {
                    callback.OnAdShowFailed(-1, "no cached ad");
                    return;
                }
                if (current == ad)
                {
                    current = null;
                }
                // All callbacks fire at once with a verified reward, whereas the SDK calls them
                // only as the user watches and closes the video.
                callback.OnAdShow();
                callback.OnRewardVerify(true, new ABUAdapterRewardAdInfo
                {
                    rewardName = ad.unit.RewardName,
                    rewardAmount = ad.unit.RewardAmount,
                    tradeId = System.Guid.NewGuid().ToString("N"),
                    verify = true,
                    adnName = GetAdRitInfoAdnName(),
                });
                callback.OnVideoComplete();
                callback.OnAdClose();
            });
        }

        public static string GetPreEcpm()
        {
            // This stub returns a fixed value, whereas the SDK reports the eCPM of the loaded ad.
            return "100.00";
        }

        public static string GetAdNetworkRitId()
        {
            return ritId;
        }

        public static string GetAdRitInfoAdnName()
        {
            return "pangle";
        }

        public void Dispose()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
