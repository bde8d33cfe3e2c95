// Stand-in for Unity: UnityEngine.Networking.DownloadHandlerTexture (the body decoded into a Texture2D
// through ImageConversion.LoadImage).
namespace UnityEngine.Networking
{
    /// <summary>
    /// The readable flag is stored but never used, so textures stay readable, unlike Unity.
    /// </summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        readonly bool m_Readable = true;
        Texture2D m_Texture;

        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { m_Readable = readable; }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && m_Received && m_Data != null && m_Data.Length > 0) Decode();
                return m_Texture;
            }
        }

        internal override void ReceiveAll(byte[] body, bool success)
        {
            base.ReceiveAll(body, success);
            if (success && body != null && body.Length > 0) Decode();
        }

        void Decode()
        {
            var t = new Texture2D(2, 2);
            if (t.LoadImage(m_Data)) m_Texture = t;
            else m_ProcessingError = "Failed to decode texture data";
        }
    }
}
