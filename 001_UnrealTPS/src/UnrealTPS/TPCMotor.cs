// Stand-in for the TPC Engine kit (author-modified; not in the tree): TPCMotor, the third-person character
// motor (locomotion state, speeds, ground check, crouch/jump/sprint handling) with the author's additions
// (fly/crawl state, network sync, MandarMensaje). The author's TPCMotorPTWSync derives from it. Plain but
// coherent: the handlers move state and the rigidbody/collider as described, no animation is driven; the input
// moves the character through its rigidbody (ControlSpeed).
// Written from the scripts' calls.
using System;
using UnityEngine;

namespace UnrealTPS
{
    [Serializable]
    public class TPCMotor
    {
        public LocomotionType locomotionType = LocomotionType.Free;
        public bool useRootMotion;
        public bool lockMovement;
        public bool jumpAirControl = true;
        public float jumpTimer = 0.3f;
        public float jumpHeight = 4f;
        public float jumpForward = 3f;
        public float jumpCounter;
        public float freeWalkSpeed = 2.5f;
        public float freeRunningSpeed = 3f;
        public float freeSprintSpeed = 4f;
        public float freeCrouchWalkSpeed = 1f;
        public float freeCrouchRunningSpeed = 1.5f;
        public float strafeWalkSpeed = 2.5f;
        public float strafeRunningSpeed = 3f;
        public float strafeSprintSpeed = 4f;
        public float FreeWalkSpeed;
        public float FreeRunningSpeed;
        public float FreeCrouchWalkSpeed;
        public float FreeCrouchRunningSpeed;
        public float FreeCrouchSprintSpeed;
        public float StrafeWalkSpeed;
        public float StrafeRunningSpeed;
        public float StrafeCrouchWalkSpeed;
        public float StrafeCrouchRunningSpeed;
        public float StrafeCrouchSprintSpeed;
        public float strafeRotationSpeed = 10f;
        public float freeRotationSpeed = 10f;
        public float crouchHeight = 0.5f;
        public float crouchSmooth = 10f;
        public float extraGravity = -10f;
        public float groundMinDistance = 0.25f;
        public float groundMaxDistance = 0.5f;
        public float stepOffsetStart = 0.05f;
        public float stepOffsetEnd = 0.45f;
        public LayerMask groundLayer = 1;

        public Transform transform;
        public Animator animator;
        public Rigidbody rigidbody;
        public CapsuleCollider capsuleCollider;
        public PhysicMaterial frictionPhysics, maxFrictionPhysics, slippyPhysics;
        public FlyCharacterPTW FlyCharacterPTW;
        public InverseKinematics InverseKinematics;

        public float _horizontal;
        public float _vertical;
        public float speed;
        public float direction;
        public float verticalVelocity;
        public float groundDistance;
        public float colliderHeight;
        public float wasColliderVelocityCenter;
        public Vector3 targetDirection;
        public Quaternion freeRotation;
        public bool isGrounded;
        public bool isJumping;
        public bool isSprinting;
        public bool isCrouching;
        public bool isSliding;
        public bool isStrafing;
        public bool isWeapon;
        public bool isFlying;
        public bool isCrawling;
        /// <summary>Author: the character lies on the ground.</summary>
        public bool EstaTumbado;
        /// <summary>Author: the turn correction applied to the horizontal input.</summary>
        public float HorizontalGiroCorregido;
        /// <summary>Author: this motor copies a remote player's motor.</summary>
        public bool IsSync;
        /// <summary>Author: the state changed since it was last sent.</summary>
        public bool Dirty;
        /// <summary>Author: raised with a message for the other players.</summary>
        public event Action<MensajeSIXBase> MandarMensaje;

        public float Horizontal { get { return _horizontal; } set { _horizontal = value; } }
        public float Vertical { get { return _vertical; } set { _vertical = value; } }
        public bool IsGrounded { get { return isGrounded; } }
        public bool IsJumping { get { return isJumping; } }
        public bool IsSprinting { get { return isSprinting; } }
        public bool IsCrouching { get { return isCrouching; } }
        public bool IsSliding { get { return isSliding; } }
        public bool IsStrafing { get { return isStrafing; } }
        public float Speed { get { return speed; } }
        public float Direction { get { return direction; } }
        public float VerticalVelocity { get { return verticalVelocity; } }
        public float GroundDistance { get { return groundDistance; } }

        public virtual float MoveAmount
        {
            get { return Mathf.Clamp01(Mathf.Abs(_vertical) + Mathf.Abs(_horizontal)); }
        }

        /// <summary>Free locomotion (turning to the move direction) unless strafing.</summary>
        public bool FreeLocomotionConditions
        {
            get
            {
                if (locomotionType == LocomotionType.Strafe) isStrafing = true;
                return !isStrafing;
            }
        }

