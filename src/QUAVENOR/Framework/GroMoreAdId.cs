/*
 * Supplies banner ad IDs by adding entries to the inherited idDic. InitIdDic calls only the
 * Android setup, so the Banner key receives the Android value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QUAVENOR.Framework
{
    public class GroMoreAdId : AdIdBase
    {
        public override void InitIdDic()
        {
            InitAndroidAdId();
        }

        protected override void InitAndroidAdId()
        {
            idDic.Add(AdType.Banner, "YOUR_GROMORE_ANDROID_BANNER_ID");
        }

        protected override void InitIOSAdId()
        {
            idDic.Add(AdType.Banner, "YOUR_GROMORE_IOS_BANNER_ID");
        }
    }
}
