/*
 * Persistent MonoBehaviour that starts ad tracking and game analytics and turns Android lifecycle
 * calls into EventManager events. On Awake it keeps itself across scene loads and starts both SDKs
 * at once if the PlayerPrefs flag Key_CanIniGameAdTrack is "true". It then subscribes to
 * ActiveGameAnyAndAdTracking for the case where the flag is not set, and raises
 * AndroidOnApplicationCreate.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
    //安卓事件回调
    public class AndroidCallBack : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);

            InitGameAdTrack();
            EventManager.AddEvent(EventType.ActiveGameAnyAndAdTracking, EventInitGameAdTrack);

            // This event is raised last, after the startup init and the subscription are in place.
            EventManager.SendEvent(EventType.AndroidOnApplicationCreate);

        }

        #region 初始化 广告监测 事件

        private void EventInitGameAdTrack(object arg1, System.EventArgs arg2)
        {
            // When the flag is set, InitGameAdTrack already started both SDKs during Awake, so
            // this handler only logs and returns.
            if (PlayerPrefs.GetString("Key_CanIniGameAdTrack", "false") == "true")
            {
                DebugUtil.LogError(this.GetType() + "/EventInitGameAdTrack() 已初始化");
                return;
            }

            DebugUtil.LogError(this.GetType() + "/EventInitGameAdTrack() 广告监测 事件初始化 ");

            // Each SDK is initialised before its register and login calls, and all of them use the
            // stored player uuId. The analytics register call passes the guest login type, while
            // login passes an empty string and -1.
            AdTrackingSDKManager.Init();
            AdTrackingSDKManager.AdTrackingRegister(GameAnalyticsManager.PlayerData.uuId);
            AdTrackingSDKManager.AdTrackingLogin(GameAnalyticsManager.PlayerData.uuId);

            GameAnalyticsManager.Init();
            GameAnalyticsManager.Register(GameAnalyticsManager.PlayerData.uuId,
                GameAnalyticsManager.PlayerData.serverId, LoginSDKManager.Instance.GetSDKLoginType().ToString(), LoginType.Guest);
            GameAnalyticsManager.Login(GameAnalyticsManager.PlayerData.uuId,
                GameAnalyticsManager.PlayerData.serverId, LoginSDKManager.Instance.GetSDKLoginType(), "",-1);
        }

        /// <summary>
        /// app启动之前 检查 本地是否有广告监测广告监测 适配 初始化过 
        /// 后台游戏 长时间 未进行 切换账户，重新打开游戏会执行 
        /// 后者 手动登录/游客登录获取uuid之后 
        /// </summary>
        public void InitGameAdTrack()
        {
            if (PlayerPrefs.GetString("Key_CanIniGameAdTrack", "false") == "true")  //已经点击了按钮，无需再次初始化
            {
                DebugUtil.LogError(this.GetType() + "/InitGameAdTrack() 广告监测 开机初始化 ");

                AdTrackingSDKManager.Init();
                GameAnalyticsManager.Init();
            }
        }

        #endregion

        #region 生命周期方法

        /// <summary>
        /// The string argument is not read; each lifecycle method only logs and raises its matching
        /// event.
        /// </summary>
        public void OnCreate(string value)
        {
            DebugUtil.LogError(this.GetType() + "/OnCreate() ");
            EventManager.SendEvent(EventType.AndroidOnCreate);
        }

        public void OnResume(string value)
        {
            DebugUtil.LogError(this.GetType() + "/OnResume() ");
            EventManager.SendEvent(EventType.AndroidOnResume);
        }

        public void OnPause(string value)
        {
            DebugUtil.LogError(this.GetType() + "/OnPause() ");
            EventManager.SendEvent(EventType.AndroidOnPause);
        }

        #endregion
    }
}
