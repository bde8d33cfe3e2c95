// Stand-in for the TPC Engine kit (author-modified; not in the tree): InverseKinematics, the head/hand/foot IK settings and targets of
// a character. Plain: no bones are moved; the weights and targets are kept. Written from the scripts' calls.
using System.Collections;
using UnityEngine;

namespace UnrealTPS
{
    [System.Serializable]
    public class InverseKinematics
    {
        public Transform LookTarget;
        /// <summary>Author: the look target's position received from the network.</summary>
        public Vector3 lookTargetposition;
        public Transform LeftFootPivot;
        public Transform RightFootPivot;
        public float bodyIKWeight = 0.5f;
        public float upperBodyIKWeight = 0.5f;
        public float headIKWeight = 1f;
        public float clampWeight = 0.5f;
        public bool handIKActive;
        private Animator animator;
        private Transform leftHandTarget, rightHandTarget;
        private bool active = true, footActive = true, headActive = true;
        private float handWeight;

        public void Init(Animator animator)
        {
            this.animator = animator;
        }

        public void SetActive(bool value) { active = value; }
        public void SetFootIKActive(bool value) { footActive = value; }
        public void SetHeadIKActive(bool value) { headActive = value; }

        public void UpdateHandsTarget(Transform leftHand, Transform rightHand)
        {
            leftHandTarget = leftHand;
            rightHandTarget = rightHand;
        }

        /// <summary>Moves the hand IK weight from one value to the other over a short time.</summary>
        public IEnumerator SetHandWeight(float from, float to)
        {
            const float duration = 0.25f;
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                handWeight = Mathf.Lerp(from, to, t / duration);
                yield return null;
            }
            handWeight = to;
            handIKActive = to > 0f;
        }

        /// <summary>Author: head IK on a synchronised copy (off while flying).</summary>
        public void HeadIKSync(bool flying)
        {
            if (LookTarget != null && !flying) LookTarget.position = lookTargetposition;
        }

        public void FootIK()
        {
        }
    }
}
