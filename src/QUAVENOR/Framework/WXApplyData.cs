/*
 * Field-only data classes shaped for JSON. WeChatSDKManager parses WXApplyData from a login result
 * and reads its errCode as an integer, and parses WXInitInfo from an iOS init reply, where succee
 * is compared with "true".
 */
namespace QUAVENOR.Framework 
{ 
    public class WXApplyData
    {
        public string errCode;
        public string code;
        public string state;
        public string lang;
        public string country;
    }

    public class WXAccessToken
    {
        public string access_token;
        public int expires_in;
        public string refresh_token;
        public string openid;
        public string scope;
        public string unionid;
    }

    public class FailedInfo
    {
        public string code;
        public string message;
    }

    public class WXInitInfo
    {
        public string ndid;
        public string udid;
        public string succee;
    }


}
