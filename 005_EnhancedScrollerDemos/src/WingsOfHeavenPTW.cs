/*
 * Adds winged flight on top of ElementoVueloPTW. Entering or leaving flight tweens the wing
 * Animator's blend parameters to open or close the wings, and each physics step sets the flapping
 * flags from grounded state. Input also becomes camera-relative acceleration on the rigidbody.
 * Wing behaviour exists only if Alas is assigned at Awake, which moves isFlapping_ID off -1; the
 * overrides check that value before touching AlasAnimator.
 */
using UnityEngine;



public class WingsOfHeavenPTW : ElementoVueloPTW
{
    private int isFlapping_ID = -1;
    private int isFlapping_L_ID = -1;
    public Vector3 Fuerza; 
    Animator AlasAnimator;
    int blendClosed; //2d
    int blendClosed_L;//2d
    int wingSpread;//3d
    int wingSpread_L;//3d
    public GameObject Alas;
    public LeanTweenType TweenType = LeanTweenType.linear;
    public float TiempoAnimacion;
    private int _Cutoff_ID;
    #region variables inicio.
    public override void Awake()
    {
        base.Awake();
        if (Alas != null)
        {
            AlasAnimator = Alas.GetComponent<Animator>();
            isFlapping_ID = Animator.StringToHash("isFlapping");
            isFlapping_L_ID = Animator.StringToHash("isFlapping_L");
            blendClosed = Animator.StringToHash("blendClosed");
            blendClosed_L = Animator.StringToHash("blendClosed_L");
            wingSpread = Animator.StringToHash("wingSpread");
            wingSpread_L = Animator.StringToHash("wingSpread_L");
            _Cutoff_ID = Shader.PropertyToID("_Cutoff");
            // Runs the closing tween once at start, so the wings begin blending toward -1 and the
            // flapping flags start cleared.
            ExitFly();
        }
    }
    #endregion
    public override void EnterFly()
    {
        base.EnterFly();
        if (isFlapping_ID != -1)
        {
            LeanTween.cancel(gameObject);
            // Tweens the blend value from -1 to -0.5 over TiempoAnimacion, passing each step to
            // DisolverAlas. When it ends, FinDisolverAlas restarts flapping if the character is
            // still flying.
            LeanTween.value(gameObject, DisolverAlas, -1F, -0.5F, TiempoAnimacion).setEase(TweenType).setOnComplete(FinDisolverAlas);
            Alas.SetActive(true);
        }
    }
    public override void ExitFly()
    {
        base.ExitFly();
        // ExitFly only touches AlasAnimator when Alas is assigned.
        if (isFlapping_ID != -1)
        {
            LeanTween.cancel(gameObject);
            LeanTween.value(gameObject, DisolverAlas, -0.5F, -1F, TiempoAnimacion).setEase(TweenType).setOnComplete(FinDisolverAlas);
            AlasAnimator.SetBool(isFlapping_ID, false);
            AlasAnimator.SetBool(isFlapping_L_ID, false);
        }
    }
    public override void FixedUpdatePTW(bool isGrounded, bool IsSprinting, bool isMoving, float flyspeed, float sprintFactor, float Horizontal, float Vertical, bool Soyyo, Vector3 Foward)
    {
        base.FixedUpdatePTW(isGrounded, IsSprinting, isMoving, flyspeed, sprintFactor, Horizontal, Vertical, Soyyo, Foward);
        if (isFlapping_ID != -1)
        {
           
            if (isGrounded)
            {
                AlasAnimator.SetBool(isFlapping_ID, false);
                AlasAnimator.SetBool(isFlapping_L_ID, false);
            }
            else // en vuelo
            {
                // Both branches set the same flags, so in the air flapping is on whether or not
                // FlyCharacter reports movement.
                if (FlyCharacter.IsMoving())
                {
                    AlasAnimator.SetBool(isFlapping_ID, true);
                    AlasAnimator.SetBool(isFlapping_L_ID, true);
                }
                else
                {
                    AlasAnimator.SetBool(isFlapping_ID, true);
                    AlasAnimator.SetBool(isFlapping_L_ID, true);
                }
            }
        }
    }
   
