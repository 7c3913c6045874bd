/*
 * Fetches the server-list JSON with one GET and parses it into a ServerList; callers must yield
 * DownLoadJson before reading error or ServerList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace LorleRel
{
    public class DownLoadServerJson
    {
        public string error;
        private string url;
        private ServerList _serverList;
        public ServerList ServerList
        {
            get { return _serverList; 
            }
        }
        public DownLoadServerJson(string url)
        {
            this.url = url;
        }

        public IEnumerator DownLoadJson()
        {
            // Appending Time.time as a query string gives each request, retries included, a
            // different URL.
            using (UnityWebRequest www = UnityWebRequest.Get(url+"?"+Time.time))
            {
                yield return www.SendWebRequest();
                if (!string.IsNullOrEmpty(www.error))
                {
                    DebugUtil.Log("===下载服务器列表失败" + www.error + " " + www.responseCode + "===");
                    // ServerList stays null here, while on success error stays null, which is what
                    // ConnectToLoginServer tests.
                    error = www.error;
                }
                else
                {
                    _serverList= JsonUtility.FromJson<ServerList>(www.downloadHandler.text);
                }
            }

        }

    }
}
