// Stand-in for the GroMore ad SDK: the ad request description and its builder
namespace ByteDance.Union
{
    public class ABUAdUnit
    {
        public string CodeId { get; private set; }
        public string RewardName { get; private set; }
        public int RewardAmount { get; private set; }

        /// <summary>
        /// The muted flag is ignored here and the option returned is empty, so nothing about muting
        /// reaches the ad.
        /// </summary>
        public static ABUTTVideoOption getRewardVideoTTVideoOption(bool muted)
        {
            return new ABUTTVideoOption();
        }

        // The sizes, user id, express flag and video option are taken and not used by the stand-in.
        public class Builder
        {
            private readonly ABUAdUnit unit = new ABUAdUnit();

            public Builder SetCodeId(string codeId)
            {
                unit.CodeId = codeId;
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                return this;
            }

            public Builder SetExpressViewAcceptedSize(float width, float height)
            {
                return this;
            }

            public Builder SetRewardName(string rewardName)
            {
                unit.RewardName = rewardName;
                return this;
            }

            public Builder SetRewardAmount(int rewardAmount)
            {
                unit.RewardAmount = rewardAmount;
                return this;
            }

            public Builder SetUserID(string userId)
            {
                return this;
            }

            public Builder SetExpressIfCan(bool expressIfCan)
            {
                return this;
            }

            public Builder SetTTVideoOption(ABUTTVideoOption option)
            {
                return this;
            }

            public ABUAdUnit Build()
            {
                return unit;
            }
        }
    }

    public class ABUTTVideoOption
    {
    }
}
