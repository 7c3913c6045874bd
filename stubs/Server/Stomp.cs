// Stand-in for the chat broker: STOMP 1.2 over ASP.NET Core WebSockets (CONNECT, SUBSCRIBE, UNSUBSCRIBE, SEND, DISCONNECT; MESSAGE out).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace StandInServer
{
    public static class Stomp
    {
        private class Conn
        {
            public WebSocket Socket;
            public readonly SemaphoreSlim SendLock = new SemaphoreSlim(1, 1);
            public readonly Dictionary<string, string> Subs = new Dictionary<string, string>(); // id -> destination
            public bool Connected;
        }

        private static readonly List<Conn> Conns = new List<Conn>();
        private static long messageId;

        public static async Task Serve(HttpContext ctx)
        {
            if (!ctx.WebSockets.IsWebSocketRequest)
            {
                await Program.Text(ctx, "STOMP over WebSocket only", status: 400);
                return;
            }
            var conn = new Conn { Socket = await ctx.WebSockets.AcceptWebSocketAsync() };
            lock (Conns) Conns.Add(conn);
            var buffer = new byte[8192];
            var text = new StringBuilder();
            try
            {
                while (conn.Socket.State == WebSocketState.Open)
                {
                    var bytes = new List<byte>();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await conn.Socket.ReceiveAsync(buffer, CancellationToken.None);
                        if (r.MessageType == WebSocketMessageType.Close) goto closed;
                        bytes.AddRange(buffer.Take(r.Count));
                    }
                    while (!r.EndOfMessage);
                    text.Append(Encoding.UTF8.GetString(bytes.ToArray()));
                    // Frames end with NUL; a frame may span messages, newlines between frames are heart-beats.
                    string all = text.ToString();
                    int start = 0, nul;
                    // Frames are cut at the first NUL only, and a content-length header from the
                    // client is ignored, so unlike STOMP 1.2 a body cannot carry NUL octets.
                    while ((nul = all.IndexOf('\0', start)) >= 0)
                    {
                        string frame = all.Substring(start, nul - start).TrimStart('\r', '\n');
                        start = nul + 1;
                        if (frame.Length > 0 && !await Handle(conn, frame)) goto closed;
                    }
                    text.Clear().Append(all.Substring(start).TrimStart('\r', '\n'));
                }
            closed:;
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                lock (Conns) Conns.Remove(conn);
                if (conn.Socket.State == WebSocketState.Open || conn.Socket.State == WebSocketState.CloseReceived)
                {
                    try { await conn.Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "bye", CancellationToken.None); } catch (Exception) { }
                }
            }
        }

        /// <summary>Handles one frame; false ends the connection.</summary>
        private static async Task<bool> Handle(Conn conn, string frame)
        {
            int split = frame.IndexOf("\n\n", StringComparison.Ordinal);
            string head = split < 0 ? frame : frame.Substring(0, split);
            string body = split < 0 ? "" : frame.Substring(split + 2);
            var lines = head.Replace("\r", "").Split('\n');
            string command = lines[0];
            var h = new Dictionary<string, string>();
            foreach (var line in lines.Skip(1))
            {
                int c = line.IndexOf(':');
                // Header unescaping runs on every frame here, CONNECT included, whereas STOMP 1.2
                // leaves CONNECT and CONNECTED headers unescaped; as in the standard, the first of
                // repeated headers wins.
                if (c > 0 && !h.ContainsKey(Unescape(line.Substring(0, c)))) h[Unescape(line.Substring(0, c))] = Unescape(line.Substring(c + 1));
            }
            if (command != "CONNECT" && command != "STOMP" && !conn.Connected)
            {
                await Send(conn, "ERROR", new Dictionary<string, string> { ["message"] = "not connected" }, "");
                return false;
            }
            switch (command)
            {
                case "CONNECT":
                case "STOMP":
                    conn.Connected = true;
                    // Any CONNECT is accepted without looking at accept-version or host, unlike
                    // STOMP 1.2, where the server picks the version from accept-version and
                    // answers ERROR when none matches.
                    await Send(conn, "CONNECTED", new Dictionary<string, string> { ["version"] = "1.2", ["heart-beat"] = "0,0", ["server"] = "stand-in" }, "");
                    return true;
                case "SUBSCRIBE":
                    if (!h.TryGetValue("id", out var id) || !h.TryGetValue("destination", out var dest))
                    {
                        await Send(conn, "ERROR", new Dictionary<string, string> { ["message"] = "SUBSCRIBE needs id and destination" }, "");
                        return false;
                    }
                    lock (conn.Subs) conn.Subs[id] = dest;
                    break;
                case "UNSUBSCRIBE":
                    lock (conn.Subs) conn.Subs.Remove(h.GetValueOrDefault("id", ""));
                    break;
                case "SEND":
                    await Publish(h.GetValueOrDefault("destination", ""), body, h.GetValueOrDefault("content-type", "text/plain"));
                    break;
                case "DISCONNECT":
                    if (h.TryGetValue("receipt", out var rc))
                        await Send(conn, "RECEIPT", new Dictionary<string, string> { ["receipt-id"] = rc }, "");
                    return false;
                // ACK, NACK, BEGIN, COMMIT and ABORT, which STOMP 1.2 defines, land here and end
                // the connection; an ack header on SUBSCRIBE is also ignored.
                default:
                    await Send(conn, "ERROR", new Dictionary<string, string> { ["message"] = "unknown command " + command }, "");
                    return false;
            }
            if (h.TryGetValue("receipt", out var receipt))
                await Send(conn, "RECEIPT", new Dictionary<string, string> { ["receipt-id"] = receipt }, "");
            return true;
        }

        /// <summary>Sends a MESSAGE frame to every subscription of the destination; returns how many got it.</summary>
        public static async Task<int> Publish(string destination, string body, string contentType)
        {
            var targets = new List<(Conn, string)>();
            lock (Conns)
            {
                foreach (var c in Conns)
                    lock (c.Subs) targets.AddRange(c.Subs.Where(s => s.Value == destination).Select(s => (c, s.Key)));
            }
            int n = 0;
            foreach (var (c, sub) in targets)
            {
                var h = new Dictionary<string, string>
                {
                    ["subscription"] = sub,
                    ["message-id"] = Interlocked.Increment(ref messageId).ToString(),
                    ["destination"] = destination,
                    ["content-type"] = contentType,
                    ["content-length"] = Encoding.UTF8.GetByteCount(body).ToString(),
                };
                if (await Send(c, "MESSAGE", h, body)) n++;
            }
            return n;
        }

        private static async Task<bool> Send(Conn c, string command, Dictionary<string, string> headers, string body)
        {
            var sb = new StringBuilder(command).Append('\n');
            foreach (var kv in headers) sb.Append(Escape(kv.Key)).Append(':').Append(Escape(kv.Value)).Append('\n');
            sb.Append('\n').Append(body).Append('\0');
            var data = Encoding.UTF8.GetBytes(sb.ToString());
            await c.SendLock.WaitAsync();
            try
            {
                if (c.Socket.State != WebSocketState.Open) return false;
                await c.Socket.SendAsync(data, WebSocketMessageType.Text, true, CancellationToken.None);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                c.SendLock.Release();
            }
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace(":", "\\c");

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 >= s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                // Undefined escapes such as \t pass through as the bare character, whereas STOMP
                // 1.2 treats them as a fatal protocol error.
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'c' ? ':' : c);
            }
            return sb.ToString();
        }
    }
}
