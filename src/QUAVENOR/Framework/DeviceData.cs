/*
 * Static helpers that read device identifiers, most through SDK.GetJALTATRA() Java calls on
 * Android and one through Unity's SystemInfo.
 */
using UnityEngine;

namespace QUAVENOR.Framework
{
    public class DeviceData
    {

        /// <summary>
        /// IMEI（International Mobile Equipment Identity，国际移动设备识别码，通常也叫做手机序列号），此号码对应是该手机机身上的序列码
        /// </summary>
        /// <returns></returns>
        public static string GetIMEI()
        {
            // A null or empty result from the Java call is returned as "".
            if (!string.IsNullOrEmpty(SDK.GetJALTATRA().Call<string>("GetIMEI", SDK.GetUnityActivity())))
                return (SDK.GetJALTATRA().Call<string>("GetIMEI", SDK.GetUnityActivity()));
            return "";
        }

        /// <summary>
        /// 获取设备ID
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// 获取OAID 
        /// </summary>
        /// <returns></returns>
        public static string GetOAID()
        {
            // Unlike the IMEI and Android id calls, this call passes no activity.
            return SDK.GetJALTATRA().Call<string>("GetOAID");
        }

        /// <summary>
        /// 获取ANDROIDID
        /// 每台手机android device的id是不一样的，统一手机在程序的整个生命周期内，是唯一不变的。
        /// </summary>
        public static string GetAndroidId()
        {
            return (SDK.GetJALTATRA().Call<string>("GetAndroidId", SDK.GetUnityActivity()));
        }

        /// <summary>
        /// 获取iOS 广告标识符
        /// </summary>
        /// <returns></returns>
        public static string GetIDFA()
        {
            // Always returns an empty string; no iOS identifier is read.
            return "";
        }
    }
}
