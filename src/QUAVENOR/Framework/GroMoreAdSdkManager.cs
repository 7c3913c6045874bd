/*
 * Adapts the ByteDance.Union reward-video SDK to the AdSdkManagerBase contract, so calls should go
 * load, check ready, then play. LoadRewardAd picks a random ad id, builds an ad unit and requests
 * a load. RewardVideoAdListener keeps the loaded ad object and, once the ad is cached, sets the
 * static ready flag and reports success with the SDK's eCPM to AdManager.Instance. AdHadReady
 * checks the id, that flag and the SDK's own isReady; PlayRewardAd then shows the ad with scene
 * info and clears the flag. RewardAdInteractionListener forwards show, completion, reward, skip,
 * error and close events to AdManager.Instance, and disposes of the held ad on close or render
 * failure.
 */
using System.Collections.Generic;
using ByteDance.Union;
using QUAVENOR.Framework;
using UnityEngine;

namespace QUAVENOR.Framework
{
    /// <summary>
    /// GroMore 广告SDK具体实现(使用 字节 广告SDK）
    /// </summary>
    public class GroMoreAdSdkManager : AdSdkManagerBase, ITestSuite
    {
        /// <summary>
        /// 激励视频回调
        /// </summary>
        private sealed class RewardVideoAdListener : ABURewardVideoAdCallback
        {
            /// <summary>
            /// Back-reference used to reach the manager's private rewardAd field, which a nested
            /// class may access.
            /// </summary>
            private GroMoreAdSdkManager manager;

            public RewardVideoAdListener(GroMoreAdSdkManager manager)
            {
                this.manager = manager;
            }

            /// <summary>
            /// 视频or广告加载失败回调。
            /// </summary>
            /// <param name="code">错误码 {@link com.bytedance.sdk.openadsdk.AdError}</param>
            /// <param name="message">错误消息</param>
            public void OnError(int code, string message)
            {
                // 错误消息example:
                // "OnRewardVideoAdLoadError-- code : 20003--message : no ad show by load exceptiontt, preLoad:5"
                string errMsg = "OnRewardVideoAdLoadError-- code : " + code + "--message : " + message;
                // A load failure is reported to AdManager but leaves the ready flag and rewardAd
                // unchanged.
                Debug.LogError("OnRewardError: " + errMsg);
                AdManager.Instance.OnAdRequestFail(" Developer onRewardedVideoAdLoadFail------:code" + code + "--message:" + message);
            }

            /// <summary>
            /// 获取激励视频素材回调
            /// </summary>
            /// <param name="ad">激励广告 {@link GMRewardAd}</param>
            public void OnRewardVideoAdLoad(object ad)
            {
                DebugUtil.Log(GetType() + " OnRewardVideoAdLoad  " + ad.GetType(), null);
                // Holds the loaded ad so the close and render-failure handlers can dispose of it;
                // a non-matching type stores null. An ad still held from before is disposed first.
                manager.rewardAd?.Dispose();
                manager.rewardAd = ad as ABURewardVideoAd;
            }

            public void OnRewardVideoAdCached()
            {
                // This is the only place the flag is set to true. AdHadReady requires it, and
                // OnAdShow, OnAdClose and PlayRewardAd clear it. A ready check therefore passes
                // only between a cache callback and the next show, close or play.
                rewardVideoAdLoadSuccess = true;
                DebugUtil.Log(this.GetType() + " OnRewardVideoAdCached", null);
                // TryParse leaves price at 0 when the SDK's eCPM string is not a number, so the
                // success event then carries a price of 0.
                float.TryParse(ABURewardVideoAd.GetPreEcpm(), out float price);
                AdManager.Instance.OnAdRequestSuccess(new EventAdData { AdSourcePrice = price, NetworkPlacementId = ABURewardVideoAd.GetAdNetworkRitId() });
            }
        }

        /// <summary>
        /// 激励广告回调（交互）
        /// </summary>
        private sealed class RewardAdInteractionListener : ABURewardAdInteractionCallback
        {
            private GroMoreAdSdkManager manager;

