/*
 * Drives a remote player's character from received state instead of local input. FromTCPMotor
 * copies settings and shares the source motor's transform, animator, rigidbody and collider, then
 * initializes the animator handler and the base motor in sync mode. Each frame, UpdateMotor
 * replays a pending fly toggle and, when not flying, runs ground, jump, locomotion, sprint and
 * crouch logic from the synced axes and flags before updating the animator. FixedUpdatePTW either
 * feeds the fly controller or applies air control, using rigidbodyvelocity_or_flyForward as set by
 * FromBytes.
 */
using UnityEngine;
using UnrealTPS;

[System.Serializable]
public class TPCMotorPTWSync : TPCMotor
{
    public bool InputPTW_Fly;
    public bool FlyCharacterPTW_fly;
    /// <summary>
    /// Static, so the choice between the synced step offset below and the base StepOffset applies
    /// to every sync motor at once.
    /// </summary>
    public static bool SincronizarRigidbodyVelocity = true;
    public TPCMotor Origen;

    public TPCAnimatorHandler animatorHandler;

 
    
    public bool JumpValue
    {
        get { return IsJumping; }
    }

    private Vector3 _rigidbodyvelocity_or_flyforward;
    public Vector3 rigidbodyvelocity_or_flyForward {
        get { return _rigidbodyvelocity_or_flyforward; }
        set { _rigidbodyvelocity_or_flyforward = value; }
    }
    

    public override float MoveAmount
    {
        // The sum of the absolute axes is clamped to 0..1. For example, Vertical 0.8 and
        // Horizontal -0.5 give 1.3, which is clamped to 1.
        get { return Mathf.Clamp01(Mathf.Abs(Vertical) + Mathf.Abs(Horizontal)); }
    }


    public void FromTCPMotor(TPCMotor Origen,TPCAnimatorHandler animatorHandler,InverseKinematics InverseKinematics,CharacterInventory characterInventory)
    {
        this.IsSync = true;
        this.animatorHandler = animatorHandler;
        this.Origen = Origen;
        this.locomotionType = Origen.locomotionType;
        this.lockMovement = Origen.lockMovement;
        this.freeRotation = Origen.freeRotation;
        this.strafeRotationSpeed = Origen.strafeRotationSpeed;
        this.jumpAirControl = Origen.jumpAirControl;
        this.crouchHeight = Origen.crouchHeight;
        // Shares the source's components rather than creating new ones, so both motors act on the
        // same body.
        transform = Origen.transform;
        this.jumpCounter = Origen.jumpCounter;
        animator = Origen.animator;
        rigidbody = Origen.rigidbody;
        maxFrictionPhysics = Origen.maxFrictionPhysics;
        frictionPhysics = Origen.frictionPhysics;
        slippyPhysics = Origen.slippyPhysics;
        capsuleCollider = Origen.capsuleCollider;
        colliderHeight = Origen.colliderHeight;
        this.speed = Origen.speed;
        direction = Origen.direction;
        this.animatorHandler.Init(animator, this.transform, this, characterInventory);
        this.animatorHandler.IsSync = true;
        // The fly controller is taken from the source transform, and groundLayer is assigned after
        // this call.
        Init(this.transform, animator, rigidbody, capsuleCollider, Origen.transform.GetComponent<FlyCharacterPTW>(), InverseKinematics);
        groundLayer = Origen.groundLayer;
    }

    public void OnAnimatorIK(int layerIndex)
    {
        InverseKinematics.HeadIKSync(this.FlyCharacterPTW.fly);
        InverseKinematics.FootIK();
    }

