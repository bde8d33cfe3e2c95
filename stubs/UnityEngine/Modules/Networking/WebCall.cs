// Stand-in for Unity (internal): the transport under UnityWebRequest and WWW. One call runs on
// HttpClient (or reads a file: URL) in the background; the main thread polls Done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Runs one request in the background. Start creates a cancellation source, arms the timeout
    /// when TimeoutSeconds is positive, and runs RunAsync on the thread pool. RunAsync reads or
    /// writes a file: URL (or a rooted path) directly, and sends anything else through one shared
    /// HttpClient that keeps cookies and follows redirects across all calls. Exceptions become a
    /// Failure kind and a Unity-style error text. The finally block then sets Done and calls
    /// OnDone, so the polling thread should read the result fields only once Done is true. An Abort
    /// before Start ends the call at once.
    /// </summary>
    internal enum WebFailure { None, Connection, Protocol, DataProcessing }

    internal sealed class WebCall
    {
        static readonly CookieContainer s_Cookies = new CookieContainer();
        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
        {
            AllowAutoRedirect = true,
            MaxAutomaticRedirections = 32,
            UseCookies = true,
            CookieContainer = s_Cookies,
            AutomaticDecompression = DecompressionMethods.All,
            PooledConnectionIdleTimeout = TimeSpan.FromSeconds(30),
        }) { Timeout = Timeout.InfiniteTimeSpan };

        public string Url;
        public string Method = "GET";
        public byte[] Body;
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public int TimeoutSeconds;
        /// <summary>When set, the body is written to this file (DownloadHandlerFile) as well as kept.</summary>
        public string SaveToFile;
        /// <summary>Called on the worker thread once the call has ended.</summary>
        public Action OnDone;

        volatile bool m_Done;
        volatile bool m_Started;
        public bool Done => m_Done;

        public long ResponseCode;
        public byte[] Data;
        public Dictionary<string, string> ResponseHeaders;
        public string Error;
        public string StatusText;
        public WebFailure Failure;
        public long BytesDownloaded;
        public long ContentLength = -1;
        public long BytesUploaded;
        public string FinalUrl;

        CancellationTokenSource m_Cts;
        volatile bool m_Aborted;

        public float DownloadProgress
        {
            get
            {
                if (m_Done) return 1f;
                // 1 only once the call has ended (scripts wait for progress == 1 and then read the body).
                if (ContentLength > 0) return Mathf.Min(0.99f, (float)Interlocked.Read(ref BytesDownloaded) / ContentLength);
                return 0f;
            }
        }

        public float UploadProgress
        {
            get
            {
                if (m_Done) return 1f;
                if (Body == null || Body.Length == 0) return 0f;
                return Mathf.Min(0.99f, (float)Interlocked.Read(ref BytesUploaded) / Body.Length);
            }
        }

        public void Start()
        {
            if (m_Started) return;
            m_Started = true;
            m_Cts = new CancellationTokenSource();
            if (TimeoutSeconds > 0) m_Cts.CancelAfter(TimeSpan.FromSeconds(TimeoutSeconds));
            Task.Run(RunAsync);
        }

        public void Abort()
        {
            if (m_Done) return;
            m_Aborted = true;
            try { m_Cts?.Cancel(); } catch (ObjectDisposedException) { }
            if (!m_Started)
            {
                Fail(WebFailure.Connection, "Request aborted");
                m_Done = true;
                try { OnDone?.Invoke(); } catch { }
            }
        }

        void Fail(WebFailure f, string error)
        {
            Failure = f;
            Error = error;
        }

        async Task RunAsync()
        {
            try
            {
                string url = (Url ?? "").Trim();
                // A local path is read as a file; a URL without scheme is taken as http, as Unity does.
                if (url.IndexOf("://", StringComparison.Ordinal) < 0 && !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    url = Path.IsPathRooted(url) ? "file://" + (url.StartsWith("/") ? "" : "/") + url : "http://" + url;
                string localPath = LocalPathOf(url);
                // Unlike Unity, which contacts the host named in the URL, http and https URLs go
                // to the ProgramServer address when one is set, keeping only their path and query.
                if (localPath != null)
                    RunFile(localPath);
                else
                    await RunHttpAsync(ProgramServer.Apply(url)).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                Fail(WebFailure.Connection, m_Aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                Fail(WebFailure.Connection, e.InnerException is System.Net.Sockets.SocketException se && se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound
                    ? "Cannot resolve destination host" : "Cannot connect to destination host");
            }
            catch (UriFormatException)
            {
                Fail(WebFailure.Connection, "Cannot connect to destination host");
            }
            catch (InvalidOperationException)
            {
                Fail(WebFailure.Connection, "Cannot connect to destination host");
            }
            catch (Exception e)
            {
                Fail(WebFailure.Connection, e.Message);
            }
            finally
            {
                m_Done = true;
                try { m_Cts?.Dispose(); } catch { }
                try { OnDone?.Invoke(); } catch { }
            }
        }

        /// <summary>The file path of a file: URL (Unity's "file://" + escaped path forms), else null.</summary>
        internal static string LocalPathOf(string url)
        {
            if (url == null) return null;
            string u = url.Trim();
            if (!u.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return null;
            string p = u.Substring(5);
            p = Uri.UnescapeDataString(p);
            p = p.Replace('\\', '/');
            // Collapse the leading slashes of "file://", "file:///" and an escaped leading "/".
            int i = 0;
            while (i < p.Length && p[i] == '/') i++;
            string rest = p.Substring(i);
            if (rest.Length >= 2 && rest[1] == ':' && char.IsLetter(rest[0])) return rest; // Windows drive
            // "file://localhost/path"
            if (i == 2 && rest.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase)) rest = rest.Substring(10);
            return "/" + rest;
        }

        void RunFile(string path)
        {
            FinalUrl = Url;
            if (string.Equals(Method, "PUT", StringComparison.OrdinalIgnoreCase) && Body != null)
            {
                // PUT to a file: URL writes the body.
                File.WriteAllBytes(path, Body);
                BytesUploaded = Body.Length;
                Data = new byte[0];
                ResponseCode = 0;
                return;
            }
            if (!File.Exists(path))
            {
                Fail(WebFailure.Connection, "Cannot connect to destination host");
                return;
            }
            byte[] bytes = File.ReadAllBytes(path);
            ContentLength = bytes.Length;
            Interlocked.Exchange(ref BytesDownloaded, bytes.Length);
            Data = bytes;
            ResponseCode = 0;
            ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "Content-Length", bytes.Length.ToString() } };
            if (SaveToFile != null) WriteSaveFile(bytes);
        }

        void WriteSaveFile(byte[] bytes)
        {
            string dir = Path.GetDirectoryName(SaveToFile);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(SaveToFile, bytes);
        }

        async Task RunHttpAsync(string url)
        {
            CancellationToken ct = m_Cts.Token;
            using var req = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(Method) ? "GET" : Method.ToUpperInvariant()), url);
            if (Body != null && (Body.Length > 0 || !string.Equals(Method, "GET", StringComparison.OrdinalIgnoreCase)))
            {
                var content = new ByteArrayContent(Body);
                req.Content = content;
            }
            foreach (var kv in Headers)
            {
                if (kv.Value == null) continue;
                if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase) || kv.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    if (req.Content != null)
                    {
                        req.Content.Headers.Remove(kv.Key);
                        req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                    continue;
                }
                if (!req.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && req.Content != null)
                    req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
            }
            if (req.Content != null && req.Content.Headers.ContentType == null && !Headers.ContainsKey("Content-Type"))
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/octet-stream");

            using HttpResponseMessage resp = await s_Client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
            if (Body != null) Interlocked.Exchange(ref BytesUploaded, Body.Length);
            FinalUrl = resp.RequestMessage?.RequestUri?.ToString() ?? url;
            ResponseCode = (long)resp.StatusCode;
            StatusText = resp.ReasonPhrase;
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var h in resp.Headers) headers[h.Key] = string.Join(", ", h.Value);
            foreach (var h in resp.Content.Headers) headers[h.Key] = string.Join(", ", h.Value);
            Volatile.Write(ref ResponseHeaders, headers);
            ContentLength = resp.Content.Headers.ContentLength ?? -1;

            var ms = new MemoryStream(ContentLength > 0 && ContentLength < int.MaxValue ? (int)ContentLength : 4096);
            if (!string.Equals(Method, "HEAD", StringComparison.OrdinalIgnoreCase))
            {
                using Stream s = await resp.Content.ReadAsStreamAsync(ct).ConfigureAwait(false);
                byte[] buf = new byte[81920];
                int n;
                while ((n = await s.ReadAsync(buf, 0, buf.Length, ct).ConfigureAwait(false)) > 0)
                {
                    ms.Write(buf, 0, n);
                    Interlocked.Add(ref BytesDownloaded, n);
                }
            }
            Data = ms.ToArray();
            if (ResponseCode >= 400)
            {
                Fail(WebFailure.Protocol, "HTTP/1.1 " + ResponseCode + " " + (StatusText ?? ((HttpStatusCode)ResponseCode).ToString()));
                return;
            }
            if (SaveToFile != null) WriteSaveFile(Data);
        }

        /// <summary>Blocks until the call ends (for code that busy-waits on isDone).</summary>
        public void Wait(int milliseconds = -1)
        {
            var sw = System.Diagnostics.Stopwatch.StartNew();
            while (!m_Done && (milliseconds < 0 || sw.ElapsedMilliseconds < milliseconds)) Thread.Sleep(1);
        }
    }
}
