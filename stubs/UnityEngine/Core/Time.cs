// Stand-in for Unity: UnityEngine.Time. Simulated and deterministic: each frame lasts 1/60 s (EngineHost.FrameDuration);
// realtimeSinceStartup is the unscaled simulated time.
namespace UnityEngine
{
    public class Time
    {
        internal static double s_Time;
        internal static double s_Unscaled;
        internal static double s_FixedTime;
        internal static double s_LevelLoadTime;
        internal static int s_FrameCount;
        internal static bool s_InFixedStep;
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;

        internal static float FrameDuration { get { return EngineHost.FrameDuration; } }

        public static float time { get { return s_InFixedStep ? (float)s_FixedTime : (float)s_Time; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }

        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : FrameDuration * s_TimeScale; } }
        public static float unscaledDeltaTime { get { return FrameDuration; } }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
        }


        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static int frameCount { get { return s_FrameCount; } }
        /// <summary>
        /// Always equal to frameCount here; Unity counts only frames actually rendered, so its
        /// value can fall behind.
        /// </summary>
        public static int renderedFrameCount { get { return s_FrameCount; } }

        internal static void ResetClock()
        {
            s_Time = s_Unscaled = s_FixedTime = s_LevelLoadTime = 0;
            s_FrameCount = 0;
            s_InFixedStep = false;
            s_TimeScale = 1f;
            s_FixedDeltaTime = 0.02f;
        }
    }
}
