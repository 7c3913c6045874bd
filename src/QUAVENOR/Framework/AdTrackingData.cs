using System.Security.Cryptography;
using UnityEngine;

namespace QUAVENOR.Framework
{
    public class AdTrackingData
    {
        /// <summary>
        /// 操作系统: Android, iOS
        /// </summary>
        public string os;
        /// <summary>
        /// 手机imei
        /// </summary>
        public string imei;
        /// <summary>
        /// iOS ID
        /// </summary>
        public string idfa;
        /// <summary>
        /// android ID
        /// </summary>
        public string androidId;
        /// <summary>
        /// android OAID
        /// </summary>
        public string oaid;
        /// <summary>
        /// app Id， Android：package 名称， iOS： bundle ID
        /// </summary>
        public string app;
        /// <summary>
        /// 手机终端的 User-Agent
        /// </summary>
        public string userAgent;
    }
}
