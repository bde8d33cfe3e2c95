// Stand-in for Unity: UnityEngine.Networking.DownloadHandler and DownloadHandlerBuffer (the body of a
// finished UnityWebRequest as bytes and text).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The whole body arrives once through ReceiveAll when the request finishes. text takes its
    /// charset from Content-Type, falls back to UTF-8 when the name is unknown, and drops a UTF-8
    /// byte order mark.
    /// </summary>
    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        internal bool m_Received;
        internal string m_ContentType;
        internal string m_ProcessingError;

        public DownloadHandler() { }
        public byte[] data => GetData();
        public string text => GetText();

        protected virtual byte[] GetData() { return m_Data; }

        protected virtual string GetText()
        {
            byte[] d = GetData();
            return d == null ? null : DecodeText(d, m_ContentType);
        }

        /// <summary>Called once when the request ends, on the thread that first sees it done.</summary>
        internal virtual void ReceiveAll(byte[] body, bool success)
        {
            m_Data = body;
            m_Received = true;
        }

        public virtual void Dispose() { }

        internal static string DecodeText(byte[] d, string contentType)
        {
            Encoding enc = Encoding.UTF8;
            if (!string.IsNullOrEmpty(contentType))
            {
                int i = contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (i >= 0)
                {
                    string cs = contentType.Substring(i + 8).Trim().Trim('"', '\'');
                    int semi = cs.IndexOf(';');
                    if (semi >= 0) cs = cs.Substring(0, semi);
                    try { enc = Encoding.GetEncoding(cs); } catch (ArgumentException) { }
                }
            }
            int start = 0;
            if (enc is UTF8Encoding && d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF) start = 3;
            return enc.GetString(d, start, d.Length - start);
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer() { }
    }
}
