/*
 * Sends an activation report at most once per successful day. ReportActive checks a stored date,
 * then runs an AdTrackingWebRequest coroutine. That coroutine picks a platform path, waits for the
 * device identifier it needs, and posts every non-empty public field of
 * LoginSDKManager.Instance.JTAdTrackingData as a form. Only an HTTP 200 response writes today's
 * date under Key_ActiveData, and that stored date is what suppresses later reports on the same
 * day. All of these methods are coroutines, so they must be run with StartCoroutine or yielded on
 * from another coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace QUAVENOR.Framework
{
    public class AdTrackingSDK
    {
        public static AdTrackingData adTrackingData;


        public IEnumerator ReportActive(string url)
        {
            // Compares against DateTime.Today.ToString(), the same format RequestReport saves. If
            // a report succeeded earlier today, no request is made; a failed report leaves the key
            // unchanged, so later calls retry.
            if (PlayerPrefs.GetString(AdTrackingSDKConstant.Key_ActiveReportSuccess, "") == System.DateTime.Today.ToString())
            {
                DebugUtil.Log(GetType() + " ReportActive()  ", "   今日已发送：" + System.DateTime.Today.ToString());
                yield break;
            }

            // A new request object per call means its error field starts null each time.
            var tracking = new AdTrackingWebRequest(url);
            yield return tracking.Report();

            DebugUtil.Log(GetType() + " ReportActive()  ", "发送 广告监测数据结束");
        }
    }

    public class AdTrackingSDKConstant
    {
        public const string Key_ActiveReportSuccess = "Key_ActiveData";
    }



    public class AdTrackingWebRequest
    {
        /// <summary>
        /// Appended directly to the caller's url with no separator, so the base must end with a
        /// slash: a base of "x/" gives "x/report/active".
        /// </summary>
        const string urlBase = "report/active";
        public string error;
        string url;

        public AdTrackingWebRequest(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// Platforms not listed fall through the switch and send nothing; the Windows player and
        /// editor reuse the Android path.
        /// </summary>
        public IEnumerator Report()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    yield return ReportAndroid();
                    break;
                case RuntimePlatform.IPhonePlayer:
                    yield return ReportIOS();
                    break;
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    yield return ReportAndroid();
                    break;

            }
        }

        public IEnumerator ReportAndroid()
        {
            string oaid = LoginSDKManager.Instance.JTAdTrackingData.oaid;
            float time = 0;
            WaitForSeconds wfs = new WaitForSeconds(0.1f);
            // Polls every 0.1 s for the OAID. After about ten polls the accumulated time reaches 1
            // s, the failure callback fires and the loop exits, but the report below is still
            // sent, just without an oaid field.
            while (string.IsNullOrEmpty(oaid))
            {
                if (time >= 1f)
                {
                    DebugUtil.LogError(GetType() + " ReportAndroid()  获取OAID超时！", null);
                    LoginSDKManager.Instance.OAIDFailedCallBack("超时：未获得oaid");
                    break;
                }
                yield return wfs;
                oaid = LoginSDKManager.Instance.JTAdTrackingData.oaid;
                time += 0.1f;
            }
            DebugUtil.Log(GetType() + " ReportAndroid()", "    耗时：" + time);

            yield return RequestReport();
            if (string.IsNullOrEmpty(error))
            {
                DebugUtil.Log(GetType() + " ReportAndroid()", "    发送 广告监测数据 结束");
            }
        }

        /// <summary>
        /// An iOS report needs an IDFA. Without one the coroutine ends without posting or recording
        /// the date, so the next ReportActive call tries again.
        /// </summary>
        public IEnumerator ReportIOS()
        {

            if (string.IsNullOrEmpty(LoginSDKManager.Instance.JTAdTrackingData.idfa))
            {
                yield break;
            }

            yield return RequestReport();
        }

        IEnumerator RequestReport()
        {
            // Waits one frame before reading the tracking data.
            yield return null;

            WWWForm formData = new WWWForm();

            //原属性反射取值
            AdTrackingData data = LoginSDKManager.Instance.JTAdTrackingData;
            //广告监测数据赋值  LoginSDKManager.Instance.JTAdTrackingData  字段实体类  AdTrackingData
            System.Reflection.FieldInfo[] reflectionInfos = data.GetType().GetFields(); //获取字段名	
            // Each public field of AdTrackingData becomes a form key named after the field, such
            // as os, idfa or oaid. Fields whose value is null or empty are skipped, and any field
            // added to that class is reported automatically.
            foreach (System.Reflection.FieldInfo field in reflectionInfos)
            {
                object value = field.GetValue(data); //获取字段值
                if (value != null && !string.IsNullOrEmpty(value.ToString()))
                {
                    DebugUtil.Log(GetType() + " RequestReport()", "   数据发送，字段名：" + field.Name + "   值：" + value);
                    formData.AddField(field.Name, value.ToString());
                }
            }
            DebugUtil.Log(GetType() + " RequestReport()", "  jtAdTracking URL:" + url + urlBase);
            // The using block disposes the request once the response has been handled.
            using (UnityWebRequest unityWeb = UnityWebRequest.Post(url + urlBase, formData))
            {
                yield return unityWeb.SendWebRequest();

                // Any transport error or any status other than 200 counts as failure, leaves the
                // stored date untouched and ends the coroutine.
                if (!string.IsNullOrEmpty(unityWeb.error) || unityWeb.responseCode != 200)
                {
                    error = unityWeb.error;
                    DebugUtil.LogErrorReal(GetType() + " RequestReport()  :  Report Failed：" + error);
                    yield break;
                }
                else
                {
                    DebugUtil.Log(GetType() + " RequestReport()", "  Report Success");
                    // Recording today's date is the only thing that stops ReportActive from
                    // sending again today.
                    PlayerPrefs.SetString(AdTrackingSDKConstant.Key_ActiveReportSuccess, System.DateTime.Today.ToString());
                }
            }
        }
    }
}
