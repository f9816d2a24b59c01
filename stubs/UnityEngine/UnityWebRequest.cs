// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking) over HttpClient: the request runs to its end
// when SendWebRequest is called, so the operation it returns is already done and a coroutine yielding it
// resumes in the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends each request on one shared HttpClient and reads the whole reply into the download
    /// handler, turning any thrown exception into isNetworkError and error.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here times out after 30 seconds, whereas Unity's requests have no timeout
        /// unless one is set.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        readonly string url, method;
        long responseCode;

        public UploadHandlerRaw uploadHandler { get; set; }
        public DownloadHandlerBuffer downloadHandler { get; set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public AsyncOperation SendWebRequest()
        {
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method), url);
                if (uploadHandler != null) message.Content = new ByteArrayContent(uploadHandler.data);
                foreach (var h in headers)
                {
                    if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        message.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
                    else message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                using (HttpResponseMessage response = client.Send(message))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
            }
            return new AsyncOperation();
        }

        public void Dispose() { }
    }

    public class UploadHandlerRaw
    {
        internal readonly byte[] data;
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandlerBuffer
    {
        public byte[] data { get; internal set; }
        public string text => Encoding.UTF8.GetString(data);
    }
}
