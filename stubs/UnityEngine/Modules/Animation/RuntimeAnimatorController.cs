// Stand-in for Unity: UnityEngine.RuntimeAnimatorController. There is no
// controller asset here: a controller holds its clips and, for the Animator, which clip each state plays
// (SetStateClip, stand-in only; a state named like one of the clips plays that clip).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimationClip> m_Clips = new List<AnimationClip>();
        internal readonly Dictionary<string, AnimationClip> m_StateClips = new Dictionary<string, AnimationClip>();

        protected RuntimeAnimatorController() { }

        public virtual AnimationClip[] animationClips => m_Clips.ToArray();

        /// <summary>The clip a state plays, or null.</summary>
        internal virtual AnimationClip ClipOfState(string stateName, int shortNameHash)
        {
            if (stateName != null && m_StateClips.TryGetValue(stateName, out AnimationClip c)) return c;
            foreach (var kv in m_StateClips) if (Animator.StringToHash(kv.Key) == shortNameHash) return kv.Value;
            foreach (AnimationClip clip in m_Clips) if (clip != null && Animator.StringToHash(clip.name) == shortNameHash) return clip;
            return null;
        }

        internal virtual string StateNameOf(int shortNameHash)
        {
            foreach (string s in m_StateClips.Keys) if (Animator.StringToHash(s) == shortNameHash) return s;
            foreach (AnimationClip c in m_Clips) if (c != null && Animator.StringToHash(c.name) == shortNameHash) return c.name;
            return null;
        }
    }
}
