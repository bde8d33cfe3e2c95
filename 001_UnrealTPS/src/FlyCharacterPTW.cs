/*
 * Flight controller for a rigidbody character: the fly property toggles gravity and animator
 * state, and FixedUpdatePTW sends each physics step's input either to an attached ElementoVueloPTW
 * or to this class's own steering. Awake caches components and animator hashes and Start reads the
 * camera from HelperCache; both must run before flight is used. UpdateFOV swaps the camera's
 * default field of view between sprintFOV and the current HelperCache value on sprint press and
 * release.
 */
using UnityEngine;
using UnrealTPS;

public class FlyCharacterPTW : MonoBehaviour
{
    [HideInInspector] public PlayerTransformsUtiles PlayerTransformsUtiles;
    public float flySpeed = 4.0f;
    public float sprintFactor = 4.0f;
    public float flyMaxVerticalAngle = 60;
    public float turnSmoothing = 0.06f;

    public float sprintFOV = 100;
    /// <summary>
    /// Holds -1 until the first sprint press or release assigns a field of view.
    /// </summary>
    public float targetFOV = -1;
    public float FovOriginal
    {
        get => HelperCache.FovActual;
    }

    int flyBool;
    int hFloat, vFloat;
    int groundedBool;

    /// <summary>
    /// Static, so it reflects whichever instance last assigned fly.
    /// </summary>
    public static bool Flying;
    bool _fly = false;
    public bool fly
    {
        get
        {
            return _fly;
        }
        // The animator bool and the enter and exit calls run only on a real change, but gravity
        // and Flying are rewritten on every assignment.
        set
        {
            if (_fly != value)
            {
                _fly = value;
                anim.SetBool(flyBool, _fly);

                if (!_fly)
                {
                    ExitFly();
                }
                else
                {
                    EnterFly();
                }
            }

            RigidBody.useGravity = !_fly;
            Flying = _fly;
        }
    }
    UnrealTPS.TPCamera TPCamera;
    public ElementoVueloPTW ElementoVuelo;
    CapsuleCollider col;
    Rigidbody RigidBody;
    Animator anim;
    public Transform playerCameraTransform;
    Camera playerCamera;
            

    Vector3 lastDirection;
    float h;
    float v;

    /// <summary>
    /// Zeroes the animator's H and V without damping, stands the capsule on Y and stops the body,
    /// so landing carries no flight momentum.
    /// </summary>
    public void ExitFly()
    {
        if (ElementoVuelo != null)
        {
            ElementoVuelo.ExitFly();
        }
        col.direction = 1;
        anim.SetFloat(hFloat, 0);
        anim.SetFloat(vFloat, 0);

        RigidBody.velocity = Vector3.zero;
    }
    void EnterFly()
    {
        if (ElementoVuelo != null)
        {
            ElementoVuelo.EnterFly();
        }
    }
    void Awake()
    {
        flyBool = Animator.StringToHash("Fly");
        hFloat = Animator.StringToHash("H");
        vFloat = Animator.StringToHash("V");
        groundedBool = Animator.StringToHash("Grounded");
        col = GetComponent<CapsuleCollider>();
        RigidBody = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        ElementoVuelo = GetComponentInChildren<ElementoVueloPTW>();
        this.PlayerTransformsUtiles = GetComponent<PlayerTransformsUtiles>();
    }

    /// <summary>
    /// The current element is destroyed immediately, before the new one is parented under
    /// PivotElementoVuelo and initialised.
    /// </summary>
    public void SetElementoVuelo(ElementoVueloPTW Elemento)
    {
        if (ElementoVuelo != null)
        {
            DestroyImmediate(ElementoVuelo.gameObject);
        }

        Elemento.SetPadre(this.PlayerTransformsUtiles.PivotElementoVuelo);
        ElementoVuelo = Elemento;
        ElementoVuelo.Init(anim, RigidBody, col, hFloat, vFloat, turnSmoothing, playerCameraTransform,this);
    }

    void Start()
    {
        playerCameraTransform = HelperCache.PlayerCameraTransform;
        playerCamera = HelperCache.PlayerCameraTransform.GetComponent<Camera>();
        TPCamera = playerCameraTransform.GetComponent<TPCamera>();
        if (ElementoVuelo != null)
        {
            ElementoVuelo.Init(anim, RigidBody, col, hFloat, vFloat, turnSmoothing, playerCameraTransform,this);
        }
    }

