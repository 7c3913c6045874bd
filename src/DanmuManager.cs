/*
 * Shows scrolling chat lines across a UI area and exchanges them with a server. Outgoing lines are
 * posted over HTTP by SendDanmu. Incoming ones arrive on a STOMP websocket subscription, where
 * MsgHandler parses and queues them. Update drains that queue at a fixed pace through Danmu, which
 * spawns a pooled Text and tweens it across the area. The connection follows the shared open flag:
 * OnEnable and the open/close event connect or disconnect, and Update retries a dropped connection
 * every two seconds while the flag is on.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Pool;
using NikitaTrubkin.StompClient;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using WebSocketSharp;

public class DanmuManager : SingleTonBase<DanmuManager>
{
    [SerializeField]
    private Text danmuText;
    [SerializeField]
    private RectTransform rTrans;
    /// <summary>
    /// Filled by MsgHandler from the socket's thread and drained in Update, so both sides lock on
    /// it.
    /// </summary>
    private Queue<string> danmuque = new Queue<string>();
    
    public void Danmu(string msg)
    {
        // A line dequeued while the feature is closed is dropped, not kept for later.
        if (!MainGameData.Instance.IsDanmuOpen)
        {
            return;
        }
        Text item = LeanPool.Spawn(danmuText,rTrans);
        item.text = msg;
        item.gameObject.SetActive(true);
        var rt = item.GetComponent<RectTransform>();
        // Starts at x = half the container width, at a random height within plus or minus half its
        // height.
        rt.localPosition = new Vector3(rTrans.rect.width*0.5f,rTrans.rect.height*Random.Range(-0.5f,0.5f),0);
        // Moves linearly for 5 seconds until the text is past the left side by its own width. For
        // example, container width 1000 and text width 200 go from 500 to -700. The Text then goes
        // back to the pool.
        rt.DOLocalMoveX(-rTrans.rect.width*0.5f-rt.rect.width, 5).SetEase(Ease.Linear).OnComplete(delegate
        {
            LeanPool.Despawn(item);
        });
    }

    private StompWebsocketClient socket;
    private float timeCount = 0;
    private bool connected = false;
    /// <summary>
    /// Builds the same JSON shape that MsgHandler parses. Nothing is shown locally here; the line
    /// only appears if it comes back through the subscription.
    /// </summary>
    public void SendDanmu(string rName,string msg)
    {
        var msgToS = new Message();
        msgToS.rName = rName;
        msgToS.content = msg;
        var v = JsonUtility.ToJson(msgToS);
        StartCoroutine(PostDanmu(v));
    }

    IEnumerator PostDanmu(string body)
    {
        WWWForm form = new WWWForm();
        form.AddField("app", QUAVENOR.Framework.GameVersion.App);
        form.AddField("id", MainGameData.Instance.Uuid);
        form.AddField("token", MainGameData.Instance.Token);
        // The destination prefix and part, together with the app field, are the same pieces that
        // make up the topic Connect subscribes to.
        form.AddField("destinationPrefix","/topic");
        form.AddField("destinationPart","danmu");
        form.AddField("payload",body);
        
        using (var req = UnityWebRequest.Post(MainGameData.Instance._lanmerixApiBase + "chat/send", form))
        {
            // The response is neither checked nor used.
            yield return req.SendWebRequest();
        }
    }
    
    private void OnEnable()
    {
        if (MainGameData.Instance.IsDanmuOpen)
        {
            Connect();
        }
        MainGameData.Instance.OnDanmuOpenOrClose += OnDanmuOpenOrClose;
    }

    private void OnDanmuOpenOrClose(bool isDanmuOpen)
    {
        if (isDanmuOpen)
        {
            Connect();
        }
        else
        {
            Disconnect();
        }
    }

    private void Connect()
    {
        // An existing live socket is kept, so repeated open events do not open a second
        // connection.
        if (connected && socket != null)
        {
            return;
        }
        var url = MainGameData.Instance._lanmerixApiBase.Replace("http", "ws") + "stomp";
        socket = new StompWebsocketClient(url);
        // Close and error both dispose and clear the socket and leave connected false, which is
        // what lets Update's retry reconnect.
        socket.OnClose+=(s,e)=>{
            Debug.LogError(s+" "+e.Reason);
            Disconnect();
        };
        
        socket.OnOpen+=(s,e)=>Debug.Log(s+" "+e);
        
        socket.OnError+=(s,e)=>{
            Debug.LogError(s+" "+e.Message);
            Disconnect();
        };
        
        socket.Connect(new Dictionary<string, string>());
        // A connect that failed at once has already dropped the socket, so Update retries later.
        if (socket == null)
        {
            return;
        }
        connected = true;
        
        var topic = "/topic/" + QUAVENOR.Framework.GameVersion.App + "/danmu";
        socket.Subscribe<string>(topic, new Dictionary<string, string>(), MsgHandler);
    }

    private void Disconnect()
    {
        socket?.Dispose();
        socket = null;
        connected = false;
    }

    private void OnDisable()
    {
        Disconnect();
        MainGameData.Instance.OnDanmuOpenOrClose -= OnDanmuOpenOrClose;
    }

    private void Update()
    {
        timeCount += Time.deltaTime;
        lock (danmuque)
        {
            // At most one line appears every 0.5 s, so three queued lines need about 1.5 s to all
            // show.
            if (timeCount > 0.5f && danmuque.Count>0)
            {
                timeCount = 0;
                Danmu(danmuque.Dequeue());
            }
        }
        // Retries only while the feature is open and no connection is held, once per 2 seconds of
        // accumulated time.
        if (!connected && MainGameData.Instance.IsDanmuOpen)
        {
            reTryTimeCount += Time.deltaTime;
            if (reTryTimeCount > 2)
            {
                reTryTimeCount = 0;
                connected = true;
                Connect();
            }
        }
    }
    private float reTryTimeCount;

    /// <summary>
    /// The field names are the JSON keys used both when sending and when parsing incoming messages.
    /// </summary>
    class Message
    {
        public string rName;
        public string content;
    }
    
    private void MsgHandler(object sender, string msg)
    {
        Debug.Log(msg);
        var m = JsonUtility.FromJson<Message>(msg);
        // Messages are queued rather than shown here so display is paced by Update; they arrive on
        // the socket's thread, so the queue is locked.
        lock (danmuque)
        {
            danmuque.Enqueue($"{m.rName}：{m.content}");
        }
    }
}
