// Stand-in for LightShaft YouTube Player (namespace LightShaft.Scripts): YoutubePlayer, which plays a
// YouTube URL through a VideoPlayer. Plain: there is no YouTube here; it keeps the URL and hands
// play/pause/seek/stop to its VideoPlayer (the engine stand-in's, which plays nothing).
// Written from the scripts' calls.
using UnityEngine;
using UnityEngine.Video;

namespace LightShaft.Scripts
{
    public class YoutubePlayer : MonoBehaviour
    {
        public VideoPlayer videoPlayer;
        public string youtubeUrl;
        public string videoUrl;
        public Camera mainCamera;
        public bool is360;
        public bool pauseCalled;
        public bool showThumbnailBeforeVideoLoad;
        public Material Material360;
        public Material EACMaterial;

        private void Awake()
        {
            if (videoPlayer == null)
            {
                videoPlayer = GetComponent<VideoPlayer>();
                if (videoPlayer == null) videoPlayer = gameObject.AddComponent<VideoPlayer>();
            }
        }

        public void PreLoadVideo(string url)
        {
            youtubeUrl = url;
        }

        public void LoadUrl(string url)
        {
            youtubeUrl = url;
        }

        public void Play()
        {
            pauseCalled = false;
            if (videoPlayer != null) videoPlayer.Play();
        }

        public void Play(string url)
        {
            youtubeUrl = url;
            Play();
        }

        public void Play(int startTime)
        {
            Play();
            Seek(startTime);
        }

        public void Play(string url, int startTime)
        {
            youtubeUrl = url;
            Play(startTime);
        }

        public void Pause()
        {
            pauseCalled = true;
            if (videoPlayer != null) videoPlayer.Pause();
        }

        public void Stop()
        {
            if (videoPlayer != null) videoPlayer.Stop();
        }

        public void Seek(int seconds)
        {
            if (videoPlayer != null) videoPlayer.time = seconds;
        }

        public void UserInteract()
        {
        }
    }
}
