
/*
 * Drives an airplane as the player's vehicle. Init binds the camera rig and the target's
 * PlaneMovement and places both at the start point. OnEnterPlayMode then wires up the flight
 * panel, the camera and the explosion event, so Init must run first. A camera mode change toggles
 * the crosshair, refreshes particle sizes and sends a log message. Hits reported by PlaneMovement
 * spawn explosions limited by a cooldown that FixedUpdate counts down, and Update maps the mouse
 * wheel and vertical mouse motion to the follow camera's distance and height.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerControllerAvionPTW : PlayerControllerPTW
{
    [HideInInspector]
    private PlaneMovement PlaneMovement;
    public PanelAvionController PanelAvionController;
    public GameObject Mirilla;
    [HideInInspector] 
    public EVP.VehicleCameraController CamaraController;
    internal ExplosionesSystemController ExplosionesSystem;
    private float lastTime;
    public delegate void DelegadoEventolog(string Texto, TipodeLog tipo, float Tiempo);
    public event DelegadoEventolog Log;
    public float DeltaExplosionesMS = 0.2f;
    public float DeltaExplosionesMS0 = -1;

    internal override void Awake()
    {
        base.Awake();
    }

    internal override void OnDisable()
    {
        base.OnDisable();
     
        CamaraController.CambioCamaraEvent -= CamaraController_CambioCamaraEvent;
    }

    private void CamaraController_CambioCamaraEvent(EVP.VehicleCameraController.Mode NuevoModoCamara)
    {
        // The crosshair shows only in AttachTo mode.
        Mirilla.SetActive(NuevoModoCamara == EVP.VehicleCameraController.Mode.AttachTo);
        if (PlaneMovement)
        {
            PlaneMovement.PlaneMovementAnimacionesController.UpdateSizeParticles();
        }
        if (Log!= null)
        {
            
            switch (NuevoModoCamara)
            {
                case EVP.VehicleCameraController.Mode.AttachTo: Log("Airplane Attacht Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.SmoothFollow: Log("Airplane Smooth Follow Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.MouseOrbit: Log("Airplane Mouse Orbit Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.LookAt: Log("Airplane Look At Camera", TipodeLog.info, 5f); break;
                default:
                    break;
            }
        }
    }

    internal override void OnEnterPlayMode(bool VR, float PorcentajeResolucion)
    {
        base.OnEnterPlayMode(VR, PorcentajeResolucion);
        Panel.gameObject.SetActive(true);
        PanelAvionController.Init(PlaneMovement);
        PlaneMovement.CamaraController = CamaraController;
        PlaneMovement.ExplosionEvent += PlaneMovement_ExplosionEvent;
        CamaraController.attachTo.attachTarget = PlaneMovement.AttachPivot;
    }

    private void PlaneMovement_ExplosionEvent(Vector3 posicion, BalaItemPTW bala, Transform Target)
    {
        // The cooldown starts at -1, so the first hit explodes at once and any later hit within
        // DeltaExplosionesMS seconds is dropped. For example, 0.2 s at a 0.02 s fixed step spans
        // ten FixedUpdate calls.
        if (DeltaExplosionesMS0 < 0)
        {
            DeltaExplosionesMS0 = DeltaExplosionesMS;
            ExplosionesSystem.CrearExplosion(11, posicion, Target.gameObject, Quaternion.identity, Vector3.one, null);
        }
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the cooldown drops by
        // one fixed step per physics tick.
        DeltaExplosionesMS0-=Time.deltaTime;
    }
    internal override void OnExitPlayMode()
    {
        base.OnExitPlayMode();
        gameObject.SetActive(false);
        // The airplane is hidden and the explosion handler is removed, so that the next
        // OnEnterPlayMode does not subscribe the handler a second time.
        PlaneMovement.OnExitPlayMode(); PlaneMovement.Hide();
        PlaneMovement.ExplosionEvent -= PlaneMovement_ExplosionEvent;

        Panel.OnExitPlayMode();
    }
    internal override void Start()
    {
        base.Start();
    }
    internal override void Update()
    {
        base.Update();
        if (InputPTW.MouseWheel.y != 0)
        {
            // Scrolling up zooms in by 0.25 per wheel unit, but only while distance is above zero,
            // so distance can end slightly below zero (0.1 becomes -0.15). Scrolling down zooms
            // out with no upper limit.
            if (InputPTW.MouseWheel.y > 0 )
            {
                if (CamaraController.smoothFollow.distance > 0)
                {
                    CamaraController.smoothFollow.distance -= InputPTW.MouseWheel.y * 0.25f;
                }
            }
            else
            {
                CamaraController.smoothFollow.distance -= InputPTW.MouseWheel.y * 0.25f;
            }
        }
        // Moving the mouse down raises the camera while height is under 35.5, and moving it up
        // lowers the camera while height is above -0.5. The check runs before the step, so one
        // step can pass either limit.
        if (InputPTW.MouseDelta.y < 0 && CamaraController.smoothFollow.height < 35.5)
        {
            CamaraController.smoothFollow.height -= InputPTW.MouseDelta.y * 0.25f;
        }
        if (InputPTW.MouseDelta.y > 0 && CamaraController.smoothFollow.height > -0.5)
        {
            CamaraController.smoothFollow.height -= InputPTW.MouseDelta.y * 0.25f;
        }
    }
    public override void Init(Transform PosicionInicial, Transform Target, Vector3 LookAt, DebugLogScreenPTW DebugLogScreenPTW)
    {
        base.Init(PosicionInicial, Target, LookAt, DebugLogScreenPTW);

        CamaraController = GetComponentInChildren<EVP.VehicleCameraController>();
        CamaraController.CambioCamaraEvent += CamaraController_CambioCamaraEvent;
        Mirilla.SetActive(CamaraController.mode == EVP.VehicleCameraController.Mode.AttachTo);
        gameObject.transform.position = PosicionInicial.position;

        PlaneMovement = Target.GetComponent<PlaneMovement>();
        Target.gameObject.SetActive(true);
        PlaneMovement.OnEnterPlayMode();
        PlaneMovement.Reset();
        #region OrientacioInicial
        // Only yaw is taken from the start point, so the airplane and the rig start level whatever
        // the spawn point's pitch or roll.
        if (PosicionInicial != null)
        {
            Target.transform.position = PosicionInicial.position;
            transform.eulerAngles = new Vector3(0, PosicionInicial.eulerAngles.y, 0);
            Target.transform.eulerAngles = new Vector3(0, PosicionInicial.eulerAngles.y, 0);
        }
        #endregion
    }
}
