// Stand-in for Unity's WWW: a real HTTP request (GET, or POST of a form or of bytes with headers)
// that a coroutine yields until it is done.
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's WWW, whose Dispose stops a download still in progress, nothing here aborts
    /// the request.
    /// </summary>
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        private readonly HttpCall call;
        private Texture2D loadedTexture;

        public WWW(string url)
        {
            call = new HttpCall("GET", url, null, null, null);
        }

        public WWW(string url, WWWForm form)
        {
            call = new HttpCall("POST", url, form.data, WWWForm.ContentType, null);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            call = new HttpCall(postData == null ? "GET" : "POST", url, postData, "application/x-www-form-urlencoded", headers);
        }

        public override bool keepWaiting { get { return !call.isDone; } }

        public string error { get { return call.isDone ? call.error : null; } }

        public string text { get { return call.isDone ? Encoding.UTF8.GetString(call.data) : string.Empty; } }

        // Images are not decoded: the texture is a blank one.
        public Texture2D texture
        {
            get
            {
                if (loadedTexture == null)
                {
                    loadedTexture = new Texture2D(2, 2);
                }
                return loadedTexture;
            }
        }

        // The answer is held in managed memory: there is nothing else to release.
        public void Dispose()
        {
        }
    }
}
