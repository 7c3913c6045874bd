/*
 * Asset-backed switches for pay channels. Instance loads PaySwitchData from Resources on first use
 * and caches it. IsPayTypeUseable maps each PayType to its toggle, and PayFactory checks that
 * result before creating a backend.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
    [CreateAssetMenu(fileName = "PaySwitchData", menuName = "AssetConfigFile/PaySwitchData", order = 3)]
    class PaySwitchSetting : ScriptableObject
    {
        [SerializeField] PayType defultPayType;
        [SerializeField] bool self;//自主支付渠道
        [SerializeField] bool google;//Google支付
        [SerializeField] bool weChat;//微信支付
        [SerializeField] bool apple;//苹果支付
        public PayType DefultPayType { get => defultPayType; }
        /// <summary>
        /// Dev exposes the self toggle, which IsPayTypeUseable uses for PayType.JW.
        /// </summary>
        public bool Dev { get => self; }
        public bool Google { get => google; }
        public bool WeChat { get => weChat; }
        public bool Apple { get => apple; }

        static PaySwitchSetting instance = null;

        public static PaySwitchSetting Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load("PaySwitchData") as PaySwitchSetting;
                    // If the asset is missing, instance stays null, so each access retries the
                    // load, logs again and returns null.
                    if (instance == null)
                    {
                        DebugUtil.LogErrorReal("未找到支付开关配置数据");
                    }
                }

                return instance;
            }
        }

        public bool IsPayTypeUseable(PayType payType)
        {
            switch (payType)
            {
                case PayType.JW: return Dev;
                case PayType.WeChat: return WeChat;
                case PayType.Google: return Google;
                case PayType.Apple: return Apple;
                // PayType values without a case here are always reported as unusable.
                default: return false;
            }
        }
    }
}
