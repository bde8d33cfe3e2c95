/*
 * Fades Group as the pointer comes and goes: entering runs Animate with the In settings, leaving
 * with Out, each through a callback that writes every value it receives to Group.alpha.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Unity.VideoHelper.Animation
{
    public class CanvasGroupAnimator : AnimationCurveAnimator, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// Must be assigned before any pointer event, since each callback reads it.
        /// </summary>
        public CanvasGroup Group;

        #region Event Trigger

        public void OnPointerEnter(PointerEventData eventData)
        {
            Animate(In, InDuration, x => Group.alpha = x);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Animate(Out, OutDuration, x => Group.alpha = x);
        }

        #endregion Event Trigger
    }
}
