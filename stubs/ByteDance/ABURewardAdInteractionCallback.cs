// Stand-in for the GroMore ad SDK: the callbacks of a showing reward video ad
namespace ByteDance.Union
{
    public interface ABURewardAdInteractionCallback
    {
        void OnViewRenderFail(int code, string message);

        void OnAdShow();

        void OnAdShowFailed(int errcode, string errorMsg);

        void OnAdVideoBarClick();

        void OnAdClose();

        void OnVideoComplete();

        void OnVideoError(int errCode, string errMsg);

        void OnRewardVerify(bool rewardVerify);

        void OnRewardVerify(bool rewardVerify, ABUAdapterRewardAdInfo rewardInfo);

        void OnRewardVerifyFail();

        void OnSkippedVideo();

        void OnWaterfallRitFillFail(string fillFailMessageInfo);
    }
}