            public RewardAdInteractionListener(GroMoreAdSdkManager manager)
            {
                this.manager = manager;
            }

            /// <summary>
            /// 视频渲染失败回调
            /// </summary>
            /// <param name="code">code : -6230 message = Video validate fail, please check setVideoDownLoadType(true), 视频素材数据非法，如果在RequestOption中请求的是视频广告，请检查是否调用setVideoDownLoadType(true)。目前视频下载类型默认是FLOW_DOWNLOAD_TYPE_DEFAULT, 定义2.99.1.8版本以下则为非法，规范里以前定义的是FLOW_DOWNLOAD_TYPE_MANUAL</param>
            /// <param name="message">错误码 {@link com.bytedance.sdk.openadsdk.AdError}。错误消息</param>
            public void OnViewRenderFail(int code, string message)
            {
                string result = "code : " + code + "--message = " + message;
                DebugUtil.Log(this.GetType() + result, null);
                // A render failure is reported as a play error, and the held ad is disposed of.
                // The ready flag is not touched here, because PlayRewardAd already clears it right
                // after calling show.
                AdManager.Instance.OnAdPlayError("OnViewRenderFail", "", "");
                manager.rewardAd?.Dispose();
                manager.rewardAd = null;
            }

            /// <summary>
            /// 视频验证失败。
            /// </summary>
            public void OnRewardVerifyFail()
            {
                // A failed verification is only logged; no reward and no AdManager event follow.
                DebugUtil.Log(this.GetType() + "/OnRewardVerifyFail() ", null);
            }

            /// <summary>
            /// 视频广告展示。
            /// </summary>
            public void OnAdShow()
            {
                Debug.Log("<Unity Log>...expressRewardAd show");
                // Clearing the flag at show time makes AdHadReady fail until another cache
                // callback arrives.
                rewardVideoAdLoadSuccess = false;
                // eCPM, placement id and network name come from static SDK getters at the moment
                // of showing, not from the rewardAd instance.
                float.TryParse(ABURewardVideoAd.GetPreEcpm(), out float adEcpm);
                string ritId = ABURewardVideoAd.GetAdNetworkRitId();
                string adName = ABURewardVideoAd.GetAdRitInfoAdnName();
                DebugUtil.Log($"{GetType()}/OnAdShow()  " +
                          $"Best RewardVideoAd adnType:{adName}, ecpm:{adEcpm}" +
                          $",  ritID:{ritId}", null);
                AdManager.Instance.OnAdPlayStart(new EventAdData
                {
                    AdSourcePrice = adEcpm,
                    NetworkPlacementId = ritId,
                    NetworkFirm = adName,
                });
            }

            /// <summary>
            /// 视频广告栏点击。
            /// </summary>
            public void OnAdVideoBarClick()
            {
                DebugUtil.Log(this.GetType() + " expressRewardAd bar click", null);
            }

            /// <summary>
            /// 视频广告关闭。
            /// </summary>
            public void OnAdClose()
            {
                DebugUtil.Log(this.GetType() + " expressRewardAd close", null);
                rewardVideoAdLoadSuccess = false;
                // The ad is disposed of and nulled before AdManager hears of the close, so the
                // next load callback finds nothing left to dispose of.
                manager.rewardAd?.Dispose();
                manager.rewardAd = null;
                DebugUtil.Log(this.GetType() + " expressRewardAd close 2", null);
                AdManager.Instance.OnAdClosed();
            }

            /// <summary>
            /// 视频播放完成回调
            /// </summary>
            public void OnVideoComplete()
            {
                DebugUtil.Log(GetType() + "/OnVideoComplete()  " + "expressRewardAd complete", null);
                // Same static getters as at show time; an unparsable eCPM again gives 0.
                float.TryParse(ABURewardVideoAd.GetPreEcpm(), out float bestPrice);
                string ritId = ABURewardVideoAd.GetAdNetworkRitId();
                string adnName = ABURewardVideoAd.GetAdRitInfoAdnName();
                DebugUtil.Log($"{GetType()}/OnAdShow()  " +
                          $"Best RewardVideoAd adnType:{adnName}, ecpm:{bestPrice},  ritID:{ritId}", null);
                //因为BSVideoPlayEnd 会很频繁调用，所以此处用了播放成功的event，以达到播放完成效果
                AdManager.Instance.OnAdPlayEnd(new EventAdData
                {
                    AdSourcePrice = bestPrice,
                    NetworkPlacementId = ritId,
                    NetworkFirm = adnName.ToString(),
                });
            }

