/*
 * ScriptableObject asset with one toggle per third-party login. Instance loads it from Resources
 * by the name LoginSwitchData on first use and keeps it in a static field. IsLoginTypeUseable maps
 * a LoginType to its toggle.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
    [CreateAssetMenu(fileName = "LoginSwitchData", menuName = "AssetConfigFile/LoginSwitchData")]
    public class LoginSwitchSetting : ScriptableObject
    {
        [SerializeField] bool weChat;
        [SerializeField] bool google;
        [SerializeField] bool faceBook;
        [SerializeField] bool apple;

        public bool WeChat { get => weChat; }
        public bool Google { get => google; }
        public bool FaceBook { get => faceBook; }
        public bool Apple { get => apple; }

        static LoginSwitchSetting instance = null;

        public static LoginSwitchSetting Instance
        {
            get
            {
                if (instance == null)
                {
                    // The asset must sit in a Resources folder under this exact name. If it is
                    // missing, instance stays null, so every access retries the load, logs again
                    // and returns null.
                    instance = Resources.Load("LoginSwitchData") as LoginSwitchSetting;
                    if (instance == null)
                    {
                        DebugUtil.LogError("未找到登陆开关配置数据");
                    }
                }

                return instance;
            }
        }

        public bool IsLoginTypeUseable(LoginType loginType)
        {
            switch (loginType)
            {
                case LoginType.WeChat:return WeChat;
                case LoginType.Google:return Google;
                case LoginType.FaceBook:return FaceBook;
                case LoginType.Apple:return Apple;
                // Any LoginType without a toggle here, Guest included, counts as not usable.
                default: return false;
            }
        }
    }
}
