// Stand-in for Unity: UnityEngine.AudioSettings (a fixed output rate; dspTime follows game time).
namespace UnityEngine
{
    public sealed class AudioSettings
    {
        public static int outputSampleRate => 48000;
        public static double dspTime => Time.time;
    }
}
