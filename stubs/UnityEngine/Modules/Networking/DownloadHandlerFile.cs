// Stand-in for Unity: UnityEngine.Networking.DownloadHandlerFile (the body is written to a file).
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        internal readonly string m_Path;

        public DownloadHandlerFile(string path) { m_Path = path; }

        internal override void ReceiveAll(byte[] body, bool success)
        {
            // WebCall already wrote the file on success; the bytes are not kept.
            m_Received = true;
        }

        protected override byte[] GetData() { return null; }
    }
}
