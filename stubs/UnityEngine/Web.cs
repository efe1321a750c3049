// Stand-in for the Unity engine's WWW and UnityWebRequest (UnityEngine, UnityEngine.Networking), written for this project from their callers.
// Downloads run on a background task: file:// from disk, http(s) through HttpClient. Host.WebHosts maps a host name
// to "127.0.0.1:PORT" like a hosts file; other hosts are not reached (no network), they fail as unresolved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Each request runs as a background task that is added to Host.webTasks and finishes as one
    /// WebResponse. WWW blocks on that task when a result property is read. UnityWebRequest copies
    /// the body into its download handler and reports nothing until the task has finished.
    /// Connection failures set networkError, while HTTP status 400 and above sets only error.
    /// </summary>
    internal sealed class WebResponse
    {
        public byte[] data = new byte[0];
        public string error;
        public bool networkError;
        public long code;
        public string status;
        public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    internal static class WebClient
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.All })
        {
            // Every request gives up after ten seconds and reports a timeout error, whereas
            // Unity's requests have no timeout unless one is set.
            Timeout = TimeSpan.FromSeconds(10)
        };

        internal static Task<WebResponse> Send(string method, string url, byte[] body, Dictionary<string, string> headers)
        {
            Task<WebResponse> task = Task.Run(() => SendAsync(method, url, body, headers));
            Host.webTasks.Add(task);
            return task;
        }

        static async Task<WebResponse> SendAsync(string method, string url, byte[] body, Dictionary<string, string> headers)
        {
            WebResponse r = new WebResponse();
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring(5));
                while (path.StartsWith("//"))
                {
                    path = path.Substring(1);
                }
                if (File.Exists(path))
                {
                    r.data = await File.ReadAllBytesAsync(path);
                    r.code = 200;
                }
                else
                {
                    r.error = "Cannot connect to destination host";
                    r.networkError = true;
                }
                return r;
            }
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                r.error = "Malformed URL";
                r.networkError = true;
                return r;
            }
            string mapped;
            if (Host.WebHosts.TryGetValue(uri.Host, out mapped))
            {
                uri = new Uri("http://" + mapped + uri.PathAndQuery);
            }
            else if (uri.Host != "localhost" && uri.Host != "127.0.0.1")
            {
                r.error = "Cannot resolve destination host";
                r.networkError = true;
                return r;
            }
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), uri);
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    r.code = (long)response.StatusCode;
                    r.status = "HTTP/1.1 " + r.code + " " + response.ReasonPhrase;
                    r.headers["STATUS"] = r.status;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                    {
                        r.headers[h.Key] = string.Join(", ", h.Value);
                    }
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
                    {
                        r.headers[h.Key] = string.Join(", ", h.Value);
                    }
                    r.data = await response.Content.ReadAsByteArrayAsync();
                    if (r.code >= 400)
                    {
                        r.error = r.status;
                    }
                }
            }
            catch (TaskCanceledException)
            {
                r.error = "Request timeout";
                r.networkError = true;
            }
            catch (Exception)
            {
                r.error = "Cannot connect to destination host";
                r.networkError = true;
            }
            return r;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<WebResponse> task;
        public readonly string url;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = WebClient.Send(postData == null ? "GET" : "POST", url, postData, headers);
        }

        WebResponse Response
        {
            get { return task.Result; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public string error
        {
            get { return Response.error == null ? null : Response.error.Replace("HTTP/1.1 ", ""); }
        }

        public byte[] bytes
        {
            get { return Response.data; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(Response.data).TrimStart('\uFEFF'); }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return Response.headers; }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(Response.data);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            tex.LoadImage(Response.data);
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity's Dispose releases the request's native
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] bytes = new byte[0];

        public byte[] data
        {
            get { return bytes; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }

        /// <summary>
        /// This stub never updates progress, unlike Unity, which advances it while the request
        /// runs.
        /// </summary>
        public override bool isDone
        {
            get { return webRequest.isDone; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        public string url;
        public string method;
        public DownloadHandler downloadHandler;
        Task<WebResponse> task;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest r = new UnityWebRequest(uri, "GET");
            r.downloadHandler = new DownloadHandlerBuffer();
            return r;
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, "HEAD");
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task<WebResponse> sent = WebClient.Send(method, url, null, null);
            task = sent.ContinueWith(t =>
            {
                if (downloadHandler != null)
                {
                    downloadHandler.bytes = t.Result.data;
                }
                return t.Result;
            });
            Host.webTasks.Add(task);
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            op.webRequest = this;
            return op;
        }

        WebResponse Response
        {
            get { return task != null && task.IsCompleted ? task.Result : null; }
        }

        public bool isDone
        {
            get { return Response != null; }
        }

        public string error
        {
            get { return Response == null ? null : Response.error; }
        }

        public bool isNetworkError
        {
            get { return Response != null && Response.networkError; }
        }

        public bool isHttpError
        {
            get { return Response != null && !Response.networkError && Response.code >= 400; }
        }

        public Result result
        {
            get
            {
                if (Response == null)
                {
                    return Result.InProgress;
                }
                // DataProcessingError is never returned in this stub, unlike Unity, where a
                // failing download handler gives it.
                return isNetworkError ? Result.ConnectionError : isHttpError ? Result.ProtocolError : Result.Success;
            }
        }

        /// <summary>
        /// Does nothing here, whereas Unity's Dispose frees the request and its handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
