using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace LorleRel
{
    /// <summary>
    /// The client-versions file of the file host: the versions allowed to play, where to get a new
    /// client and the text of the upgrade panel.
    /// </summary>
    [Serializable]
    public class VersionInfo
    {
        public string[] versions;
        public string downloadUrl;
        public MaintainNotice des;

        public string DownLoadUrl
        {
            get { return downloadUrl; }
        }

        public bool IsVersionLegal(string version)
        {
            return versions != null && Array.IndexOf(versions, version) >= 0;
        }

        public MaintainNotice GetDes()
        {
            return des;
        }
    }

    /// <summary>
    /// Fetches and parses the client-versions file once; check error before reading VersionInfo,
    /// which stays null on failure.
    /// </summary>
    public class CheckClientVersion
    {
        public string error;
        public VersionInfo VersionInfo { get; private set; }

        public IEnumerator DownLoadVersionInfo(string url)
        {
            // The game time as a query string keeps a cached copy from being reused.
            using (UnityWebRequest www = UnityWebRequest.Get(url + "?" + Time.time))
            {
                yield return www.SendWebRequest();
                if (!string.IsNullOrEmpty(www.error) || www.responseCode != 200)
                {
                    DebugUtil.Log("===下载版本信息失败" + www.error + " " + www.responseCode + "===");
                    error = string.IsNullOrEmpty(www.error) ? "HTTP " + www.responseCode : www.error;
                    yield break;
                }
                try
                {
                    VersionInfo = JsonUtility.FromJson<VersionInfo>(www.downloadHandler.text);
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                if (VersionInfo == null && string.IsNullOrEmpty(error))
                {
                    error = "empty version info";
                }
            }
        }
    }
}
