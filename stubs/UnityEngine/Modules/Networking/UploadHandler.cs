// Stand-in for Unity: UnityEngine.Networking.UploadHandler and UploadHandlerRaw (the request body).
using System;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Keeps the caller's array uncopied, unlike Unity's native copy.
    /// </summary>
    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;

        internal UploadHandler() { }

        public byte[] data => m_Data;
        public string contentType { get; set; }

        public virtual void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data;
        }
    }
}
