// Stand-in for the GroMore ad SDK: the callbacks of a showing reward video ad
namespace ByteDance.Union
{
    public interface ABURewardAdInteractionCallback
    {
        void OnAdShow();

        void OnAdShowFailed(int errcode, string errorMsg);

        void OnAdClose();

        void OnVideoComplete();

        void OnRewardVerify(bool rewardVerify, ABUAdapterRewardAdInfo rewardInfo);
    }
}
