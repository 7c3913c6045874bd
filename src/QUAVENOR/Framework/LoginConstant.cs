/*
 * String constants: agent names used in login info and key names for stored values. The stored
 * text of Key_HadPlayedAdsCount differs from the constant's name, and changing any value here
 * changes which saved entry is read.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
   public class LoginConstant
    {
        public const string agentWechat = "wechat";//微信登陆
        public const string agentGuest = "guest";//游客登陆
        public const string agentApple = "apple";//苹果登陆
        public const string agentGoogle = "ad_google";//谷歌登陆
        public const string agentFacebook = "facebook";//FaceBook登陆
        public const string Key_LoginType = "LoginType";//LoginType
        public const string Key_FirstDayAdCount = "Key_FirstDayAdCount"; // 首日观看广告次数
        public const string Key_CanIniGameAdTrack = "Key_CanIniGameAdTrack"; // 可以初始化游戏广告监测
        public const string Key_HadPlayedAdsCount = "Key_HadPlayMoreThanOneAds"; // 登陆后观看了广告
    }
}
