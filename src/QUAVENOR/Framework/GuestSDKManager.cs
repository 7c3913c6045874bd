/*
 * Login backend for guest play that uses the device ID as the account. Init reports success to
 * LoginSDKManager at once, and SDKLogin signals a successful login with an empty payload.
 * SDKLoginSuccessCallBack turns the device ID into an SDKUserInfo and passes it to LoginGame.
 * Logout and binding also succeed immediately, and the error callbacks do nothing.
 */
using UnityEngine;


namespace QUAVENOR.Framework
{
    public class GuestSDKManager : ILoginBase, ILoginCallBack, ILogoutCallBack, IPlayerBind
    {

        private string _userName;
        public string UserName
        {
            get 
            {
                // Reads the device ID again on every access, so the backing field always reflects
                // the latest value rather than a cached one.
                _userName = DeviceData.GetDeviceId();
                DebugUtil.Log("#Guest _userName：" + _userName);
                
                return _userName; 
            }
        }
       

        public void ExitGame()
        {
        }

        public LoginType GetSDKPlatform()
        {
            return LoginType.Guest;
        }

        public void Init()
        {
            LoginSDKManager.Instance.InitCallBack("true");
        }

        public bool InitCallBack(string hadInit)
        {
            return true;
        }

        public void SDKLogin()
        {
            LoginSDKManager.Instance.LoginSuccessCallBack("");
        }

        public void SDKLoginSuccessCallBack(string json)
        {
            
            // token and agent are fixed to "guest", the same text as LoginConstant.agentGuest, so
            // the two must stay equal.
            SDKUserInfo userInfo = new SDKUserInfo()
            {
                userId = UserName,
                token ="guest",
                agent = "guest",
            };
            LoginSDKManager.Instance.LoginGame(userInfo);
        }

        public void SDKLoginErrorCallBack(string error)
        {
        }

        public void SDKLogout()
        {
            LoginSDKManager.Instance.LogoutSuccessCallBack("");
        }

        public void SDKLogoutErrorCallBack(string error)
        {
        }

        public void SDKLogoutSuccessCallBack(string str)
        {
        }

        public void PlayerBind(System.Action<bool, SDKUserInfo> callback)
        {
            SDKUserInfo userInfo = new SDKUserInfo()
            {
                userId = UserName,
                token = "guest",
                agent = "guest",
            };
            // Binding cannot fail: when a callback is given, it always receives true and the same
            // guest info that login builds.
            callback?.Invoke(true, userInfo);
        }
    }
}
