// Stand-in for Unity: UnityEngine.Networking.UnityWebRequestTexture, UnityWebRequestAssetBundle and
// UnityWebRequestMultimedia (GET requests with the matching download handler).
using System;

namespace UnityEngine.Networking
{
    /// <summary>
    /// UnityWebRequestMultimedia is empty here and lacks Unity's GetAudioClip.
    /// </summary>
    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri, bool nonReadable)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(!nonReadable), null);
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint crc)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAssetBundle(uri, crc), null);
        }
    }

    public static class UnityWebRequestMultimedia
    {
    }
}
