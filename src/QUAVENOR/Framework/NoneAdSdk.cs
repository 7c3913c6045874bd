/*
 * Null-object ad manager: it has no ad id, is never ready, and does nothing on init, load, play or
 * reset. Callers that use AdId must handle null.
 */
namespace QUAVENOR.Framework
{
    /// <summary>
    /// 空的广告SDK类
    /// </summary>
    public class NoneAdSdk : AdSdkManagerBase
    {
        public override AdIdBase AdId
        {
            get { return null; }
        }

        public override bool AdHadReady(AdType adType)
        {
            return false;
        }

        public override void Init()
        {
        }

        public override void LoadRewardAd(AdType adType)
        {
        }
        public override void PlayRewardAd(AdType adType)
        {
        }
        public override void ReSet()
        {
        }
    }

}
