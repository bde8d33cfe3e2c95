// Stand-in for Unity: UnityEngine.Networking.DownloadHandlerAudioClip (WAV bodies decoded into an
// AudioClip with their samples; other formats give an empty clip of the right name).
using System;

namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string m_Url;
        readonly AudioType m_Type;
        AudioClip m_Clip;

        public DownloadHandlerAudioClip(string url, AudioType audioType) { m_Url = url; m_Type = audioType; }

        public AudioClip audioClip
        {
            get
            {
                if (m_Clip == null && m_Received) m_Clip = WavCodec.ToClip(m_Data, WavCodec.NameFromUrl(m_Url));
                return m_Clip;
            }
        }
    }
}