            /// <summary>
            /// 视频播出错误回调,如调用SDK方法资源不是明确指定的视频资源等原因，会回调该方法。
            /// </summary>
            /// <param name="errCode">错误码</param>
            /// <param name="errMsg">错误消息</param>
            public void OnVideoError(int errCode, string errMsg)
            {
                DebugUtil.LogError($"{GetType()}/OnVideoError() play error code:{errCode},errMsg:{errMsg}", null);
                // Play errors go to AdManager with empty second and third arguments; unlike
                // OnViewRenderFail, the held ad is kept.
                AdManager.Instance.OnAdPlayError("rewardVideoAd error", "", "");
            }

            /// <summary>
            /// 视频广告，验证视频是否播放完成回调。
            /// </summary>
            /// <param name="rewardVerify">If :true 表示激励广告，直接给奖励</param>
            public void OnRewardVerify(bool rewardVerify)
            {
                DebugUtil.Log($"{GetType()}/OnRewardVerify()  verify:{rewardVerify}", null);
                // The reward is granted only on a true verification; a false result is only
                // logged.
                if (rewardVerify)
                {
                    AdManager.Instance.OnReward();
                }
            }

            /// <summary>
            /// 视频跳过
            /// </summary>
            public void OnSkippedVideo()
            {
                string Message = "expressrewardAd OnSkippedVideo for Android";
                DebugUtil.Log(GetType() + "/OnVideoSkip()  " + Message, null);
                // A skip is reported on its own; whether a reward is also granted depends only on
                // the OnRewardVerify callbacks.
                AdManager.Instance.OnAdSkip();
            }

            /// <summary>
            /// A waterfall fill failure is only logged.
            /// </summary>
            public void OnWaterfallRitFillFail(string fillFailMessageInfo)
            {
                DebugUtil.Log(GetType() + "/OnWaterfallRitFillFail()  " + fillFailMessageInfo, null);
            }

            public void OnAdShowFailed(int errcode, string errorMsg)
            {
                DebugUtil.Log(GetType() + "...OnAdShowFailed Errcode:" + errcode + ", errMsg:" + errorMsg, null);
                // A show failure is reported like a play error, and the held ad is kept.
                AdManager.Instance.OnAdPlayError("OnAdShowFailed", "", "");
            }

            /// <summary>
            /// This overload logs every field of rewardInfo and then grants the reward on the same
            /// rule as the one-argument form. The fields are read before the check, so rewardInfo
            /// must not be null.
            /// </summary>
            public void OnRewardVerify(bool rewardVerify, ABUAdapterRewardAdInfo rewardInfo)
            {
                DebugUtil.Log(
                  "/OnRewardVerify()  " +
                  "<Unity Log>...InterstitialFullAd OnRewardVerify" +
                  ", rewardName : " + rewardInfo.rewardName +
                  ", rewardAmount : " + rewardInfo.rewardAmount +
                  ", tradeId : " + rewardInfo.tradeId +
                  ", verify : " + rewardInfo.verify +
                  ", verifyByGroMoreS2S : " + rewardInfo.verifyByGroMoreS2S +
                  ", adnName : " + rewardInfo.adnName +
                  ", reason : " + rewardInfo.reason +
                  ", errorCode : " + rewardInfo.errorCode +
                  ", errorMsg : " + rewardInfo.errorMsg +
                  ", rewardType : " + rewardInfo.rewardType +
                  ", rewardPropose : " + rewardInfo.rewardPropose
                  , null);
                if (rewardVerify)
                {
                    AdManager.Instance.OnReward();
                }
            }
        }

