// Stand-in for Unity's WWWForm: fields sent as application/x-www-form-urlencoded.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal const string ContentType = "application/x-www-form-urlencoded";

        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        /// <summary>
        /// Unity's WWWForm exposes data publicly; here it is internal, so only the stub's WWW reads
        /// it.
        /// </summary>
        internal byte[] data
        {
            get
            {
                var text = new StringBuilder();
                foreach (var pair in fields)
                {
                    if (text.Length > 0)
                    {
                        text.Append('&');
                    }
                    text.Append(WebUtility.UrlEncode(pair.Key)).Append('=').Append(WebUtility.UrlEncode(pair.Value));
                }
                return Encoding.UTF8.GetBytes(text.ToString());
            }
        }
    }
}
