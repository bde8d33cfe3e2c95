// Stand-in for Unity: UnityEngine.Video.VideoPlayer and its enums. Nothing is decoded or shown:
// the player keeps its settings, Prepare/Play/Pause/Stop change its state, time runs with the frames at
// playbackSpeed, and the events (prepareCompleted, started, loopPointReached, seekCompleted, errorReceived)
// are raised on the engine's frames as Unity raises them. A URL source has no known length (0).
namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }

    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }

    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event EventHandler seekCompleted;
        public event ErrorEventHandler errorReceived;

        bool m_Preparing, m_Prepared, m_Playing, m_Paused, m_StartPending, m_SeekPending;
        double m_Time;
        string m_Url;
        VideoClip m_Clip;
        readonly float[] m_Volumes = new float[8] { 1, 1, 1, 1, 1, 1, 1, 1 };
        readonly bool[] m_TrackEnabled = new bool[8] { true, true, true, true, true, true, true, true };
        readonly AudioSource[] m_Targets = new AudioSource[8];

        internal VideoPlayer() { }

        public VideoSource source { get; set; }

        public string url
        {
            get { return m_Url; }
            set { if (m_Url != value) { m_Url = value; Unprepare(); } }
        }

        public VideoClip clip
        {
            get { return m_Clip; }
            set { if (m_Clip != value) { m_Clip = value; Unprepare(); } }
        }
        public RenderTexture targetTexture { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public float playbackSpeed { get; set; } = 1f;
        public bool isPrepared => m_Prepared;
        public bool isPlaying => m_Playing && !m_Paused;
        /// <summary>
        /// A URL source reports width and height 0 even once prepared, while Unity gives the
        /// video's size after preparation.
        /// </summary>
        public uint width => m_Clip != null ? m_Clip.width : 0u;
        public uint height => m_Clip != null ? m_Clip.height : 0u;

        public double length => source == VideoSource.VideoClip && m_Clip != null ? m_Clip.length : 0;

        public double time
        {
            get { return m_Time; }
            set { m_Time = System.Math.Max(0, value); m_SeekPending = true; }
        }

        bool HasSource => source == VideoSource.Url ? !string.IsNullOrEmpty(m_Url) : m_Clip != null;

        void Unprepare()
        {
            m_Prepared = false;
            m_Preparing = false;
        }

        public void Prepare()
        {
            if (m_Prepared || m_Preparing) return;
            m_Preparing = true;
        }

        public void Play()
        {
            if (!m_Prepared) Prepare();
            if (!m_Playing || m_Paused) m_StartPending = true;
            m_Playing = true;
            m_Paused = false;
        }

        public void Pause()
        {
            if (!m_Prepared) Prepare();
            m_Playing = true;
            m_Paused = true;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_StartPending = false;
            m_Time = 0;
            Unprepare();
        }

        // Unity starts a player with playOnAwake when it is enabled.
        void OnEnable()
        {
            if (playOnAwake && HasSource) Play();
        }

        void OnDisable()
        {
            Stop();
        }

        // Called by the engine stand-in once a frame while enabled.
        void Update()
        {
            if (m_Preparing)
            {
                m_Preparing = false;
                // Preparing always ends on the first Update and fails only when no source is set.
                // Any non-empty URL prepares here, while Unity loads the media, can take several
                // frames and raises errorReceived for a URL it cannot open.
                if (!HasSource)
                {
                    m_Playing = false;
                    m_StartPending = false;
                    errorReceived?.Invoke(this, "VideoPlayer cannot play: no " + (source == VideoSource.Url ? "url" : "clip") + " set");
                    return;
                }
                m_Prepared = true;
                prepareCompleted?.Invoke(this);
            }
            if (!m_Prepared) return;
            if (m_SeekPending)
            {
                m_SeekPending = false;
                seekCompleted?.Invoke(this);
            }
            if (!m_Playing || m_Paused) return;
            if (m_StartPending)
            {
                m_StartPending = false;
                started?.Invoke(this);
            }
            m_Time += Time.deltaTime * playbackSpeed;
            double len = length;
            if (len > 0 && m_Time >= len)
            {
                loopPointReached?.Invoke(this);
                if (isLooping) m_Time %= len;
                else
                {
                    m_Time = len;
                    m_Playing = false;
                }
            }
        }
    }
}
