// Stand-in for the Unity engine: UnityWebRequest over HttpClient, with GAME_URL_MAP rewriting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        private static readonly HttpRequestOptionsKey<CertificateHandler> CertKey = new HttpRequestOptionsKey<CertificateHandler>("cert");
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler
        {
            UseCookies = false,
            ServerCertificateCustomValidationCallback = (msg, cert, chain, errors) =>
            {
                CertificateHandler handler;
                return msg.Options.TryGetValue(CertKey, out handler) ? handler.ValidateCertificate(cert.RawData) : errors == SslPolicyErrors.None;
            },
        }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> responseHeaders;
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private Task task;

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public Result result { get; private set; }
        public bool isDone { get { return task != null && task.IsCompleted; } }

        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
        }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }
        public UnityWebRequest(string url, string method) : this(url, method, null, null) { }
        public UnityWebRequest(Uri uri, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(uri.OriginalString, method, downloadHandler, uploadHandler) { }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(formData.data);
            upload.contentType = "application/x-www-form-urlencoded";
            UnityWebRequest req = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
            foreach (KeyValuePair<string, string> h in formData.headers) req.SetRequestHeader(h.Key, h.Value);
            return req;
        }

        /// <summary>
        /// Any name is stored here, even null, empty or a header the client may not set, unlike
        /// Unity, which throws an ArgumentException for these.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        public string GetResponseHeader(string name)
        {
            string v;
            return responseHeaders != null && responseHeaders.TryGetValue(name, out v) ? v : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call only returns another operation for the same running request, unlike
            // Unity, which throws because the request has already been sent.
            if (task == null)
            {
                result = Result.InProgress;
                Interlocked.Increment(ref EngineHost.webRequestsInFlight);
                task = Task.Run(async () =>
                {
                    try { await Run().ConfigureAwait(false); }
                    finally { Interlocked.Decrement(ref EngineHost.webRequestsInFlight); }
                });
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose()
        {
            if (task != null && !task.IsCompleted) cancel.Cancel();
            if (disposeDownloadHandlerOnDispose && downloadHandler != null) downloadHandler.Dispose();
            if (disposeUploadHandlerOnDispose && uploadHandler != null) uploadHandler.Dispose();
            certificateHandler?.Dispose();
        }

        // GAME_URL_MAP "from=to;from=to": a URL starting with "from" goes to "to" + the rest.
        public static string MapUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return url;
            if (!url.Contains("://")) url = "http://" + url;
            string map = Environment.GetEnvironmentVariable("GAME_URL_MAP");
            if (string.IsNullOrEmpty(map)) return url;
            foreach (string pair in map.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0) continue;
                string from = pair.Substring(0, eq).Trim();
                if (url.StartsWith(from, StringComparison.OrdinalIgnoreCase))
                    return pair.Substring(eq + 1).Trim() + url.Substring(from.Length);
            }
            return url;
        }

        private async Task Run()
        {
            using (CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancel.Token))
            {
                if (timeout > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeout));
                try
                {
                    // The URL goes through MapUrl here, so GAME_URL_MAP can send it to another
                    // host; Unity sends the URL as set.
                    HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method ?? kHttpVerbGET), MapUrl(url));
                    if (certificateHandler != null) msg.Options.Set(CertKey, certificateHandler);
                    if (uploadHandler != null && uploadHandler.data != null)
                    {
                        msg.Content = new ByteArrayContent(uploadHandler.data);
                        msg.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(uploadHandler.contentType ?? "application/octet-stream");
                    }
                    foreach (KeyValuePair<string, string> h in requestHeaders)
                    {
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                        {
                            msg.Content.Headers.Remove(h.Key);
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using (HttpResponseMessage resp = await client.SendAsync(msg, cts.Token).ConfigureAwait(false))
                    {
                        byte[] body = await resp.Content.ReadAsByteArrayAsync(cts.Token).ConfigureAwait(false);
                        Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers.Concat(resp.Content.Headers))
                            headers[h.Key] = string.Join(", ", h.Value);
                        responseHeaders = headers;
                        responseCode = (long)resp.StatusCode;
                        downloadHandler?.Receive(body);
                        if (responseCode >= 400)
                        {
                            error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                            result = Result.ProtocolError;
                        }
                        else
                        {
                            result = Result.Success;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    error = cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
                    result = Result.ConnectionError;
                }
                catch (Exception)
                {
                    error = "Cannot connect to destination host";
                    result = Result.ConnectionError;
                }
            }
        }
    }
}
