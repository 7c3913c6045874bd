// Stand-in for the Unity engine: WWWForm (fields sent as application/x-www-form-urlencoded).
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public Dictionary<string, string> headers
        {
            // The content type is fixed here, whereas Unity switches to multipart/form-data once
            // binary data is added.
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value ?? ""));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }
}
