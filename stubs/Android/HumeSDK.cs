// Stand-in for the channel SDK of the Android side (com.bytedance.hume.readapk.HumeSDK): one fixed channel, records nothing.
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.bytedance.hume.readapk.HumeSDK")]
    public class HumeSDK
    {
        public static string getChannel(object activity)
        {
            return "official";
        }
    }
}
