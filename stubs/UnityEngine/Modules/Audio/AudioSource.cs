// Stand-in for Unity: UnityEngine.AudioSource. Nothing is heard; the play state is kept in game time:
// isPlaying is true after Play until the clip's length has passed (Time.time), time/timeSamples follow,
// GetSpectrumData reads the clip's samples at the play position.
using System;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : AudioBehaviour
    {
        enum State { Stopped, Playing, Paused }

        State m_State;
        double m_StartTime;     // game time when playback was at m_StartPos
        double m_StartPos;      // seconds into the clip
        double m_PausedPos;     // seconds into the clip while paused or stopped (a seek when stopped)
        double m_OneShotEnd = -1;
        AudioClip m_OneShotClip;
        float m_Volume = 1f;
        float m_Pitch = 1f;
        AudioClip m_Clip;

        internal AudioSource() { }

        // ---- settings kept as set ----
        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (m_Clip == value) return;
                m_Clip = value;
                m_State = State.Stopped;
                m_PausedPos = 0;
            }
        }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                double pos = CurrentPosition();
                m_Pitch = Mathf.Clamp(value, -3f, 3f);
                if (m_State == State.Playing) { m_StartPos = pos; m_StartTime = Now; }
            }
        }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        static double Now => Time.time;

        double ClipLength => m_Clip == null ? 0 : m_Clip.length;

        // Seconds into the clip now, unwrapped.
        double RawPosition()
        {
            if (m_State == State.Playing) return m_StartPos + (Now - m_StartTime) * Math.Abs(m_Pitch);
            return m_PausedPos;
        }

        // Ends a finished non-looping play (lazily, when looked at).
        void Settle()
        {
            if (m_State != State.Playing) return;
            double len = ClipLength;
            if (!loop && RawPosition() >= len)
            {
                m_State = State.Stopped;
                m_PausedPos = 0;
            }
        }

        double CurrentPosition()
        {
            Settle();
            double p = RawPosition();
            double len = ClipLength;
            if (len <= 0) return 0;
            if (loop) { p %= len; if (p < 0) p += len; }
            return Math.Min(Math.Max(p, 0), len);
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                Settle();
                if (m_State == State.Playing && m_Clip != null) return true;
                return m_OneShotClip != null && Now < m_OneShotEnd;
            }
        }

        public float time
        {
            get { return (float)CurrentPosition(); }
            set
            {
                double len = ClipLength;
                double v = Math.Max(0, len > 0 ? Math.Min(value, len) : value);
                if (m_State == State.Playing) { m_StartPos = v; m_StartTime = Now; }
                else m_PausedPos = v;
            }
        }

        public int timeSamples
        {
            get { return m_Clip == null ? 0 : (int)(CurrentPosition() * m_Clip.frequency); }
            set { if (m_Clip != null) time = (float)value / m_Clip.frequency; }
        }

        // ---- transport ----
        public void Play()
        {
            if (m_Clip == null) return;
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            Settle();
            double from;
            if (m_State == State.Paused) from = m_PausedPos;
            else if (m_State == State.Playing) from = 0;
            else from = m_PausedPos < ClipLength ? m_PausedPos : 0;
            m_StartPos = from;
            m_StartTime = Now;
            m_State = State.Playing;
        }
        public void PlayDelayed(float delay) { Play(); if (m_State == State.Playing) m_StartTime = Now + Math.Max(0f, delay); }

        public void Stop()
        {
            m_State = State.Stopped;
            m_PausedPos = 0;
            m_OneShotClip = null;
            m_OneShotEnd = -1;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            double end = Now + clip.length / Math.Max(0.01, Math.Abs(m_Pitch));
            if (m_OneShotClip == null || Now >= m_OneShotEnd || end > m_OneShotEnd)
            {
                m_OneShotClip = clip;
                m_OneShotEnd = end;
            }
        }

        // ---- data ----

        /// <summary>Adds the clip's samples ending at the play position (nothing when nothing plays).</summary>
        internal void AddOutput(float[] samples, int channel, float gain)
        {
            if (!isPlaying || m_Clip == null || m_Clip.samples == 0 || mute) return;
            long end = (long)(CurrentPosition() * m_Clip.frequency);
            long start = end - samples.Length;
            float g = m_Volume * gain;
            for (int i = 0; i < samples.Length; i++)
            {
                long f = start + i;
                if (f < 0 && !loop) continue;
                samples[i] += m_Clip.SampleAt(f, channel) * g;
            }
        }

        /// <summary>The magnitude spectrum of the clip's samples at the play position (zeros when nothing plays).</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            if (samples == null) throw new ArgumentNullException(nameof(samples));
            float[] output = new float[samples.Length * 2];
            AddOutput(output, channel, 1f);
            AudioSpectrum.Compute(output, samples, window);
        }

        // Unity starts a source with playOnAwake and a clip when it is enabled in a loaded scene.
        void OnEnable()
        {
            if (playOnAwake && m_Clip != null && m_State == State.Stopped) Play();
        }

        void OnDisable()
        {
            Stop();
        }
    }

    /// <summary>Stand-in for Unity: UnityEngine.AudioBehaviour (base of AudioSource and AudioListener).</summary>
    public class AudioBehaviour : Behaviour
    {
    }
}
