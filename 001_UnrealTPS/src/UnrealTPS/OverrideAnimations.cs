/*
 * Swaps an Animator's controller for an override controller: Start applies the serialized pair
 * once when both are assigned, and the setters let other code replace either reference later,
 * optionally applying the new override at once.
 */
using UnityEngine;

namespace UnrealTPS
{
    public class OverrideAnimations : MonoBehaviour
    {
        [SerializeField] private Animator animator;
        [SerializeField] private AnimatorOverrideController animatorOverrideController;

        protected virtual void Start()
        {
            if (animator && animatorOverrideController)
            {
                animator.runtimeAnimatorController = animatorOverrideController;
            }
        }

        public Animator GetAnimator()
        {
            return animator;
        }

        public AnimatorOverrideController GetAnimatorOverrideController()
        {
            return animatorOverrideController;
        }

        public void SetAnimator(Animator animator)
        {
            this.animator = animator;
        }

        public void SetAnimatorOverrideController(AnimatorOverrideController animatorOverrideController,
            bool applyImmediately = true)
        {
            // With applyImmediately false or no animator, the override is only stored and takes
            // effect only if Start has yet to run or the setter is called again.
            if (animator != null && applyImmediately)
            {
                animator.runtimeAnimatorController = animatorOverrideController;
            }

            this.animatorOverrideController = animatorOverrideController;
        }
    }
}