        /// <summary>
        /// Created on first access to AdId and reused afterwards.
        /// </summary>
        private GroMoreAdId _adId;
        // 当前播放广告
        private string curAdId;
        private AndroidJavaObject mAdManager;
        /// <summary>
        /// Ad from the latest load callback. It is disposed of and cleared by the close and
        /// render-failure handlers, or disposed of and replaced by the next load callback.
        /// </summary>
        private ABURewardVideoAd rewardAd;
        /// <summary>
        /// Static, so it is shared by every instance and can be set and cleared from both listener
        /// classes.
        /// </summary>
        private static bool rewardVideoAdLoadSuccess;
        public override AdIdBase AdId
        {
            get
            {
                if (_adId == null)
                {
                    _adId = new GroMoreAdId();
                }

                return _adId;
            }
        }

        public string CurAdId
        {
            get { return curAdId; }
        }

        /// <summary>
        /// adType is ignored. A prior LoadRewardAd must have set curAdId, and both the local flag
        /// and the SDK's isReady must agree.
        /// </summary>
        public override bool AdHadReady(AdType adType)
        {
            if (string.IsNullOrEmpty(curAdId))
            {
                DebugUtil.LogError(GetType() + "/AdHadReady()  No adId to play! ", null);
                return false;
            }

            if (rewardVideoAdLoadSuccess == false || !ABURewardVideoAd.isReady())
            {
                Debug.LogError(GetType() + "/AdHadReady()  广告未准备好，请先加载广告");
                return false;
            }

            return true;
        }

        public override void Init()
        {
        }

        /// <summary>
        /// adType is ignored. Each call draws a fresh id from AdId.GetAdIdRandom and stores it as
        /// curAdId before requesting. The reward is fixed at 3 of "金币". The user id comes from the
        /// local login profile, with "JT001" used when there is none.
        /// </summary>
        public override void LoadRewardAd(AdType adType)
        {
            bool isExpressRequested = true;
            curAdId = AdId.GetAdIdRandom();
            ABURewardVideoAd.LoadRewardVideoAd(new ABUAdUnit.Builder()
                .SetCodeId(curAdId)
                .SetImageAcceptedSize(1080, 1920)
                .SetExpressViewAcceptedSize(500, 500)
                .SetRewardName("金币")
                .SetRewardAmount(3)
                .SetUserID(LoginInfoV2.LoadLocalLoginInfo() != null
                ? LoginInfoV2.LoadLocalLoginInfo().data.profile.id : "JT001")
                .SetExpressIfCan(isExpressRequested)
                .SetTTVideoOption(ABUAdUnit.getRewardVideoTTVideoOption(true))
                .Build(), new RewardVideoAdListener(this));
        }

        public override void PlayRewardAd(AdType adType)
        {
            Dictionary<string, object> testAbInfo = new Dictionary<string, object>();
            testAbInfo.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneType, ABURitSceneType.ABURitSceneType_game_finish_rewards);//选填，场景类型
            // This is the scene dictionary passed to the show call: a custom scene type plus a
            // description string.
            Dictionary<string, object> testAbInfo2 = new Dictionary<string, object>();
            testAbInfo2.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneType, ABURitSceneType.BURitSceneType_custom);
            testAbInfo2.Add(ABUConstantHelper.ABUShowExtroInfoKeySceneDescription, "No Body Know");
            //注入场景params
            ABURewardVideoAd.ShowRewardVideoAdWithRitScene(new RewardAdInteractionListener(this), testAbInfo2);
            // Cleared right after show is requested, so a second AdHadReady returns false until
            // another cache callback arrives.
            rewardVideoAdLoadSuccess = false;
        }

        public override void ReSet()
        {
        }

        public void OpenTestSuite()
        {
            // Implements ITestSuite by opening the SDK's visual debug tool.
            ABUAdSDK.LauchVisualDebugTool();
            Debug.LogError("<Unity Log>开启可视化测试工具");
        }
    }
}
