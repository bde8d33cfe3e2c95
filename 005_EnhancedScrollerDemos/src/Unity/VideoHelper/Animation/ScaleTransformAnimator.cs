/*
 * Scales Target uniformly on Activate and Deactivate, handing Animate a callback that sets all
 * three localScale axes to each value, so 0.5 gives (0.5, 0.5, 0.5).
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Unity.VideoHelper.Animation
{
    public class ScaleTransformAnimator : AnimationCurveAnimator, IActivate, IDeactivate
    {
        public Transform Target;

        #region Event Trigger

        public void Activate() => Animate(In, InDuration, x => Target.localScale = Vector3.one * x);

        public void Deactivate() => Animate(Out, OutDuration, x => Target.localScale = Vector3.one * x);

        #endregion Event Trigger
    }
}
