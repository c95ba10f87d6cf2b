// Stand-in for the engine's web requests (UnityEngine.WWW, WWWForm, UnityEngine.Networking): real HTTP
// through HttpClient, made when the request is created or sent, so it is done when yielded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Every request blocks the calling thread until the reply arrives or ten seconds pass, unlike
    /// Unity's WWW and UnityWebRequest, which download in the background while the caller waits by
    /// yielding.
    /// </summary>
    internal static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal static (long status, byte[] body, string error) Send(string url, byte[] form, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null)
                {
                    request.Content = new ByteArrayContent(form);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                foreach (var header in headers ?? new Dictionary<string, string>())
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using var response = client.Send(request);
                byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                long status = (long)response.StatusCode;
                return (status, body, status >= 400 ? $"HTTP/1.1 {status} {response.ReasonPhrase}" : null);
            }
            catch (Exception e)
            {
                return (0, new byte[0], e.GetBaseException().Message);
            }
        }

        internal static byte[] Encode(IEnumerable<KeyValuePair<string, string>> fields) =>
            Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? ""))));
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data => Http.Encode(fields);
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] body;
        public readonly string error;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            (_, body, error) = Http.Send(url, postData, headers);
        }

        public override bool keepWaiting => false;
        public bool isDone => true;
        public string text => Encoding.UTF8.GetString(body);
        /// <summary>The downloaded image, or a blank texture when the download failed, as the engine gives.</summary>
        public Texture2D texture => new Texture2D { name = error == null ? "downloaded" : "blank", data = error == null ? body : new byte[0] };
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        readonly byte[] form;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError => responseCode == 0 && error != null;
        public bool isHttpError => responseCode >= 400;

        UnityWebRequest(string url, byte[] form) { this.url = url; this.form = form; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, null);
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields) => new UnityWebRequest(uri, Http.Encode(formFields));

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var (status, body, failure) = Http.Send(url, form, headers);
            responseCode = status;
            error = failure;
            downloadHandler.text = Encoding.UTF8.GetString(body);
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>
        /// Does nothing, unlike Unity, where Dispose releases the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
