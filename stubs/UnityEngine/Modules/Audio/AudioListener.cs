// Stand-in for Unity: UnityEngine.AudioListener (global volume and pause kept; the spectrum is that of the
// sum of the playing AudioSources' clip samples).
using System;

namespace UnityEngine
{
    public sealed class AudioListener : AudioBehaviour
    {
        static float s_Volume = 1f;

        internal AudioListener() { }

        public static float volume { get { return s_Volume; } set { s_Volume = value; } }
        public static bool pause { get; set; }
        static void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples, 0, samples.Length);
            if (pause) return;
            foreach (AudioSource s in Object.FindObjectsOfType<AudioSource>())
                s.AddOutput(samples, channel, s_Volume);
        }

        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            if (samples == null) throw new ArgumentNullException(nameof(samples));
            float[] output = new float[samples.Length * 2];
            GetOutputData(output, channel);
            AudioSpectrum.Compute(output, samples, window);
        }
    }
}