    void FinDisolverAlas()
    {
        LeanTween.cancel(this.gameObject);
        if (Alas != null && FlyCharacter.fly )//con este es para que la animacion comienze al terminar.
        {
            AlasAnimator.SetBool(isFlapping_ID, true);
            AlasAnimator.SetBool(isFlapping_L_ID, true);
        }
    }
    void DisolverAlas(float valor)
    {
        // One tween value drives all four blend parameters, so both wings open and close together.
        AlasAnimator.SetFloat(blendClosed, valor);
        AlasAnimator.SetFloat(blendClosed_L, valor);
        AlasAnimator.SetFloat(wingSpread, valor);
        AlasAnimator.SetFloat(wingSpread_L, valor);
    }
    public override void LocalFixedUpdate(bool IsSprinting, bool isMoving, float Horizontal, float Vertical, bool SoyYo, Vector3 Forward)
    {
        h = Horizontal;
        v = Vertical;
        this.isMoving = isMoving;
        // The 0.1 damp time eases the HFloatID and VFloatID parameters toward the raw input
        // instead of jumping.
        anim.SetFloat(HFloatID, h, 0.1f, Time.deltaTime);
        anim.SetFloat(VFloatID, v, 0.1f, Time.deltaTime);
        FlyManagement(h, v, IsSprinting, SoyYo, Forward);
    }
    public override void FlyManagement(float horizontal, float vertical, bool IsSprinting, bool SoyYo, Vector3 Forward)
    {
        Vector3 move = Rotating(horizontal, vertical);
        // Scales the direction by flySpeed, by 100 plus the x component of the player's local
        // rotation quaternion, and by sprintFactor when sprinting. For example, flySpeed 2 with x
        // at 0 gives 200 times the direction.
        Fuerza = move * flySpeed * (100F+TransformPlayer.localRotation.x) * (IsSprinting ? sprintFactor : 1);
        RigidBody.AddForce(Fuerza, ForceMode.Acceleration);
        if (horizontal != 0 || vertical != 0)
        {
            // With any input, velocity is zeroed after the force is queued, so each step's motion
            // comes from the acceleration just added, not from carried-over speed.
            RigidBody.velocity = Vector3.zero;
        }
    }
    public Vector3 Rotating(float horizontal, float vertical)
    {
        Vector3 targetDirection;
        Vector3 forward = PlayerCameraTransform.TransformDirection(Vector3.forward);
        forward = forward.normalized;
        // Turns forward 90 degrees about the vertical axis and drops y; for example, forward
        // (0,0,1) gives right (1,0,0).
        Vector3 right = new Vector3(forward.z, 0, -forward.x);
        targetDirection = forward * vertical + right * horizontal;
        if (isMoving && targetDirection != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(targetDirection);
            Quaternion newRotation = Quaternion.Slerp(RigidBody.rotation, targetRotation, turnSmoothing);
            RigidBody.MoveRotation(newRotation);
            SetLastDirection(targetDirection);
        }
        // Input within 0.2 of zero on both axes counts as idle: the body turns back toward the
        // last direction and the collider direction is set to 1; otherwise it is set to 2.
        if (!(Mathf.Abs(horizontal) > 0.2) && !(Mathf.Abs(vertical) > 0.2))
        {
            Repositioning();
            col.direction = 1;
        }
        else
        {
            col.direction = 2;
        }

        return targetDirection;
    }
    public void SetLastDirection(Vector3 direction)
    {
        lastDirection = direction;
    }
    public void Repositioning()
    {
        if (lastDirection != Vector3.zero)
        {
            // Zeroing y, which also changes the stored lastDirection, keeps the return rotation
            // upright so it turns only about the vertical axis.
            lastDirection.y = 0;
            Quaternion targetRotation = Quaternion.LookRotation(lastDirection);
            Quaternion newRotation = Quaternion.Slerp(RigidBody.rotation, targetRotation, turnSmoothing);
            RigidBody.MoveRotation(newRotation);
        }
    }

}
