// Stand-in for Unity: UnityEngine.Networking.UnityWebRequest, handed on to HttpClient for real
// (WebCall runs it in the background; ProgramServer points http/https URLs at the program's server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// SendWebRequest copies the url, method, headers and upload body into a background WebCall and
    /// posts completion to the engine thread. isDone, result and error each call Finish, which
    /// hands the body and Content-Type to the download handler exactly once. A handler processing
    /// error turns success into DataProcessingError. Calling SendWebRequest again returns the first
    /// operation, whereas Unity throws InvalidOperationException.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError,
        }

        internal const string kHttpVerbGET = "GET";
        internal const string kHttpVerbHEAD = "HEAD";
        internal const string kHttpVerbPOST = "POST";
        internal const string kHttpVerbPUT = "PUT";
        internal const string kHttpVerbDELETE = "DELETE";

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        WebCall m_Call;
        bool m_Finished;
        bool m_Disposed;
        UnityWebRequestAsyncOperation m_Operation;
        string m_Url;

        public UnityWebRequest() { method = kHttpVerbGET; }
        public UnityWebRequest(string url) : this() { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }

        public string url
        {
            get { return m_Url; }
            set { m_Url = value; }
        }

        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        // ---- sending ----

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null) return m_Operation;
            m_Call = new WebCall
            {
                Url = m_Url,
                Method = string.IsNullOrEmpty(method) ? kHttpVerbGET : method,
                Body = uploadHandler?.data,
                TimeoutSeconds = timeout,
            };
            foreach (var kv in m_Headers) m_Call.Headers[kv.Key] = kv.Value;
            if (uploadHandler != null && !string.IsNullOrEmpty(uploadHandler.contentType) && !m_Call.Headers.ContainsKey("Content-Type"))
                m_Call.Headers["Content-Type"] = uploadHandler.contentType;
            if (downloadHandler is DownloadHandlerFile f) m_Call.SaveToFile = f.m_Path;
            m_Operation = new UnityWebRequestAsyncOperation(this);
            UnityWebRequestAsyncOperation op = m_Operation;
            m_Call.OnDone = () => EngineHost.Post(() => op.IsDoneInternal());
            m_Call.Start();
            return m_Operation;
        }

        public void Abort()
        {
            m_Call?.Abort();
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            if (m_Call != null && !m_Call.Done) m_Call.Abort();
            downloadHandler?.Dispose();
            uploadHandler?.Dispose();
        }

        /// <summary>Hands the finished call's data on to the download handler, once, on the caller's thread.</summary>
        internal bool Finish()
        {
            if (m_Finished) return true;
            if (m_Call == null || !m_Call.Done) return false;
            m_Finished = true;
            if (downloadHandler != null)
            {
                downloadHandler.m_ContentType = GetResponseHeader("Content-Type");
                downloadHandler.ReceiveAll(m_Call.Data ?? new byte[0], m_Call.Failure == WebFailure.None);
                if (m_Call.Failure == WebFailure.None && downloadHandler.m_ProcessingError != null)
                {
                    m_Call.Failure = WebFailure.DataProcessing;
                    m_Call.Error = downloadHandler.m_ProcessingError;
                }
            }
            return true;
        }

        // ---- state ----

        public bool isDone => Finish();

        public Result result
        {
            get
            {
                if (!Finish()) return Result.InProgress;
                switch (m_Call.Failure)
                {
                    case WebFailure.None: return Result.Success;
                    case WebFailure.Protocol: return Result.ProtocolError;
                    case WebFailure.DataProcessing: return Result.DataProcessingError;
                    default: return Result.ConnectionError;
                }
            }
        }

        public string error => Finish() ? m_Call.Error : null;

        [Obsolete("Use result == Result.ProtocolError.")]
        public bool isHttpError => result == Result.ProtocolError;

        public float downloadProgress => m_Call == null ? -1f : m_Call.DownloadProgress;
        public ulong downloadedBytes => m_Call == null ? 0UL : (ulong)System.Threading.Interlocked.Read(ref m_Call.BytesDownloaded);

        // ---- headers ----

        public void SetRequestHeader(string name, string value)
        {
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a Request Header with a null or empty name");
            m_Headers[name] = value;
        }

        public string GetResponseHeader(string name)
        {
            // Available once the response headers have arrived, as in Unity.
            var headers = m_Call == null ? null : System.Threading.Volatile.Read(ref m_Call.ResponseHeaders);
            if (headers == null || name == null) return null;
            headers.TryGetValue(name, out string v);
            return v;
        }

        // ---- factories ----

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), null);
            byte[] data = formData?.data;
            if (data != null && data.Length == 0) data = null;
            r.uploadHandler = new UploadHandlerRaw(data);
            if (formData != null)
                foreach (var kv in formData.headers) r.SetRequestHeader(kv.Key, kv.Value);
            return r;
        }

        // ---- form helpers ----

        internal static byte[] GenerateBoundary()
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var rnd = new System.Random();
            byte[] b = new byte[40];
            for (int i = 0; i < b.Length; i++) b[i] = (byte)chars[rnd.Next(chars.Length)];
            return b;
        }

        internal static byte[] SerializeFormSections(List<IMultipartFormSection> multipartFormSections, byte[] boundary)
        {
            if (multipartFormSections == null || multipartFormSections.Count == 0) return null;
            string b = Encoding.UTF8.GetString(boundary);
            var ms = new MemoryStream();
            void W(string s) { byte[] x = Encoding.UTF8.GetBytes(s); ms.Write(x, 0, x.Length); }
            foreach (var sec in multipartFormSections)
            {
                if (sec == null) continue;
                W("--" + b + "\r\n");
                string disp = "Content-Disposition: form-data";
                if (!string.IsNullOrEmpty(sec.sectionName)) disp += "; name=\"" + sec.sectionName + "\"";
                if (!string.IsNullOrEmpty(sec.fileName)) disp += "; filename=\"" + sec.fileName + "\"";
                W(disp + "\r\n");
                if (!string.IsNullOrEmpty(sec.contentType)) W("Content-Type: " + sec.contentType + "\r\n");
                W("\r\n");
                byte[] d = sec.sectionData ?? new byte[0];
                ms.Write(d, 0, d.Length);
                W("\r\n");
            }
            W("--" + b + "--\r\n");
            return ms.ToArray();
        }
        public static string EscapeURL(string s, Encoding e) { return WWWTranscoder.URLEncode(s, e); }
        public static string UnEscapeURL(string s, Encoding e) { return WWWTranscoder.URLDecode(s, e); }
    }

    /// <summary>Unity's URL escaping: space as '+', other bytes outside [A-Za-z0-9-_.!*'()] as %xx.</summary>
    internal static class WWWTranscoder
    {
        public static string URLEncode(string s, Encoding e)
        {
            if (s == null) return null;
            if (s.Length == 0) return "";
            byte[] bytes = (e ?? Encoding.UTF8).GetBytes(s);
            var sb = new StringBuilder(bytes.Length * 3);
            const string hex = "0123456789abcdef";
            foreach (byte b in bytes)
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '!' || c == '*' || c == '\'' || c == '(' || c == ')')
                    sb.Append(c);
                else if (c == ' ')
                    sb.Append('+');
                else
                    sb.Append('%').Append(hex[b >> 4]).Append(hex[b & 15]);
            }
            return sb.ToString();
        }

        /// <summary>Form-data escaping (application/x-www-form-urlencoded).</summary>
        public static string DataEncode(string s, Encoding e) { return URLEncode(s, e); }

        public static string URLDecode(string s, Encoding e)
        {
            if (s == null) return null;
            var bytes = new List<byte>(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '+') bytes.Add((byte)' ');
                else if (c == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
                {
                    bytes.Add((byte)Convert.ToInt32(s.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    foreach (byte b in (e ?? Encoding.UTF8).GetBytes(c.ToString())) bytes.Add(b);
                }
            }
            return (e ?? Encoding.UTF8).GetString(bytes.ToArray());
        }
    }
}
