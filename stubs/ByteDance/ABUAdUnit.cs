// Stand-in for the GroMore ad SDK: the ad request description and its builder
namespace ByteDance.Union
{
    public class ABUAdUnit
    {
        public string CodeId { get; private set; }
        public int ImageWidth { get; private set; }
        public int ImageHeight { get; private set; }
        public float ExpressWidth { get; private set; }
        public float ExpressHeight { get; private set; }
        public string RewardName { get; private set; }
        public int RewardAmount { get; private set; }
        public string UserId { get; private set; }
        public bool ExpressIfCan { get; private set; }
        public ABUTTVideoOption VideoOption { get; private set; }

        public static ABUTTVideoOption getRewardVideoTTVideoOption(bool muted)
        {
            return new ABUTTVideoOption { Muted = muted };
        }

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
                unit.ImageWidth = width;
                unit.ImageHeight = height;
                return this;
            }

            public Builder SetExpressViewAcceptedSize(float width, float height)
            {
                unit.ExpressWidth = width;
                unit.ExpressHeight = height;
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
                unit.UserId = userId;
                return this;
            }

            public Builder SetExpressIfCan(bool expressIfCan)
            {
                unit.ExpressIfCan = expressIfCan;
                return this;
            }

            public Builder SetTTVideoOption(ABUTTVideoOption option)
            {
                unit.VideoOption = option;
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
        public bool Muted;
    }
}
