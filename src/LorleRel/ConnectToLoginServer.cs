/*
 * Runs the startup network sequence as Unity coroutines: it waits, downloads version info, checks
 * it against "1.0", then downloads the server list and passes it to the completion callback. A
 * failed download at either stage is retried by re-entering the same coroutine after one second,
 * and one retryNum counter is shared by both stages. Login later reads its API base from the
 * stored server list, so it needs OnGameInitComplete to have fired first.
 */
using System.Collections;
using System.Collections.Generic;
using QUAVENOR.Framework;
using UnityEngine;
using UnityEngine.Networking;

namespace LorleRel
{
    public class ConnectToLoginServer
    {
        /// <summary>
        /// Never reset, so version-check failures use up part of the server-list retry budget.
        /// </summary>
        private int retryNum = 0;
        private ServerList serverList;
        private VersionInfo versionInfo;
        private System.Action<ServerList> OnGameInitComplete;
        private System.Action<VersionInfo> OnVersionfoError;
        private System.Action OnConnectFailed;
        private MonoBehaviour mono;
        public ConnectToLoginServer(MonoBehaviour mono)
        {
            this.mono= mono;
        }

        /// <summary>
        /// Each attempt, retries included, first waits two seconds; after a failure it waits one
        /// more and nests this coroutine again until retryNum passes 3. Starting from zero, that
        /// allows four attempts.
        /// </summary>
        public IEnumerator StartCheckGameVersion(System.Action<ServerList> onGameInitComplete,System.Action onConnectFailed,System.Action<VersionInfo> onVersionfoError)
        {
            
            yield return new WaitForSeconds(2f);
            // Stored in fields because DownLoadServerList takes no parameters but must report
            // through them.
            OnGameInitComplete = onGameInitComplete;
            OnVersionfoError = onVersionfoError;
            OnConnectFailed = onConnectFailed;
            CheckClientVersion clientVersion = new CheckClientVersion();
            yield return  clientVersion.DownLoadVersionInfo(GameVersion.VersionInfoURL);
            if(!string.IsNullOrEmpty(clientVersion.error))
            {
                ++retryNum;
                yield return new WaitForSeconds(1);
                if (retryNum > 3)
                {
                    DebugUtil.LogError("网络连接断开！！！");
                    onConnectFailed?.Invoke();
                }
                else
                {
                    yield return StartCheckGameVersion(onGameInitComplete, onConnectFailed, onVersionfoError);
                }
            }
            else
            {
                if (!clientVersion.VersionInfo.IsVersionLegal("1.0"))
                {
                    DebugUtil.LogError("版本信息过低！！！");
                    OnVersionfoError?.Invoke(clientVersion.VersionInfo);
                    yield break;
                }
                else
                {
                    DebugUtil.Log("版本信息比较通过！！！");
                    versionInfo = clientVersion.VersionInfo;
                    yield return DownLoadServerList();
                }
              
            }
            yield break;
        }

        IEnumerator DownLoadServerList()
        {
            DebugUtil.Log("ServerListJsonURL    ==== "+ GameVersion.ServerListJsonURL);
            DownLoadServerJson downLoadServerJson = new DownLoadServerJson(GameVersion.ServerListJsonURL);
            yield return downLoadServerJson.DownLoadJson();
            if (string.IsNullOrEmpty(downLoadServerJson.error))
            {

                // Waits frame by frame until version info exists; on the path from
                // StartCheckGameVersion it is already set, so this passes at once.
                while (versionInfo==null)
                {
                    yield return null;
                }
                LoginSDKManager.Instance.ReportJTAdTrackingData();
                serverList = downLoadServerJson.ServerList;
                OnGameInitComplete?.Invoke(serverList);
            }
            else
            {
                ++retryNum;
                
                yield return new WaitForSeconds(1);
                // Checked against the shared counter: with no earlier version failures the 21st
                // failed download gives up, and after two version failures the 19th does.
                if (retryNum > 20)
                {
                    OnConnectFailed?.Invoke();
                }
                else
                {
                    yield return DownLoadServerList();
                }
               
            }
            yield break;
        }

        /// <summary>
        /// Runs the SDK login, then starts the server login coroutine on the stored MonoBehaviour
        /// because the SDK callback cannot yield; SDK errors go straight to loginFault.
        /// </summary>
        public void LoginToLoginSrv(LoginType loginType, System.Action<LoginInfoV2> connectSuccess, System.Action<SDKLoginFailType, string> loginFault)
        {
            LoginSDKManager.Instance.GameStart(loginType, (userInfo) =>
            {
                mono.StartCoroutine(LoginToLoginSrv(userInfo,connectSuccess, loginFault));
                
            }, (erroType, errorStr) =>
            {
                loginFault?.Invoke(erroType, errorStr);
            });
        }
        public IEnumerator LoginToLoginSrv(SDKUserInfo userInfo, System.Action<LoginInfoV2> connectSuccess, System.Action<SDKLoginFailType, string> loginSDKFault)
        {

            DebugUtil.Log("userId ===== "+userInfo.userId+"!!"+serverList._lanmerixApiBase);

            LanmerixWebLogin lanmerixWebLogin = new LanmerixWebLogin(serverList._lanmerixApiBase);
            yield return lanmerixWebLogin.Login(userInfo, connectSuccess, loginSDKFault);


        }
    }

}
