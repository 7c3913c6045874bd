/*
 * Abstract ad SDK backend that exposes its id table and declares init, reward-ad loading, a
 * readiness check, playback and reset per ad type.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
    public abstract class AdSdkManagerBase : IAdRequest
    {
        public abstract AdIdBase AdId { get; }

        public abstract void Init();

        public abstract void LoadRewardAd(AdType adType);

        public abstract bool AdHadReady(AdType adType);

        public abstract void PlayRewardAd(AdType adType);

        public abstract void ReSet();
    }
}
