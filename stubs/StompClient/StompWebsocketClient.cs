// Stand-in for the NikitaTrubkin STOMP client: STOMP 1.2 frames over WebSocketSharp, events posted to the main thread.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using WebSocketSharp;

namespace NikitaTrubkin.StompClient
{
    public class StompWebsocketClient : IDisposable
    {
        public event EventHandler OnOpen;
        public event EventHandler<CloseEventArgs> OnClose;
        public event EventHandler<ErrorEventArgs> OnError;

        private readonly WebSocket socket;
        private readonly object gate = new object();
        private readonly Dictionary<string, Action<string>> handlers = new Dictionary<string, Action<string>>();
        private readonly List<string> pending = new List<string>();
        private bool opened;
        private bool disposed;
        private int nextId;

        public StompWebsocketClient(string url)
        {
            socket = new WebSocket(url);
            socket.OnClose += (s, e) => Raise(() => OnClose?.Invoke(this, e));
            socket.OnError += (s, e) => Raise(() => OnError?.Invoke(this, e));
            socket.OnMessage += (s, e) => Receive(e.Data);
        }

        /// <summary>Opens the socket in the background; CONNECT goes first once it is open.</summary>
        public void Connect(IDictionary<string, string> headers)
        {
            var h = new Dictionary<string, string>(headers ?? new Dictionary<string, string>());
            h["accept-version"] = "1.2";
            if (!h.ContainsKey("host")) h["host"] = socket.Url.Host;
            if (!h.ContainsKey("heart-beat")) h["heart-beat"] = "0,0";
            SendFrame("CONNECT", h, "");
            // The library's ConnectAsync, and a reply that comes while its OnOpen handlers still run, use delegate
            // BeginInvoke, which .NET does not support. So the blocking connect gets a thread of its own, and the
            // frames go out only once Connect has returned.
            new System.Threading.Thread(() =>
            {
                socket.Connect();
                if (socket.ReadyState != WebSocketState.Open) return;
                List<string> frames;
                lock (gate)
                {
                    opened = true;
                    frames = new List<string>(pending);
                    pending.Clear();
                }
                foreach (var f in frames) socket.Send(f);
                Raise(() => OnOpen?.Invoke(this, EventArgs.Empty));
            }) { IsBackground = true }.Start();
        }

        /// <summary>MESSAGE bodies on the topic are read as JSON of T and handed to handler on the main thread.</summary>
        public void Subscribe<T>(string topic, IDictionary<string, string> headers, EventHandler<T> handler)
        {
            string id;
            lock (gate) id = "sub-" + nextId++;
            lock (gate)
            {
                handlers[id] = body =>
                {
                    T value = Decode<T>(body);
                    Raise(() => handler?.Invoke(this, value));
                };
            }
            var h = new Dictionary<string, string>(headers ?? new Dictionary<string, string>());
            h["id"] = id;
            h["destination"] = topic;
            h["ack"] = "auto";
            SendFrame("SUBSCRIBE", h, "");
        }

        public void Dispose()
        {
            lock (gate)
            {
                if (disposed) return;
                disposed = true;
                handlers.Clear();
            }
            try
            {
                if (socket.ReadyState == WebSocketState.Open)
                {
                    socket.Send(Frame("DISCONNECT", new Dictionary<string, string>(), ""));
                }
                new System.Threading.Thread(() => socket.Close()) { IsBackground = true }.Start();
            }
            catch (Exception)
            {
            }
        }

        private static T Decode<T>(string body)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(body);
            }
            catch (JsonException)
            {
                // A plain text body read as a string is the text itself.
                if (typeof(T) == typeof(string)) return (T)(object)body;
                throw;
            }
        }

        private void Raise(Action action)
        {
            lock (gate)
            {
                if (disposed) return;
            }
            EngineHost.Post(() =>
            {
                lock (gate)
                {
                    if (disposed) return;
                }
                action();
            });
        }

        private void SendFrame(string command, IDictionary<string, string> headers, string body)
        {
            string frame = Frame(command, headers, body);
            lock (gate)
            {
                if (disposed) return;
                if (!opened)
                {
                    pending.Add(frame);
                    return;
                }
            }
            socket.Send(frame);
        }

        private static string Frame(string command, IDictionary<string, string> headers, string body)
        {
            var sb = new StringBuilder(command).Append('\n');
            // STOMP 1.2 escapes header values in every frame but CONNECT.
            bool escape = command != "CONNECT";
            foreach (var kv in headers)
            {
                sb.Append(escape ? Escape(kv.Key) : kv.Key).Append(':').Append(escape ? Escape(kv.Value) : kv.Value).Append('\n');
            }
            return sb.Append('\n').Append(body).Append('\0').ToString();
        }

        private static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace(":", "\\c");
        }

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length)
                {
                    sb.Append(s[i]);
                    continue;
                }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'c' ? ':' : c);
            }
            return sb.ToString();
        }

        /// <summary>One WebSocket message may hold several frames and heart-beat newlines.</summary>
        private void Receive(string data)
        {
            if (data == null) return;
            int pos = 0;
            while (pos < data.Length)
            {
                while (pos < data.Length && (data[pos] == '\n' || data[pos] == '\r')) pos++;
                if (pos >= data.Length) break;
                int end = data.IndexOf('\0', pos);
                if (end < 0) end = data.Length;
                Handle(data.Substring(pos, end - pos));
                pos = end + 1;
            }
        }

        private void Handle(string frame)
        {
            int split = frame.IndexOf("\n\n", StringComparison.Ordinal);
            string head = split < 0 ? frame : frame.Substring(0, split);
            string body = split < 0 ? "" : frame.Substring(split + 2);
            string[] lines = head.Replace("\r", "").Split('\n');
            var headers = new Dictionary<string, string>();
            for (int i = 1; i < lines.Length; i++)
            {
                int c = lines[i].IndexOf(':');
                if (c <= 0) continue;
                string key = Unescape(lines[i].Substring(0, c));
                // STOMP 1.2: the first occurrence of a repeated header wins.
                if (!headers.ContainsKey(key)) headers[key] = Unescape(lines[i].Substring(c + 1));
            }
            if (lines[0] == "MESSAGE")
            {
                Action<string> handler = null;
                lock (gate)
                {
                    if (headers.TryGetValue("subscription", out var id)) handlers.TryGetValue(id, out handler);
                }
                handler?.Invoke(body);
            }
            else if (lines[0] == "ERROR")
            {
                Debug.LogError("STOMP ERROR " + (headers.TryGetValue("message", out var m) ? m : "") + " " + body);
            }
        }
    }
}
