// Stand-in for Unity: UnityEngine.AnimatorOverrideController (clip overrides on a base controller; states set on
// the override itself come first).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        RuntimeAnimatorController m_Base;
        readonly Dictionary<AnimationClip, AnimationClip> m_Overrides = new Dictionary<AnimationClip, AnimationClip>();

        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { m_Base = controller; }

        AnimationClip Original(string name)
        {
            if (m_Base == null) return null;
            foreach (AnimationClip c in m_Base.animationClips) if (c != null && c.name == name) return c;
            return null;
        }

        public AnimationClip this[AnimationClip clip]
        {
            get { return clip != null && m_Overrides.TryGetValue(clip, out AnimationClip v) && v != null ? v : clip; }
            set { if (clip != null) m_Overrides[clip] = value; }
        }

        public override AnimationClip[] animationClips
        {
            get
            {
                List<AnimationClip> r = new List<AnimationClip>(m_Clips);
                if (m_Base != null)
                    foreach (AnimationClip c in m_Base.animationClips) r.Add(this[c]);
                return r.ToArray();
            }
        }

        // States set on this controller itself come first, then the base controller's (with overrides applied).
        internal override AnimationClip ClipOfState(string stateName, int shortNameHash)
        {
            AnimationClip c = base.ClipOfState(stateName, shortNameHash) ?? m_Base?.ClipOfState(stateName, shortNameHash);
            return c == null ? null : this[c];
        }

        internal override string StateNameOf(int shortNameHash) { return base.StateNameOf(shortNameHash) ?? m_Base?.StateNameOf(shortNameHash); }
    }
}
