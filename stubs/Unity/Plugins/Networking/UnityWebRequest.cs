// Stand-in for Unity's UnityWebRequest (with its upload and download handlers and the operation that
// SendWebRequest returns): a real HTTP request made with HttpClient.
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private HttpCall call;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            var request = new UnityWebRequest(uri, "PUT");
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(bodyData));
            request.downloadHandler = new DownloadHandlerBuffer();
            return request;
        }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public bool isDone { get { return call != null && call.isDone; } }
        public bool isNetworkError { get { return isDone && call.isNetworkError; } }
        public bool isHttpError { get { return isDone && !call.isNetworkError && call.responseCode >= 400; } }
        public string error { get { return isDone ? call.error : null; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            string contentType = uploadHandler != null ? uploadHandler.contentType : null;
            // Each call starts a new request here, unlike Unity, which throws if the request has
            // already been sent.
            call = new HttpCall(method, url, body, contentType, null);
            if (downloadHandler != null)
            {
                downloadHandler.call = call;
            }
            return new UnityWebRequestAsyncOperation(this);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone { get { return webRequest.isDone; } }

        /// <summary>
        /// Progress jumps straight from 0 to 1 when the request finishes, while Unity's also
        /// reports the fractions in between.
        /// </summary>
        public override float progress { get { return webRequest.isDone ? 1f : 0f; } }
    }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
            contentType = "application/octet-stream";
        }
    }

    public abstract class DownloadHandler
    {
        internal HttpCall call;

        public string text { get { return call != null && call.isDone ? Encoding.UTF8.GetString(call.data) : null; } }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
