/*
 * Sends real-name verification requests for the current user and reports the outcome through a
 * callback. ApplyRequest and QueryRequest build the same form body (app id, user uuid, token,
 * name, ID number and force=1). Each appends its own API path to the shared base URL from
 * MainGameData and starts Post as a coroutine on the caller's MonoBehaviour. Post waits for the
 * reply, parses its JSON into ServerResponse, and turns the numeric status into a success flag and
 * a display message before invoking the callback once.
 */
using System.Collections;
using QUAVENOR.Framework;
using UnityEngine;
using UnityEngine.Networking;

namespace QUAVENOR.FangChenMi
{
    public static class FangChenMiRequest
    {
        #region Cmd

        // 查询
        const string urlUserInfo = "?id={0}&platform={1}&app={2}&token={3}";
        const string urlQueryBase = "v2.1/verify/query";
        const string urlApplyBase = "v2.1/verify/apply/real-name";

        /// <summary>
        /// 申请认证请求
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="name"></param>
        /// <param name="idNum"></param>
        /// <param name="requestResult"></param>
        public static void ApplyRequest(
            MonoBehaviour mono,
            string name,
            string idNum,
            System.Action<bool, string> requestResult
        )
        {
            // The path constants have no leading slash, so _lanmerixApiBase must end with one to
            // form a valid URL.
            var url = SingleTonBase<MainGameData>.Instance._lanmerixApiBase + urlApplyBase;
            DebugUtil.Log("/ApplyRequest()  url：" + url);
            var form = new WWWForm();
            form.AddField("app", GameVersion.App);
            form.AddField("id", SingleTonBase<MainGameData>.Instance.Uuid);
            form.AddField("token", SingleTonBase<MainGameData>.Instance.Token);
            form.AddField("name", name);
            form.AddField("idNumber", idNum);
            form.AddField("force", 1);
            // The coroutine belongs to mono, so if that object is destroyed or deactivated before
            // the reply arrives, the coroutine stops and requestResult is never called.
            mono.StartCoroutine(Post(url, form, requestResult));
        }

        /// <summary>
        /// 查询认证请求
        /// </summary>
        /// <param name="mono"></param>
        /// <param name="name"></param>
        /// <param name="idNum"></param>
        /// <param name="requestResult"></param>
        public static void QueryRequest(
            MonoBehaviour mono,
            string name,
            string idNum,
            System.Action<bool, string> requestResult
        )
        {
            var url = SingleTonBase<MainGameData>.Instance._lanmerixApiBase + urlQueryBase;
            DebugUtil.Log("/QueryRequest()  url：" + url);
            var form = new WWWForm();
            form.AddField("app", GameVersion.App);
            form.AddField("id", SingleTonBase<MainGameData>.Instance.Uuid);
            form.AddField("token", SingleTonBase<MainGameData>.Instance.Token);
            form.AddField("name", name);
            form.AddField("idNumber", idNum);
            form.AddField("force", 1);
            mono.StartCoroutine(Post(url, form, requestResult));
        }

        static IEnumerator Post(string url, WWWForm form, System.Action<bool, string> result)
        {
            var request = UnityWebRequest.Post(url, form);
            yield return request.SendWebRequest();
            // Any error that UnityWebRequest reports here yields (false, null), so callers get no
            // message text on network or HTTP failures.
            if (!string.IsNullOrEmpty(request.error))
            {
                DebugUtil.Log("request.error：" + request.error);
                result?.Invoke(false, null);
            }
            else
            {
                // JsonUtility fills only the fields whose names match JSON keys. The status must
                // hold integer text, because int.Parse throws otherwise and the coroutine ends
                // before result is called.
                var r = JsonUtility.FromJson<ServerResponse>(request.downloadHandler.text);
                var msg = "";
                var isSuccess = false;
                // Statuses 0 and 200 give (true, ""). Codes 6001 to 6005 give false with a Chinese
                // explanation, so "6004" gives (false, "验证中"). Any other code keeps the defaults,
                // (false, "").
                switch (int.Parse(r.status))
                {
                    case 0:
                    case 200:
                        // 认证成功
                        isSuccess = true;
                        break;
                    case 6001:
                        // 平台不支持
                        msg = "平台不支持验证";
                        isSuccess = false;
                        break;
                    case 6002:
                        // 已认证成功
                        msg = "此前已经认证成功";
                        isSuccess = false;
                        break;
                    case 6003:
                        // 认证失败
                        msg = "验证失败，请输入真实信息，或稍后再试！";
                        // isSuccess is not set here, so it keeps its initial false.
                        break;
                    case 6004:
                        // 认证中
                        msg = "验证中";
                        isSuccess = false;
                        break;
                    case 6005:
                        // 未认证
                        msg = "尚未验证";
                        isSuccess = false;
                        break;
                }
                result?.Invoke(isSuccess, msg);
            }
            // The request is disposed after the callback has run, on both the error path and the
            // success path.
            request.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// Plain string fields for a verification payload; the timestamp is text in the format its
    /// comment gives, not a DateTime.
    /// </summary>
    public class HumanInfo
    {
        /// <summary>
        /// 密钥key，根据业务申请
        /// </summary>
        public string secretId;

        /// <summary>
        /// 业务id，根据业务申请
        /// </summary>
        public string businessId;

        /// <summary>
        /// 业务版本
        /// </summary>
        public string version;

        /// <summary>
        /// 时间戳格式yyyy-MM-ddTHH:mm:ssZ
        /// </summary>
        public string timestamp;

        /// <summary>
        /// 业务随机数
        /// </summary>
        public string nonce;

        /// <summary>
        /// 姓名
        /// </summary>
        public string name;

        /// <summary>
        /// 身份证号
        /// </summary>
        public string cardNo;

        /// <summary>
        /// 客户端业务唯一标识id
        /// </summary>
        public string dataId;
    }

    /// <summary>
    /// Target of JsonUtility.FromJson in Post: keys missing from the reply leave their fields null,
    /// and Post reads only status.
    /// </summary>
    public class ServerResponse
    {
        public string data;
        public string error;
        public string message;
        public string path;
        public string status;
        public string timestamp;
        public string trace;
    }
}
