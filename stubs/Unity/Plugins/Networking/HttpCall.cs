// Stand-in part of Unity's networking: one HTTP exchange made with HttpClient on a worker thread,
// shared by WWW and UnityWebRequest.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class HttpCall
    {
        private static readonly HttpClient Client = new HttpClient();

        private volatile bool done;

        public bool isDone { get { return done; } }
        public long responseCode { get; private set; }
        public byte[] data { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }

        public HttpCall(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers)
        {
            data = new byte[0];
            // Unity sends each request to the URL as given, but here GameApiHost.Redirect may
            // first point a game-server URL at another address.
            string target = GameApiHost.Redirect(url);
            Task.Run(() => Run(method, target, body, contentType, headers));
        }

        private async Task Run(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                }
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            contentType = header.Value;
                        }
                        else if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                        {
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }
                if (request.Content != null && !string.IsNullOrEmpty(contentType))
                {
                    request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                }

                using (HttpResponseMessage response = await Client.SendAsync(request).ConfigureAwait(false))
                {
                    data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    responseCode = (int)response.StatusCode;
                    if (!response.IsSuccessStatusCode)
                    {
                        error = responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            done = true;
        }
    }
}
