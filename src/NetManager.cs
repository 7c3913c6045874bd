/*
 * Sends protobuf messages to the game server as HTTP POSTs and keeps an estimate of server time. A
 * scene-persistent instance, created on first access, holds the base Url, the token and the ids
 * set by Init. SendMessageToServer starts a coroutine that posts the message bytes to Url plus the
 * command path with Basic authorization, then dispatches on the status code. ServerTime is taken
 * from each reply's Date header and moved forward between replies by Update. Any status other than
 * 200 or 400 marks the manager disconnected and raises NetDisconnected.
 */
using Google.Protobuf;
using Proto.Cat;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class NetManager : MonoBehaviour
{
    /// <summary>
    /// In seconds, the unit UnityWebRequest.timeout uses.
    /// </summary>
    private readonly int timeout = 10;
    private bool disConnect = false;
    public bool IsDisconnect => disConnect;
    private static NetManager _instance;
    public static DateTime ServerTime { get; private set; }//毫秒为单位
    public string Token { get; private set; }
    public string Uuid { get; set; }
    string Url { get; set; }

    public string CharId { get; set; }
    public static NetManager Instance
    {
        get
        {
            // The host object is created on first access, but Init must still run before sending
            // so that Url and the credentials are set.
            if (_instance == null)
            {
                GameObject gameObject = new GameObject();
                _instance = gameObject.AddComponent<NetManager>();
                gameObject.name = "NetManager";
                DontDestroyOnLoad(gameObject);
            }
            return _instance;
        }
    }
    static int messageNum = 0;
    /// <summary>
    /// Every set raises OnMessageNumChange, including a reset to zero.
    /// </summary>
    public static int MessageNum
    {
        get => messageNum;
        private set
        {
            messageNum = value;
            OnMessageNumChange?.Invoke(messageNum);
        }
    }
    public static event Action<int> OnMessageNumChange;

    public void Reset()
    {
        MessageNum = 0;
    }

    /// <summary>
    /// Clears the disconnected flag; nothing else in this class sets it back to false.
    /// </summary>
    public void Init(string token, string uuid, string url)
    {
        disConnect = false;
        Token = token;
        Uuid = uuid;
        Url = url;
        MessageNum = 0;
    }
    private void OnDestroy()
    {
        _instance = null;
    }
    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="cmd">命令</param>
    /// <param name="message">消息体</param>
    public void SendMessageToServer(string cmd, IMessage message, Action<UnityWebRequest> handler, Action errorcallback = null)
    {
        StartCoroutine(SendMessage(cmd, message, handler, errorcallback, messageLock: true));
    }
    IEnumerator SendMessage(string cmd, IMessage message, Action<UnityWebRequest> handler, Action errorcallback = null, bool messageLock = true)
    {
        if (!messageLock)
            MessageNum++;
        // An empty message leaves uploadHandler null, so the POST has no body.
        byte[] data = message.ToByteArray();
        DebugUtil.Log(string.Format("<color=#41FF00>{0}:消息发送:</color>", DateTime.Now) + Url + cmd);
        UnityWebRequest request = new UnityWebRequest(Url + cmd, "POST")
        {
            timeout = timeout,
            uploadHandler = data.Length == 0 ? null : new UploadHandlerRaw(data),
            downloadHandler = new DownloadHandlerBuffer()
        };
        SetHeaderOfAuthorization(cmd, request);
        request.SetRequestHeader("Accept", "application/x-protobuf");
        yield return request.SendWebRequest();
        if (!messageLock)
            MessageNum--;
        // The server clock is resynced from every reply's Date header, which is why Update only
        // needs to advance it between replies; a failed request has none and keeps the estimate.
        string date = request.GetResponseHeader("Date");
        if (date != null)
            ServerTime = Convert.ToDateTime(date).ToUniversalTime();
        // 200 goes to handler and 400 goes to errorcallback, and neither counts as a disconnect.
        // Every other code, including 0 for a request that got no reply, is treated as a lost
        // connection.
        if (request.responseCode == 200 || request.responseCode == 400)
        {
            DebugUtil.Log(string.Format("<color=#0049FF>{0}:收到消息：</color>", DateTime.Now) + Url + cmd);
            if (request.responseCode == 200)
            {
                handler(request);
            }
            else
            {
                errorcallback?.Invoke();
            }
        }
        else
        {
            DebugUtil.LogError(string.Format("<color=#FF0033>{0}:消息发送异常：</color>", DateTime.Now) + Url + cmd + "  error:" + request.error + " responseCode:" + request.responseCode);
            QUAVENOR.Framework.EventManager.SendEvent(QUAVENOR.Framework.EventType.NetDisconnected);
            disConnect = true;
            errorcallback?.Invoke();
        }
        // Disposed after the callbacks return, so handlers must read downloadHandler data before
        // returning.
        request.Dispose();
    }

    /// <summary>
    /// Login gets no header. Random-name and create-character send Uuid in place of CharId, and the
    /// header value is Basic followed by base64 of id:Token.
    /// </summary>
    private void SetHeaderOfAuthorization(string cmd, UnityWebRequest request)
    {
        if (cmd == Constant.CMD_ACCOUNT_LOGIN) return;
        string charId = CharId;
        if (cmd == Constant.CMD_PLAYER_RANDOM_NAME || cmd == Constant.CMD_PLAYER_CREATE_CHARACTOR)
            charId = Uuid;
        byte[] data = Encoding.Default.GetBytes($"{charId}:{Token}");
        string base64 = Convert.ToBase64String(data);
        request.SetRequestHeader("Authorization", $"Basic {base64}");
    }
    /// <summary>
    /// Real time is added once more than a second has gathered, so ServerTime moves in steps of
    /// just over a second and is not affected by Time.timeScale.
    /// </summary>
    float timeCount = 0;
    private void Update()
    {
        timeCount += UnityEngine.Time.unscaledDeltaTime;
        if (timeCount > 1)
        {
            ServerTime = ServerTime.AddSeconds(timeCount);
            timeCount = 0;
        }
    }
}
