/*
 * Measures foreground time between gaining and losing app focus and reports it to ad tracking in
 * whole seconds. The timer is not restarted when focus is lost to a full-screen ad.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
    //游戏在线时间统计
    public class AppUseDurationCount : MonoBehaviour
    {
        private float focusStartTime;
        private bool isAdOut;

        void Awake()
        {
        }

        void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                DebugUtil.Log(GetType() + "  OnApplicationFocus - 重获焦点 - " + Time.unscaledTime);
                // Focus was lost to an ad, so the earlier start time is kept and the ad period
                // counts toward the same session.
                if (isAdOut) //广告播放后，不重置计时
                {
                    DebugUtil.Log(GetType() +
                                  "  OnApplicationFocus - 重获焦点 - 广告播放后，不重置进入前台时间");
                    isAdOut = false;
                    return;
                }

                focusStartTime = Time.unscaledTime;
            }
            else
            {
                if (MonoSingleton<AdManager>.Instance.Playing)
                {
                    DebugUtil.Log(GetType() + "  OnApplicationFocus -失去焦点 -  广告播放中，不计入后台时间");
                    isAdOut = true;
                    return;
                }

                DebugUtil.Log(GetType() + "  OnApplicationFocus -失去焦点 - " + Time.unscaledTime);
                // Elapsed unscaled seconds, truncated by the cast: focus at 10.0 and loss at 75.6
                // sends 65.
                SendUseDuration((long)(Time.unscaledTime - focusStartTime));
            }
        }

        /// <summary>
        /// 发送游戏在线时间
        /// </summary>
        public void SendUseDuration(long appUseDuration)
        {
            AdTrackingSDKManager.SetTrackAppDuration(appUseDuration);
            DebugUtil.Log(GetType() + "  SendUseDuration() 发送本次游戏在线时间：" + appUseDuration);
        }
    }
}
