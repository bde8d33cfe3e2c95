
/*
 * Drives a helicopter as the player's vehicle. It works like the airplane controller but uses the
 * base class's VCC camera rig. Init catches and logs any exception rather than throwing it; it
 * binds VCC and the target's HelicopterController and aligns both to the start point's position
 * and yaw. OnEnterPlayMode needs Init to have run first; it wires up the helicopter panel, the
 * camera and the explosion event. A camera mode change toggles the crosshair, refreshes particle
 * sizes and sends a log message, and hits spawn explosions limited by a cooldown that FixedUpdate
 * counts down.
 */
using UnityEngine;

using UnityEngine.UI;


public class PlayerControllerHelicopteroPTW : PlayerControllerPTW
{
    [HideInInspector]
    private HelicopterController HelicopterController;
    public PanelHelicopteroController PanelHelicopteroController;
    public GameObject Mirilla;
    internal ExplosionesSystemController ExplosionesSystem;
    private float lastTime;
    public float DeltaExplosionesMS = 0.2f;
    public float DeltaExplosionesMS0 = -1;
    public delegate void DelegadoEventolog(string Texto, TipodeLog tipo, float Tiempo);
    public event DelegadoEventolog Log;

    private void Start()
    {
        
    }

    private void FixedUpdate()
    {
        DeltaExplosionesMS0 -= Time.deltaTime;
    }

    /// <summary>
    /// Unity calls this Awake, which reaches the base initialization through AwakePTW so the camera
    /// and rig lookups still run.
    /// </summary>
    private void Awake()
    {
        AwakePTW();
    }

    internal void AwakePTW()
    {
        base.Awake();
    }

    private void CamaraController_CambioCamaraEvent(EVP.VehicleCameraController.Mode NuevoModoCamara)
    {
        Mirilla.SetActive(NuevoModoCamara == EVP.VehicleCameraController.Mode.AttachTo);
        if (HelicopterController)
        {
            HelicopterController.PlaneMovementAnimacionesController.UpdateSizeParticles();
        }
        if (Log != null)
        {
            switch (NuevoModoCamara)
            {
                case EVP.VehicleCameraController.Mode.AttachTo: Log("Helicopter Attacht Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.SmoothFollow: Log("Helicopter Smooth Follow Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.MouseOrbit: Log("Helicopter Mouse Orbit Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.LookAt: Log("Helicopter Look At Camera", TipodeLog.info, 5f); break;
                default:
                    break;
            }
        }
    }

    internal override void OnDisable()
    {
        base.OnDisable();

        // VCC is the rig that Init subscribed to, so this undoes that subscription.
        VCC.CambioCamaraEvent -= CamaraController_CambioCamaraEvent;
    }

    internal override void OnEnterPlayMode(bool VR, float PorcentajeResolucion)
    {
        base.OnEnterPlayMode(VR, PorcentajeResolucion);
        Panel.gameObject.SetActive(true);

        PanelHelicopteroController.Init(HelicopterController);
        HelicopterController.CamaraController = VCC;
        HelicopterController.ExplosionEvent += PlaneMovement_ExplosionEvent;

        // The AttachTo camera mode follows the helicopter's anchor transform.
        VCC.attachTo.attachTarget = HelicopterController.AnchorVR_PTW.transform;
    }

    private void PlaneMovement_ExplosionEvent(Vector3 posicion, BalaItemPTW bala, Transform Target)
    {
        // The first hit after play starts explodes at once because the cooldown begins at -1. Each
        // explosion then blocks others for DeltaExplosionesMS seconds of fixed updates.
        if (DeltaExplosionesMS0 < 0)
        {
            DeltaExplosionesMS0 = DeltaExplosionesMS;
            ExplosionesSystem.CrearExplosion(11, posicion, Target.gameObject, Quaternion.identity, Vector3.one, null);
        }
    }

    internal override void OnExitPlayMode()
    {
        base.OnExitPlayMode();
        gameObject.SetActive(false);
        // Play mode ends on the helicopter and it is hidden before the explosion handler is
        // removed, so the next OnEnterPlayMode adds the handler only once.
        HelicopterController.OnExitPlayMode();
        HelicopterController.Hide();
        HelicopterController.ExplosionEvent -= PlaneMovement_ExplosionEvent;
    }

    internal override void Update()
    {
        base.Update();
        if (InputPTW.MouseWheel.y != 0)
        {
            // Zoom-in moves 0.25 per wheel unit and stops once distance is no longer positive.
            // Zoom-out has no limit.
            if (InputPTW.MouseWheel.y > 0)
            {
                if (VCC.smoothFollow.distance > 0)
                {
                    VCC.smoothFollow.distance -= InputPTW.MouseWheel.y * 0.25f;
                }
            }
            else
            {
                VCC.smoothFollow.distance -= InputPTW.MouseWheel.y * 0.25f;
            }
        }
        // Height rises on downward mouse motion while below 35.5 and falls on upward motion while
        // above -0.5, each time by a quarter of the delta.
        if (InputPTW.MouseDelta.y < 0 && VCC.smoothFollow.height < 35.5)
        {
            VCC.smoothFollow.height -= InputPTW.MouseDelta.y * 0.25f;
        }
        if (InputPTW.MouseDelta.y > 0 && VCC.smoothFollow.height > -0.5)
        {
            VCC.smoothFollow.height -= InputPTW.MouseDelta.y * 0.25f;
        }
    }
    public override void Init(Transform PosicionInicial, Transform Target, Vector3 LookAt, DebugLogScreenPTW DebugLogScreenPTW)
    {
        try
        {
            // If anything here fails, such as a missing component on Target, the error is logged
            // and the remaining steps are skipped.
            base.Init(PosicionInicial, Target, LookAt, DebugLogScreenPTW);

            VCC = GetComponentInChildren<EVP.VehicleCameraController>();
            VCC.CambioCamaraEvent += CamaraController_CambioCamaraEvent;
            Mirilla.SetActive(VCC.mode == EVP.VehicleCameraController.Mode.AttachTo);
            gameObject.transform.position = PosicionInicial.position;

            HelicopterController = Target.GetComponent<HelicopterController>();
            Target.gameObject.SetActive(true);
            HelicopterController.OnEnterPlayMode();
            HelicopterController.Reset();
            #region OrientacioInicial
            if (PosicionInicial != null)
            {
                Target.transform.position = PosicionInicial.position;
                transform.eulerAngles = new Vector3(0, PosicionInicial.eulerAngles.y, 0);
                Target.transform.eulerAngles = new Vector3(0, PosicionInicial.eulerAngles.y, 0);
            }
            #endregion
        }
        catch (System.Exception e)
        {
            DebugPTW.LogError("Error en PlayerControllerHeliconptero: ", e);
        }
    }
}
