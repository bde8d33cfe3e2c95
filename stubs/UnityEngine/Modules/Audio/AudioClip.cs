// Stand-in for Unity: UnityEngine.AudioClip (an asset holding real sample data: Create, GetData/SetData,
// length, samples, channels, frequency). Nothing is played.
using System;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }

    public sealed class AudioClip : Object
    {
        float[] m_Data = new float[0];     // interleaved, samples * channels
        int m_Samples;
        int m_Channels = 1;
        int m_Frequency = 44100;
        AudioDataLoadState m_LoadState = AudioDataLoadState.Loaded;

        internal AudioClip() { }

        /// <summary>
        /// The stream argument is ignored, so every clip holds its whole sample buffer in memory;
        /// Unity uses that argument to make a streamed clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (name == null) throw new NullReferenceException();
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            var clip = new AudioClip
            {
                name = name,
                m_Samples = lengthSamples,
                m_Channels = channels,
                m_Frequency = frequency,
                m_Data = new float[(long)lengthSamples * channels],
            };
            return clip;
        }

        public float length => m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f;
        public int samples => m_Samples;
        public int channels => m_Channels;
        public int frequency => m_Frequency;

        /// <summary>
        /// LoadAudioData and UnloadAudioData only set the load state and always return true, and
        /// UnloadAudioData leaves the sample data in place, whereas Unity really loads or frees the
        /// audio data.
        /// </summary>
        public bool LoadAudioData() { m_LoadState = AudioDataLoadState.Loaded; return true; }
        public bool UnloadAudioData() { m_LoadState = AudioDataLoadState.Unloaded; return true; }

        /// <summary>Fills data from the frame offsetSamples on, wrapping round the clip's end as Unity does.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (m_Data.Length == 0) { Array.Clear(data, 0, data.Length); return false; }
            long start = ((long)offsetSamples * m_Channels) % m_Data.Length;
            if (start < 0) start += m_Data.Length;
            long src = start;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = m_Data[src];
                if (++src >= m_Data.Length) src = 0;
            }
            return true;
        }

        /// <summary>Writes data from the frame offsetSamples on, wrapping round the clip's end.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (m_Data.Length == 0) return false;
            if (offsetSamples < 0 || offsetSamples >= m_Samples) throw new ArgumentException("AudioClip.SetData failed; invalid offsetSamples");
            long dst = (long)offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++)
            {
                m_Data[dst] = data[i];
                if (++dst >= m_Data.Length) dst = 0;
            }
            return true;
        }

        /// <summary>Sample at a frame and channel (for the stand-in's spectrum and output data).</summary>
        internal float SampleAt(long frame, int channel)
        {
            if (m_Data.Length == 0 || m_Samples == 0) return 0f;
            frame %= m_Samples;
            if (frame < 0) frame += m_Samples;
            int ch = Math.Min(Math.Max(channel, 0), m_Channels - 1);
            return m_Data[frame * m_Channels + ch];
        }
    }
}
