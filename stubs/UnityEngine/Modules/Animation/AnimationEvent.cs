// Stand-in for Unity: UnityEngine.AnimationEvent (what a clip calls at a time: function name and parameters).
using System;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public AnimationEvent() { }

        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public string functionName { get; set; } = "";
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; } = SendMessageOptions.RequireReceiver;

        [Obsolete("Use stringParameter instead")]
        public string data { get { return stringParameter; } set { stringParameter = value; } }

        public bool isFiredByAnimator { get; internal set; }
        public AnimatorStateInfo animatorStateInfo { get; internal set; }
        public AnimatorClipInfo animatorClipInfo { get; internal set; }

        internal AnimationEvent Copy()
        {
            return (AnimationEvent)MemberwiseClone();
        }
    }
}