        public void Init(Transform transform, Animator animator, Rigidbody rigidbody, CapsuleCollider capsuleCollider, FlyCharacterPTW fly, InverseKinematics inverseKinematics)
        {
            this.transform = transform;
            this.animator = animator;
            this.rigidbody = rigidbody;
            this.capsuleCollider = capsuleCollider;
            FlyCharacterPTW = fly;
            InverseKinematics = inverseKinematics;
            if (capsuleCollider != null)
            {
                colliderHeight = capsuleCollider.height;
                wasColliderVelocityCenter = capsuleCollider.center.y;
            }
            ResetBaseSpeed();
        }

        /// <summary>Copies the current speeds into the base speeds (the author's capitalised copies).</summary>
        public void ResetBaseSpeed()
        {
            FreeWalkSpeed = freeWalkSpeed;
            FreeRunningSpeed = freeRunningSpeed;
            FreeCrouchWalkSpeed = freeCrouchWalkSpeed;
            FreeCrouchRunningSpeed = freeCrouchRunningSpeed;
            FreeCrouchSprintSpeed = freeSprintSpeed;
            StrafeWalkSpeed = strafeWalkSpeed;
            StrafeRunningSpeed = strafeRunningSpeed;
            StrafeCrouchWalkSpeed = strafeWalkSpeed;
            StrafeCrouchRunningSpeed = strafeRunningSpeed;
            StrafeCrouchSprintSpeed = strafeSprintSpeed;
        }

        protected void RaiseMandarMensaje(MensajeSIXBase mensaje)
        {
            MandarMensaje?.Invoke(mensaje);
        }

        public virtual void UpdateMotor()
        {
            CheckGround();
            if (lockMovement) return;
            ControlJumpBehaviour();
            ControlLocomotion();
            ControlSpeed();
            SprintHandler(isSprinting);
            CrouchHandler();
        }

        /// <summary>
        /// Moves the character by the input, forward/back and sideways of it, at the running speed (sprinting: the
        /// sprint speed), through its rigidbody's velocity, keeping the fall. The animator's root motion, which the kit
        /// moves by with useRootMotion, is not simulated (the engine stand-in's Animator plays nothing).
        /// </summary>
        public void ControlSpeed()
        {
            if (rigidbody == null) return;
            Vector3 move = Vector3.ClampMagnitude(transform.forward * _vertical + transform.right * _horizontal, 1f);
            float velocity = isStrafing ? (isSprinting ? strafeSprintSpeed : strafeRunningSpeed) : (isSprinting ? freeSprintSpeed : freeRunningSpeed);
            rigidbody.velocity = new Vector3(move.x * velocity, rigidbody.velocity.y, move.z * velocity);
        }

        public virtual void FixedUpdatePTW()
        {
            AirControl();
        }

        public virtual void CheckGround()
        {
            CheckGroundDistance();
            isGrounded = groundDistance <= 0.05f;
        }

        /// <summary>Distance from the capsule's foot to the ground below (by a ray on groundLayer).</summary>
        public void CheckGroundDistance()
        {
            if (transform == null) return;
            float dist = 10f;
            if (Physics.Raycast(new Ray(transform.position + Vector3.up * 0.1f, Vector3.down), out RaycastHit hit, dist, groundLayer))
                dist = Mathf.Max(0f, hit.distance - 0.1f);
            groundDistance = dist;
        }

        internal virtual bool StepOffset()
        {
            return false;
        }

        protected virtual void CrouchHandler()
        {
        }

        public void ControlJumpBehaviour()
        {
            if (!isJumping) return;
            jumpCounter -= Time.deltaTime;
            if (jumpCounter <= 0f)
            {
                jumpCounter = 0f;
                isJumping = false;
            }
        }

        public void Jump()
        {
            if (!isGrounded || isJumping) return;
            jumpCounter = jumpTimer;
            isJumping = true;
            if (rigidbody != null) rigidbody.velocity += Vector3.up * jumpHeight;
        }

        public void AirControl()
        {
        }

        public void SprintHandler(bool value)
        {
            isSprinting = value && MoveAmount > 0.1f && !isCrouching;
        }

        public virtual void ControlLocomotion()
        {
            if (FreeLocomotionConditions) FreeMovement();
            else StrafeMovement();
        }

        public virtual void StrafeMovement()
        {
            speed = Mathf.Clamp(_vertical, -1f, 1f);
            direction = Mathf.Clamp(_horizontal, -1f, 1f);
        }

        public virtual void FreeMovement()
        {
            speed = MoveAmount;
        }

        /// <summary>Keeps speed and direction within the ranges the animator expects.</summary>
        public void SpeedObserver()
        {
            float limit = isSprinting ? 2f : 1f;
            speed = Mathf.Clamp(speed, -limit, limit);
            direction = Mathf.Clamp(direction, -limit, limit);
        }
    }
}
