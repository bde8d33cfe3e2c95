/*
 * Base flight element for the flying character: FlyCharacterPTW calls Init with its animator,
 * rigidbody, capsule, animator hashes and camera, then calls FixedUpdatePTW every physics step.
 * FixedUpdatePTW stores speed, sprint factor and the moving flag, and LocalFixedUpdate updates the
 * animator and steers the body. Steering turns toward the camera-relative input, applies an
 * acceleration force and switches the capsule axis around a 0.2 dead zone. Subclasses can override
 * the virtual steps and the EnterFly and ExitFly hooks, which do nothing here.
 */
using UnityEngine;


public class ElementoVueloPTW : MonoBehaviour
{
    [HideInInspector] public FlyCharacterPTW FlyCharacter;

    public Vector3 offsetLocalposition;
    [HideInInspector] public Animator anim;
    [HideInInspector] public Rigidbody RigidBody;
    [HideInInspector] public Transform TransformPlayer;
    [HideInInspector] public CapsuleCollider col;
    [HideInInspector] public int HFloatID;
    [HideInInspector] public int VFloatID;
    public float turnSmoothing;
    [HideInInspector] public Transform PlayerCameraTransform;
    [HideInInspector] public bool isMoving;
    [HideInInspector] public float _flySpeed;
    /// <summary>
    /// Scaled on read: a stored 4 with ElementoSpeedFactor 1.5 reads as 6, while the setter stores
    /// the unscaled value.
    /// </summary>
    public float flySpeed
    {
        get
        {
            return _flySpeed * ElementoSpeedFactor;
        }

        set
        {
            _flySpeed = value;
        }
    }
    float _sprintFactor;
    public float sprintFactor { get => _sprintFactor;
        set => _sprintFactor = value; }
    [HideInInspector] public float h;
    [HideInInspector] public float v;
    public Vector3 lastDirection;

    public float ElementoSpeedFactor = 1f;
    /// <summary>
    /// Must run before FixedUpdatePTW; TransformPlayer is read from the rigidbody, so R cannot be
    /// null.
    /// </summary>
    public void Init(Animator A, Rigidbody R, CapsuleCollider C, int HFloatID, int VFloatID, float turnSmoothing, Transform PlayerCameraTransform, FlyCharacterPTW flyCharacterPTW)
    {
        FlyCharacter = flyCharacterPTW;
        anim = A;
        RigidBody = R;
        TransformPlayer = RigidBody.transform;
        col = C;
        this.VFloatID = VFloatID;
        this.HFloatID = HFloatID;
        this.turnSmoothing = turnSmoothing;
        this.PlayerCameraTransform = PlayerCameraTransform;
    }

    public virtual void Awake()
    {

    }

    public virtual void FixedUpdatePTW(bool isGrounded, bool IsSprinting,bool isMoving, float flyspeed, float sprintFactor, float Horizontal, float Vertical,bool SoyYo, Vector3 Forward)
    {
        flySpeed = flyspeed;
        this.sprintFactor = sprintFactor;
        this.isMoving = isMoving;
        LocalFixedUpdate(IsSprinting, isMoving, Horizontal, Vertical,SoyYo, Forward);
    }

    public virtual void EnterFly()
    {

    }

    public virtual void ExitFly()
    {

    }

    /// <summary>
    /// h and v are stored before UpdateAnim because that method reads these fields rather than its
    /// arguments.
    /// </summary>
    public virtual void LocalFixedUpdate(bool IsSprinting, bool isMoving, float Horizontal, float Vertical, bool SoyYo, Vector3 Forward)
    {
        h = Horizontal;
        v = Vertical;
        this.isMoving = isMoving;
        UpdateAnim(h, v);
        FlyManagement(h, v, IsSprinting, SoyYo, Forward);
    }

    public void UpdateAnim(float Horizontal, float Vertical)
    {
        anim.SetFloat(HFloatID, h, 0.1f, Time.deltaTime);
        anim.SetFloat(VFloatID, v, 0.1f, Time.deltaTime);
    }

    public virtual void FlyManagement(float horizontal, float vertical, bool IsSprinting, bool SoyYo, Vector3 Forward)
    {
        Vector3 movement = Rotating(horizontal, vertical, SoyYo, Forward);
        // Uses the scaled flySpeed: speed 4, factor 1, no sprint and unit input give an
        // acceleration of 400.
        RigidBody.AddForce(movement * flySpeed * 100.0f * (IsSprinting ? sprintFactor : 1), ForceMode.Acceleration);


        if (horizontal != 0 || vertical != 0)
        {
            // Clearing velocity drops momentum from earlier steps while input is held; the force
            // queued above still acts this step.
            RigidBody.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Parents the element under the pivot and places it at offsetLocalposition in that pivot's
    /// space.
    /// </summary>
    internal void SetPadre(Transform pivotElementoVuelo)
    {
        gameObject.transform.SetParent(pivotElementoVuelo);
        gameObject.transform.localPosition = offsetLocalposition;
    }

    public Vector3 Rotating(float horizontal, float vertical, bool SoyYo, Vector3 Forward)
    {
        Vector3 forward;
        if (SoyYo)
        {
            forward = PlayerCameraTransform.TransformDirection(Vector3.forward);
        }
        else
        {
            forward = Forward;
        }

        forward = forward.normalized;

        Vector3 right = new Vector3(forward.z, 0, -forward.x);

        Vector3 targetDirection = forward * vertical + right * horizontal;

        // Turning depends on the isMoving flag supplied by the caller, not on the input values
        // themselves.
        if (isMoving && targetDirection != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(targetDirection);
            Quaternion newRotation = Quaternion.Slerp(RigidBody.rotation, targetRotation, turnSmoothing);
            RigidBody.MoveRotation(newRotation);
            SetLastDirection(targetDirection);
        }

        // Inside the 0.2 dead zone the body levels toward its last heading and the capsule stands
        // on Y (direction 1); otherwise it lies along Z (direction 2).
        if (!(Mathf.Abs(horizontal) > 0.2 || Mathf.Abs(vertical) > 0.2))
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
            lastDirection.y = 0;
            Quaternion targetRotation = Quaternion.LookRotation(lastDirection);
            Quaternion newRotation = Quaternion.Slerp(RigidBody.rotation, targetRotation, turnSmoothing);
            RigidBody.MoveRotation(newRotation);
        }
    }
}
