// Stand-in for the GroMore ad SDK: the reward details passed with a verified reward
namespace ByteDance.Union
{
    public class ABUAdapterRewardAdInfo
    {
        public string rewardName;
        public int rewardAmount;
        public string tradeId;
        public bool verify;
        public bool verifyByGroMoreS2S;
        public string adnName;
        public int reason;
        public int errorCode;
        public string errorMsg;
        public int rewardType;
        public float rewardPropose;
    }
}
