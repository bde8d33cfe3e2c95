// Stand-in for Unity: UnityEngine.Networking.DownloadHandlerAssetBundle (a downloaded body gives an AssetBundle in the
// stand-in's own plain format, see AssetBundle.cs).
using System;

namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string m_Url;
        AssetBundle m_Bundle;

        public DownloadHandlerAssetBundle(string url, uint crc) { m_Url = url; }
        public DownloadHandlerAssetBundle(string url, uint version, uint crc) { m_Url = url; }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_Bundle == null && m_Received && m_Data != null && m_Data.Length > 0)
                    m_Bundle = AssetBundle.FromBytes(m_Data, WavCodec.NameFromUrl(m_Url));
                return m_Bundle;
            }
        }
    }
}
