// Stand-in for Unity Video Helper (namespace Unity.VideoHelper.Animation): AnimationCurveAnimator (runs an
// AnimationCurve over a duration on the frames, handing each value to an action), IActivate and
// IDeactivate (the parts not in the tree). Written from the scripts' calls.
using System;
using System.Collections;
using UnityEngine;

namespace Unity.VideoHelper.Animation
{
    public interface IActivate
    {
        void Activate();
    }

    public interface IDeactivate
    {
    }

    public abstract class AnimationCurveAnimator : MonoBehaviour
    {
        public AnimationCurve In = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        public float InDuration = 0.25f;
        public AnimationCurve Out = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        public float OutDuration = 0.25f;
        private Coroutine running;

        /// <summary>Evaluates the curve from 0 to 1 over duration seconds, passing each value to apply.</summary>
        protected void Animate(AnimationCurve curve, float duration, Action<float> apply)
        {
            if (running != null) StopCoroutine(running);
            running = StartCoroutine(Run(curve, duration, apply));
        }

        private IEnumerator Run(AnimationCurve curve, float duration, Action<float> apply)
        {
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                apply(curve.Evaluate(duration > 0f ? t / duration : 1f));
                yield return null;
            }
            apply(curve.Evaluate(1f));
            running = null;
        }
    }
}
