// Stand-in for the Unity engine: download, upload and certificate handlers of UnityWebRequest.
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        private byte[] bytes;

        public virtual byte[] data { get { return bytes; } }
        public virtual string text { get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); } }
        public bool isDone { get; private set; }

        // Called from the request's worker thread with the whole body.
        internal virtual void Receive(byte[] body)
        {
            bytes = body;
            isDone = true;
        }

        public virtual void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private readonly bool readable;
        private Texture2D tex;

        public DownloadHandlerTexture(bool readable) { this.readable = readable; }

        // Made on first use (main thread): a blank texture standing for the downloaded image.
        public Texture2D texture
        {
            get
            {
                if (tex == null && data != null) tex = new Texture2D(2, 2);
                return tex;
            }
        }
    }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }

        public virtual void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public class CertificateHandler : IDisposable
    {
        protected internal virtual bool ValidateCertificate(byte[] certificateData)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }
}
