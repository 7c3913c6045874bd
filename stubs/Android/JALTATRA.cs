// Stand-in for the platform helper of the Android side (com.jiataigame.jaltatra.JALTATRA): permissions granted, device ids stable for this machine.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.jiataigame.jaltatra.JALTATRA")]
    public class JALTATRA
    {
        private static JALTATRA instance;
        private readonly byte[] seed;

        private JALTATRA()
        {
            seed = MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
        }

        public static JALTATRA getJALTATRA()
        {
            if (instance == null) instance = new JALTATRA();
            return instance;
        }

        /// <summary>Permissions are granted at once; nothing to ask.</summary>
        public void RequestPermission()
        {
        }

        public string GetOAID()
        {
            return new Guid(seed).ToString();
        }

        public string GetAndroidId(object activity)
        {
            return Convert.ToHexString(seed, 0, 8).ToLowerInvariant();
        }

        public string GetIMEI(object activity)
        {
            StringBuilder imei = new StringBuilder("86");
            for (int i = 0; imei.Length < 15; i++) imei.Append(seed[i] % 10);
            return imei.ToString();
        }
    }
}
