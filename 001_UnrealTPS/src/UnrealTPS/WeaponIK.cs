/*
 * Aims the weapon's IK target from the character's right shoulder and passes the hand pivots to
 * the character's inverse kinematics each frame. Start pulls the character transform, inverse
 * kinematics, camera and shoulder bone from the parent TPCharacter, and ShoulderHandler calls
 * Start again on any frame the shoulder is still missing. Each Update first moves and turns the IK
 * target, then forwards both hand pivots, skipping the hand step while no shoulder bone is known.
 */
using UnityEngine;
using UnrealTPS;

namespace UnrealTPS
{
    public class WeaponIK : MonoBehaviour
    {
        /// <summary>
        /// Target transform that is used to aim the character to
        /// </summary>
        [SerializeField]
        private Transform _IKTargets;

        /// <summary>
        /// Left Hand transform
        /// </summary>
        [SerializeField]
        private Transform leftHandPivot;

        /// <summary>
        /// Right Hand Transform
        /// </summary>
        [SerializeField]
        private Transform rightHandPivot;
        

        /// <summary>
        /// Read by WeaponZoom as its fallback aim pivot when none is assigned there.
        /// </summary>
        public Transform IKTargets
        {
            get
            {
                return _IKTargets;
            }
        }


        /// <summary>
        /// Aim speed
        /// </summary>
        [SerializeField]
        [Tooltip("Aim speed")]
        private float smooth = 21;

        /// <summary>
        /// Maximum angle between the character's root and the camera to stop turning the body in the y-axis
        /// </summary>
        [SerializeField]
        [Tooltip("Maximum angle between the character's root and the camera to stop turning the body in the y-axis")]
        private float maxAngleY;

        private InverseKinematics inverseKinematics;
        private TPCamera characterCamera;
        private Transform rightShoulder;
        private Transform character;
        /// <summary>
        /// Goal rotation from the latest ShoulderHandler call, kept between frames.
        /// </summary>
        private Quaternion rot;

        protected virtual void Start()
        {
            TPCharacter Personaje = GetComponentInParent<TPCharacter>();

            if (Personaje != null)
            {
                this.character = Personaje.transform;
                this.inverseKinematics = Personaje.GetInverseKinematics();
                this.characterCamera = Personaje.GetCamera();
                // Assumes the parent has an Animator; rightShoulder doubles as the "set up" flag
                // tested by Update and ShoulderHandler.
                this.rightShoulder = Personaje.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.RightShoulder);

                if (_IKTargets == null)
                {
                    DebugPTW.LogError("_IKTargets de Weapon IK no esta definido!!!");
                }

                if (leftHandPivot == null)
                {
                    DebugPTW.LogError("leftHandPivot de Weapon IK no esta definido!!!");
                }


                if (rightHandPivot == null)
                {
                    DebugPTW.LogError("rightHandPivot de Weapon IK no esta definido!!!");
                    // Only this check stops Start early, and the other fields are already filled
                    // by then.
                    return;
                }
            }
            else
            {
                DebugPTW.LogError("WaponIK sin TPCharacter");

            }


        }

        protected virtual void Update()
        {            
            // Runs before the null check so a missing shoulder gets another Start attempt this
            // frame.
            ShoulderHandler();
            if (rightShoulder == null)
            {
                return;
            }
            inverseKinematics.UpdateHandsTarget(leftHandPivot, rightHandPivot);
        }

        protected virtual void ShoulderHandler()
        {
            if (rightShoulder == null)
            {
                Start();
                if (rightShoulder == null)
                {
                    return;
                }
            }

            // The target sits on the shoulder every frame, so only its rotation is smoothed.
            this.IKTargets.position = rightShoulder.position;

            // Vector3.Angle is never negative, so with maxAngleY at 0 this branch is taken every
            // frame.
            if (Vector3.Angle(character.forward, characterCamera.transform.forward) >= maxAngleY)
            {
                rot = Quaternion.LookRotation(character.forward);
                MirandoAtras = true;
            }
            else
            {
                rot = Quaternion.LookRotation(inverseKinematics.LookTarget.forward);
                MirandoAtras = false;
            }

            // With smooth 21 at 60 fps, t is 0.35, covering 35% of the remaining turn per frame;
            // at frame times of about 0.048 s or more, t reaches 1 and the target snaps.
            this.IKTargets.rotation = Quaternion.Slerp(this.IKTargets.rotation, rot, smooth * Time.deltaTime);
        }
        public Transform LeftHandPivot { get => leftHandPivot; set => leftHandPivot = value; }
        public Transform RightHandPivot { get => rightHandPivot; set => rightHandPivot = value; }

        /// <summary>
        /// Set on every ShoulderHandler pass that has a shoulder bone: true while the camera is at
        /// least maxAngleY away from the body's forward.
        /// </summary>
        public bool MirandoAtras = false;
    }
}
