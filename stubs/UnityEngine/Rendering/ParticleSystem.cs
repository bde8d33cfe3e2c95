// Stand-in for Unity: UnityEngine.ParticleSystem (no particle is simulated or drawn). It keeps the main module's
// settings the scripts set (startSize, startColor, gravityModifier, loop, duration) and a play state over the
// stand-in's time: playing from when it is made (play on awake), alive while it plays and, once it ends or is
// stopped, for one more start lifetime. Also MinMaxCurve, MinMaxGradient, ParticleSystemCurveMode and
// ParticleSystemRenderer.
namespace UnityEngine
{
    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3,
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }

    public sealed class ParticleSystem : Component
    {
        // ---- settings (the main module) ----
        MinMaxCurve m_StartSize = 1f;
        MinMaxGradient m_StartColor = Color.white;
        MinMaxCurve m_GravityModifier = 0f;
        MinMaxCurve m_StartLifetime = 5f;
        bool m_Loop = true;
        float m_Duration = 5f;

        // ---- play state ----
        bool m_Playing = true;      // play on awake
        float m_PlayStart = Time.time;
        float m_StopTime = -1f;

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
            public MinMaxGradient startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
            public MinMaxCurve gravityModifier { get { return m_System.m_GravityModifier; } set { m_System.m_GravityModifier = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
        }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get { return constantMax; } set { constantMax = value; } }
            public float constantMin { get; set; }
            public float constantMax { get; set; }

            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = 0f;
                constantMax = constant;
            }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public MainModule main => new MainModule(this);

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_Playing && ps.m_StopTime < 0f && ps.IsAlive(false)) continue;
                ps.m_Playing = true;
                ps.m_PlayStart = Time.time;
                ps.m_StopTime = -1f;
            }
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.m_Playing) continue;
                ps.m_Playing = false;
                ps.m_StopTime = Time.time;
            }
        }

        public void Clear(bool withChildren)
        {
            // the particles go at once: a stopped system is dead from now on
            foreach (ParticleSystem ps in Systems(withChildren))
                if (!ps.m_Playing) ps.m_StopTime = float.NegativeInfinity;
        }

        public bool IsAlive() => IsAlive(true);

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
                if (ps.AliveSelf()) return true;
            return false;
        }

        bool AliveSelf()
        {
            float now = Time.time;
            float life = m_StartLifetime.constantMax;
            if (!m_Playing) return m_StopTime >= 0f && now < m_StopTime + life;
            if (m_Loop) return true;
            return now < m_PlayStart + m_Duration + life;
        }

        /// <summary>Particles alive now: none are simulated, so it is one while the system is alive, else zero.</summary>
        public int particleCount => AliveSelf() ? 1 : 0;

        System.Collections.Generic.IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null) { yield return this; yield break; }
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) yield return ps;
        }
    }
}