    /// <summary>
    /// h and v are stored first so IsMoving, passed to the element as its moving flag, reflects
    /// this step's input.
    /// </summary>
    public void FixedUpdatePTW(bool isGrounded, float Horizontal, float Vertical, bool InputPTWSprint, bool SoyYo, Vector3 Forward)
    {
        anim.SetBool(groundedBool, isGrounded);
        h = Horizontal;
        v = Vertical;
        
        if (ElementoVuelo != null)
        {
            ElementoVuelo.FixedUpdatePTW(isGrounded, InputPTWSprint, IsMoving(), flySpeed, sprintFactor, Horizontal, Vertical, SoyYo, Forward);
        }
        else
        {
            LocalFixedUpdate(InputPTWSprint, SoyYo, Forward);
        }

        
    }

    public void IniciarSprinFOV()
    {
        targetFOV = this.sprintFOV;
        TPCamera.fovdefault = targetFOV;
        
    }

    public void FinalizarSprinGov()
    {
        targetFOV = FovOriginal;
        TPCamera.fovdefault = targetFOV;
    }

    public void LocalFixedUpdate(bool IsSprinting, bool SoyYo, Vector3 Forward)
    {
        UpdateAnim(h, v);
        FlyManagement(h, v, IsSprinting, SoyYo, Forward);
    }

    public void UpdateAnim(float Horizontal, float Vertical)
    {
        h = Horizontal;
        v = Vertical;
        anim.SetFloat(hFloat, Horizontal, 0.1f, Time.deltaTime);
        anim.SetFloat(vFloat, Vertical, 0.1f, Time.deltaTime);
    }

    void FlyManagement(float horizontal, float vertical, bool IsSprinting, bool SoyYo, Vector3 Forward)
    {
        // Example: flySpeed 4, sprintFactor 4, sprinting, input (0, 1) gives acceleration 4 × 100
        // × 4 = 1600 along camera forward.
        Vector3 movement = Rotating(horizontal, vertical, SoyYo, Forward) * flySpeed * 100.0f * (IsSprinting ? sprintFactor : 1);
        
        RigidBody.AddForce(movement, ForceMode.Acceleration);


        if (horizontal != 0 || vertical != 0)
        {
            RigidBody.velocity = Vector3.zero;
        }
    }

    internal void UpdateFOV()
    {
        // Both checks run each call, so a press and release in one frame end with the original
        // field of view.
        if (InputPTW.Sprint_down)
        {
            IniciarSprinFOV();
        }
        if (InputPTW.Sprint_up)
        {
            FinalizarSprinGov();
        }
    }

    Vector3 Rotating(float horizontal, float vertical, bool SoyYo, Vector3 Forward)
    {
        Vector3 forward;
        if (SoyYo)
        {
            forward = playerCameraTransform.TransformDirection(Vector3.forward);
        }
        else
        {
            forward = Forward;
        }

        forward = forward.normalized;

        // Forward turned 90° about Y and flattened: forward (0, 0, 1) gives right (1, 0, 0).
        Vector3 right = new Vector3(forward.z, 0, -forward.x);

        // Not normalised: diagonal input (1, 1) gives length about 1.41, so diagonal flight pushes
        // harder.
        Vector3 targetDirection = forward * vertical + right * horizontal;

        if (IsMoving() && targetDirection != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(targetDirection);
            // turnSmoothing is the fraction of the remaining angle closed per call; 0.06 closes 6
            // percent each physics step.
            Quaternion newRotation = Quaternion.Slerp(RigidBody.rotation, targetRotation, turnSmoothing);
            RigidBody.MoveRotation(newRotation);
            SetLastDirection(targetDirection);
        }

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

    public bool IsMoving()
    {
        return h != 0 || v != 0;
    }

    public Vector3 GetLastDirection()
    {
        return lastDirection;
    }

    public void SetLastDirection(Vector3 direction)
    {
        lastDirection = direction;
    }

    public void Repositioning()
    {
        if (lastDirection != Vector3.zero)
        {
            // Dropping y, in the stored field itself, makes the target heading level so the body
            // pitches back to horizontal.
            lastDirection.y = 0;
            Quaternion targetRotation = Quaternion.LookRotation(lastDirection);
            Quaternion newRotation = Quaternion.Slerp(RigidBody.rotation, targetRotation, turnSmoothing);
            RigidBody.MoveRotation(newRotation);
        }
    }

}
