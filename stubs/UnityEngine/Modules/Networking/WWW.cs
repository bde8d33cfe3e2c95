// Stand-in for Unity: UnityEngine.WWW (legacy web access, a CustomYieldInstruction), handed on to the
// same background HttpClient transport as UnityWebRequest (file: URLs read the file).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// The request starts in the constructor. A null body always sends GET, even from a form. The
    /// assetBundle is built only once, and stays null after a failure or an empty body.
    /// GetAudioClip ignores its threeD, stream and audioType arguments, which Unity uses, and
    /// caches the first clip it builds.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebCall m_Call;
        readonly string m_Url;
        AssetBundle m_Bundle;
        bool m_BundleMade;
        AudioClip m_Clip;

        public WWW(string url) : this(url, null, null, "GET") { }

        public WWW(string url, WWWForm form)
            : this(url, form?.data, form?.headers, "POST") { }

        public WWW(string url, byte[] postData)
            : this(url, postData, null, "POST") { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
            : this(url, postData, headers, "POST") { }

        WWW(string url, byte[] postData, Dictionary<string, string> headers, string method)
        {
            m_Url = url;
            m_Call = new WebCall { Url = url, Method = postData == null ? "GET" : method, Body = postData };
            if (postData != null) m_Call.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            if (headers != null)
                foreach (var kv in headers) m_Call.Headers[kv.Key] = kv.Value;
            m_Call.Start();
        }

        /// <summary>No cache here: a plain download.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public override bool keepWaiting => !m_Call.Done;

        public bool isDone => m_Call.Done;

        public string url => m_Url;

        public float progress => m_Call.DownloadProgress;

        public float uploadProgress => m_Call.UploadProgress;

        public int size => m_Call.Done && m_Call.Data != null ? m_Call.Data.Length : 0;

        public string error
        {
            get
            {
                if (!m_Call.Done) return null;
                if (m_Call.Failure == WebFailure.Protocol)
                    return m_Call.ResponseCode + " " + (m_Call.StatusText ?? ((System.Net.HttpStatusCode)m_Call.ResponseCode).ToString());
                return m_Call.Failure == WebFailure.None ? null : m_Call.Error;
            }
        }

        public byte[] bytes
        {
            get
            {
                if (!m_Call.Done) return new byte[0];
                return m_Call.Data ?? new byte[0];
            }
        }

        public string text
        {
            get
            {
                if (!m_Call.Done) return "";
                byte[] d = m_Call.Data;
                if (d == null) return "";
                string ct = null;
                m_Call.ResponseHeaders?.TryGetValue("Content-Type", out ct);
                return DownloadHandler.DecodeText(d, ct);
            }
        }

        /// <summary>A new texture on every access, as in Unity.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                byte[] d = bytes;
                if (d.Length > 0) t.LoadImage(d);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            byte[] d = bytes;
            if (d.Length > 0) texture.LoadImage(d);
        }

        public AudioClip GetAudioClip() { return GetAudioClip(true, false, AudioType.UNKNOWN); }

        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            if (m_Clip == null && m_Call.Done) m_Clip = WavCodec.ToClip(m_Call.Data, WavCodec.NameFromUrl(m_Url));
            return m_Clip;
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_BundleMade && m_Call.Done)
                {
                    m_BundleMade = true;
                    if (m_Call.Failure == WebFailure.None && m_Call.Data != null && m_Call.Data.Length > 0)
                        m_Bundle = AssetBundle.FromBytes(m_Call.Data, WavCodec.NameFromUrl(m_Url));
                }
                return m_Bundle;
            }
        }


        public void Dispose()
        {
            if (!m_Call.Done) m_Call.Abort();
        }
        public static string EscapeURL(string s, Encoding e) { return WWWTranscoder.URLEncode(s, e); }
    }
}