    public override void UpdateMotor()
    {
        // A one-shot flag. It applies the received fly state, levels the pitch to zero and stops
        // speed, then clears itself so it runs once per toggle.
        if (InputPTW_Fly)
        {
            this.FlyCharacterPTW.fly = FlyCharacterPTW_fly;
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, transform.localEulerAngles.z);
            this.speed = 0f;
            InputPTW_Fly = false;
        }
        if (!this.FlyCharacterPTW.fly)
        {
            base.CheckGround();
            // Returning here also skips the animator update at the end.
            if (lockMovement) return;
            JumpHandler();
            ControlJumpBehaviour();
            ControlLocomotion();
            SprintHandler(this.isSprinting);
            CrouchHandler();
            Dirty = false;
        }
        animatorHandler.UpdateAnimator();
    }

    public override void CheckGround()
    {

        CheckGroundDistance();
        if (isGrounded && MoveAmount == 0.0f)
            capsuleCollider.material = maxFrictionPhysics;
        else if (isGrounded && MoveAmount != 0.0f)
            capsuleCollider.material = frictionPhysics;
        else
            capsuleCollider.material = slippyPhysics;
        // The horizontal speed, rounded to two decimals and clamped to 0..1, picks the ground
        // check distance. A velocity of (0.3, y, 0.4) gives 0.5, which is above 0.25, so
        // groundMaxDistance is used.
        float targetDist = Mathf.Clamp((float)System.Math.Round(new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z).magnitude, 2), 0f, 1f);
        float distance = groundMinDistance;

        if (targetDist > 0.25f)
            distance = groundMaxDistance;

        var stepOffset = StepOffset();

        // Being within 0.05 of the ground counts as grounded. Between that and the chosen
        // distance, the body is pushed along transform.up with double extraGravity unless it is
        // stepping or jumping.
        if (groundDistance <= 0.05f)
        {
            isGrounded = true;
        }
        else
        {
            if (groundDistance >= distance)
            {
                isGrounded = false;
                verticalVelocity = rigidbody.velocity.y;
                if (!stepOffset && !isJumping)
                    rigidbody.AddForce(transform.up * (extraGravity * Time.deltaTime), ForceMode.VelocityChange);
            }
            else if (!stepOffset && !isJumping)
            {
                rigidbody.AddForce(transform.up * ((extraGravity * 2) * Time.deltaTime), ForceMode.VelocityChange);
            }
        }
    }
    internal override bool StepOffset()
    {
        if (SincronizarRigidbodyVelocity)
        {
            
            // A square root below 0.1 means MoveAmount is below 0.01, so near-idle or airborne
            // motors never step.
            if (Mathf.Sqrt(MoveAmount) < 0.1f || !isGrounded) return false;
            RaycastHit hit;
            Vector3 dir = isStrafing && MoveAmount > 0 ? (transform.right * Horizontal + transform.forward * Vertical).normalized : transform.forward;
            // Casts down from stepOffsetEnd above the feet, just beyond the capsule radius in the
            // move direction, over a length of stepOffsetEnd minus stepOffsetStart.
            Ray ray = new Ray(transform.position + new Vector3(0, stepOffsetEnd, 0) + dir * (capsuleCollider.radius + 0.05f), Vector3.down);

            if (Physics.Raycast(ray, out hit, stepOffsetEnd - stepOffsetStart, groundLayer))
            {
                if (!hit.collider.isTrigger)
                    if (hit.point.y >= transform.position.y && hit.point.y <= transform.position.y + stepOffsetEnd)
                    {
                        // A non-trigger hit between foot height and foot height plus stepOffsetEnd
                        // makes the body take the synced velocity.
                        rigidbody.velocity = this.rigidbodyvelocity_or_flyForward;
                        return true;
                    }
            }
            return false;
        }
        else
        {
            
            return base.StepOffset();

        }
    }
    protected override void CrouchHandler()
    {
        float newColliderHeight = colliderHeight;
        float newColliderCenter = wasColliderVelocityCenter;

        if (isCrouching)
        {
            // For example, colliderHeight 2 and crouchHeight 0.5 give a target height of 1,
            // approached by Lerp at crouchSmooth times deltaTime each frame.
            newColliderHeight = colliderHeight * crouchHeight;
            newColliderCenter = wasColliderVelocityCenter * crouchHeight;
        }

        float oldHeight = capsuleCollider.height;
        capsuleCollider.height = Mathf.Lerp(capsuleCollider.height, newColliderHeight, crouchSmooth * Time.deltaTime);
        Mathf.Lerp(capsuleCollider.center.y, newColliderCenter, crouchSmooth * Time.deltaTime);
        // Moves the body toward half of this frame's height change, so its position follows the
        // capsule as it shrinks or grows.
        float yPos = Mathf.Lerp(transform.position.y, transform.position.y + ((capsuleCollider.height - oldHeight) / 2), crouchSmooth * Time.deltaTime);
        transform.position = new Vector3(transform.position.x, yPos, transform.position.z);
    }


    private void JumpHandler()
    {
     
        // Jumps whenever the synced jump flag is set.
        if (this.JumpValue)
        {
            this.Jump();
        }
    }

    public override void ControlLocomotion()
    {

        if (FreeLocomotionConditions)
            FreeMovement();
        else
            StrafeMovement();
    }

    public override void StrafeMovement()
    {
        // Strafe speed and direction come straight from the synced axes, clamped to -1..1.
        speed = Mathf.Clamp(Vertical, -1f, 1f);
        direction = Mathf.Clamp(Horizontal, -1f, 1f);
    }

    public override void FreeMovement()
    {

        speed = MoveAmount;
        if (MoveAmount != 0f && targetDirection.magnitude > 0.1f)
        {

            Vector3 targetDir = targetDirection.normalized;
            freeRotation = Quaternion.LookRotation(targetDir, transform.up);
            var diferenceRotation = freeRotation.eulerAngles.y - transform.eulerAngles.y;
            var eulerY = transform.eulerAngles.y;
            if (isGrounded || (!isGrounded && jumpAirControl))
            {
                // Any nonzero yaw difference targets the wanted yaw, which is then approached by
                // Lerp at freeRotationSpeed. This only happens on the ground or when
                // jumpAirControl is set.
                if (diferenceRotation < 0 || diferenceRotation > 0) eulerY = freeRotation.eulerAngles.y;
                var euler = new Vector3(transform.eulerAngles.x, eulerY, transform.eulerAngles.z);
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(euler), freeRotationSpeed * Time.deltaTime);
            }
        }
    }

    
    internal void OnAnimationMovePTW()
    {
        try
        {
            // The animator's root rotation is applied only while grounded, and exceptions here are
            // swallowed.
            if (!IsGrounded) return;
            transform.rotation = animator.rootRotation;
            this.SpeedObserver();
        }
        catch (System.Exception)
        {
        }
    }

    public override void FixedUpdatePTW()
    {
        if (this.FlyCharacterPTW.fly)
        {
            // The static flag shares the flying sprint state. The fly controller gets grounded
            // when within 0.05 of the ground, along with the synced axes and the sent flight
            // direction.
            HelperNetWork.VolandoSpring = IsSprinting;
            CheckGroundDistance();
            FlyCharacterPTW.FixedUpdatePTW(this.groundDistance <= 0.05f , Horizontal, Vertical,IsSprinting,false, rigidbodyvelocity_or_flyForward);
        }
        else
        {
            HelperNetWork.VolandoSpring =false;
            AirControl();
        }
    }

  

}
