/*
 * Shows how a caller uses AdManager: set a one-second cooldown between ads, request a video ad
 * with a callback that receives success or an AdError reason, and check whether an ad is playing.
 */
using QUAVENOR.Framework;
using UnityEngine;

public class AdExample
{
    #region 广告
    private void Start()
    {
        // The argument is the cooldown in seconds that AdManager applies after each successful ad.
        AdManager.Instance.Init(1);
    }

    /// <summary>
    /// 播放广告
    /// </summary>
    private void PlayAd()
    {
        // The callback runs before PlayAd returns when the request is rejected, or later when the
        // ad closes.
        AdManager.Instance.PlayAd(AdType.Video, (result, error) =>
        {
            if (result)
            {
                DebugUtil.LogErrorReal("播放完成");
                // 广告播放成功执行的回调
            }
            else
            {
                DebugUtil.LogErrorReal("播放失败");
                // 广告播放失败执行的回调
                // 失败原因 error
                switch (error)
                {
                    // IsPlaying, CoolDownTime and NoAds come straight from PlayAd's checks.
                    // Unknown comes from a play error. AbnormalShutdown comes from a close that
                    // saw neither a reward nor a play-end event.
                    case AdError.IsPlaying:
                        
                        break;
                    case AdError.CoolDownTime:
                        break;
                    case AdError.NoAds:
                        break;
                    case AdError.AbnormalShutdown:
                        break;
                    case AdError.Unknown:
                        break;
                }
            }
        });
    }

    /// <summary>
    /// 是否有广告正在播放
    /// </summary>
    /// <returns></returns>
    private bool IsAdPlaying()
    {
        return AdManager.Instance.Playing;
    }
    #endregion
}
