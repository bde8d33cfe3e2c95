// Stand-in for Unity: UnityEngine.AnimationClip and its base Motion (events list kept,
// length/frameRate/legacy/wrapMode kept; curves are not evaluated, SetCurve gives the length from the last key).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Motion
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        float m_Length = 1f;
        bool m_HasCurves;

        public AnimationClip() { }

        /// <summary>Length in seconds (1 s for a blank placeholder; SetCurve widens it to the curve's last key).</summary>
        public float length => m_Length;
        public WrapMode wrapMode { get; set; }

        /// <summary>Whether the clip loops (from its wrap mode; Unity reads it from the import settings).</summary>
        public override bool isLooping => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong;

        public AnimationEvent[] events
        {
            get
            {
                AnimationEvent[] r = new AnimationEvent[m_Events.Count];
                for (int i = 0; i < r.Length; i++) r[i] = m_Events[i].Copy();
                return r;
            }
            set
            {
                m_Events.Clear();
                if (value == null) return;
                foreach (AnimationEvent e in value)
                    if (e != null) m_Events.Add(e.Copy());
                m_Events.Sort((a, b) => a.time.CompareTo(b.time));
            }
        }

        public void AddEvent(AnimationEvent evt)
        {
            if (evt == null) throw new ArgumentNullException(nameof(evt));
            m_Events.Add(evt.Copy());
            m_Events.Sort((a, b) => a.time.CompareTo(b.time));
        }

        internal List<AnimationEvent> EventList => m_Events;
    }

    /// <summary>Stand-in for Unity: UnityEngine.Motion (base of AnimationClip).</summary>
    public class Motion : Object
    {
        protected Motion() { }
        public virtual bool isLooping => false;
    }
}
