/*
 * Keeps one player controller per mode (third person, car, plane, helicopter) and switches between
 * them. Init records the mode, starts that controller, points the explosion system at it, locks
 * the cursor and returns the target's AnchorVR_PTW with the controller's panel attached. Hide
 * exits the mode stored by the last Init and frees the cursor. Awake hands the explosion system to
 * the controllers and subscribes to the car, plane and helicopter Log events, Start does the same
 * for the underwater camera switcher, and every handler re-raises this class's Log. ActivarCamara
 * toggles scripts on the main camera to suit the mode.
 */
using System;
using UnityEngine;

public class PlayersControllersCam : MonoBehaviour
{
    /// <summary>
    /// Written by Init and read by Transformada and Hide to choose which controller to act on.
    /// </summary>
    private TipoControllerPlayer _TipoControllerActivo;

    public TipoControllerPlayer TipoControllerActivo
    {
        get { return _TipoControllerActivo; }
        set { _TipoControllerActivo = value; }
    }

    public CamaraUnderWaterPTW CamaraPrincipal;

    #region Player Car
    public PlayerControllerCarPTW PlayerCar;
    #endregion

    #region Player TPS
    public PlayerControllerThirdPersonPTW PlayerTPS;
    #endregion

    #region Aviones
    [SerializeField]
    public PlayerControllerAvionPTW PlayerAvion;
    #endregion

    #region Helicopteros
    public PlayerControllerHelicopteroPTW PlayerHelicoptero;
    #endregion

    public ExplosionesSystemController ExplosionesSystem;
    public CambiarCamarasWaterVolume EnviromentPTW_CambiarCamarasUnderwater;

    /// <summary>
    /// Modes without a case here, such as CamaraEdicion, log and return null, so callers must
    /// expect null.
    /// </summary>
    public Transform Transformada //NO TOCAR!!
    {
        get
        {
            switch (_TipoControllerActivo)
            {
                case TipoControllerPlayer.TerceraPersona:
                    return PlayerTPS.transform;
                case TipoControllerPlayer.Coche:
                    return PlayerCar.transform;
                case TipoControllerPlayer.Avion:
                    return PlayerAvion.transform;
                case TipoControllerPlayer.Helicoptero:
                    return PlayerHelicoptero.transform;
                default:
                    DebugPTW.Log("No hay trasformada definida!!!");
                    return null;
            }
        }
    }

    /// <summary>
    /// Set true by Init and false by Hide.
    /// </summary>
    public bool Activo;


    /// <summary>
    /// The same signature is used by the child controllers' Log events, which lets the handlers
    /// below pass their arguments straight through.
    /// </summary>
    public delegate void DelegadoEventolog(string Texto, TipodeLog tipo, float Tiempo);
    public event DelegadoEventolog Log;



    private void Awake()
    {
        if (ExplosionesSystem == null)
        {
            DebugPTW.LogError("Debes rellenar la variable ExplosionesSystem");
        }
        // The car shares the third-person weapon set, while the plane and helicopter get the whole
        // explosion system.
        PlayerTPS.ArmasPerson = ExplosionesSystem.ArmasThirdPerson;
        PlayerCar.ArmasPerson = ExplosionesSystem.ArmasThirdPerson;
        PlayerAvion.ExplosionesSystem = ExplosionesSystem;
        PlayerHelicoptero.ExplosionesSystem = ExplosionesSystem;
        // The third-person controller is not subscribed, so only these three controllers' messages
        // reach Log.
        PlayerCar.Log += PlayerCar_Log;
        PlayerAvion.Log += PlayerAvion_Log;
        PlayerHelicoptero.Log += PlayerHelicoptero_Log;
    }

    private void PlayerCar_Log(string Texto, TipodeLog tipo, float Tiempo)
    {
        // Raising Log with no subscribers would throw a NullReferenceException, so each forwarding
        // handler checks first.
        if (Log != null)
        {
            Log(Texto, tipo, Tiempo);
        }
    }

    private void PlayerAvion_Log(string Texto, TipodeLog tipo, float Tiempo)
    {
        if (Log != null)
        {
            Log(Texto, tipo, Tiempo);
        }
    }

    private void PlayerHelicoptero_Log(string Texto, TipodeLog tipo, float Tiempo)
    {
        if (Log != null)
        {
            Log(Texto, tipo, Tiempo);
        }
    }


    /// <summary>
    /// Activo and the mode are stored before the switch, so a mode with no case is still recorded
    /// and returns null. Target must hold an AnchorVR_PTW (inactive ones are found too) plus
    /// whatever component the chosen mode initialises.
    /// </summary>
    public AnchorVR_PTW Init(TipoControllerPlayer TipoController, Transform PosicionInicial, Transform Target, Vector3 LookAt, bool VR, DebugLogScreenPTW DebugLogScreenPTW, float PorcentajeResolucion)
    {
        Activo = true;
        _TipoControllerActivo = TipoController;
        switch (_TipoControllerActivo)
        {
            case TipoControllerPlayer.TerceraPersona:

                PlayerTPS.Init(PosicionInicial, Target, LookAt, DebugLogScreenPTW);
                PlayerTPS.OnEnterPlayMode(VR, PorcentajeResolucion);
                // Each case sets both the camera transform and the active controller on the
                // explosion system, so both follow the mode switch.
                ExplosionesSystem.CamaraTransformLookAtExplosion = PlayerTPS.Camara.transform;

                ExplosionesSystem.PlayerControllerActivo = PlayerTPS;
                // Passing true includes inactive children, so the shooting controller is found
                // even while the target is still hidden.
                Target.GetComponentInChildren<DisparosControllerThirdPerson>(true).Init(ExplosionesSystem);
                LockCursor(true);
                var Panel = Target.GetComponentInChildren<AnchorVR_PTW>(true);
                Panel.Panel = PlayerTPS.Panel;
                ActivarCamara(TipoController, VR);

                // Only the third-person case turns the target's parent on, and only when the
                // target isn't already active in the hierarchy.
                if (!Target.gameObject.activeInHierarchy)
                {
                    Target.transform.parent.gameObject.SetActive(true);
                }

                return Panel;

            case TipoControllerPlayer.Coche:
                PlayerCar.gameObject.SetActive(true);
                PlayerCar.Init(PosicionInicial, Target, LookAt, DebugLogScreenPTW);
                PlayerCar.OnEnterPlayMode(VR, PorcentajeResolucion);
                // Without the includeInactive flag, this lookup skips inactive objects, so the
                // vehicle controller must already be active.
                Target.GetComponentInChildren<VehicleController_PTW>().Init(ExplosionesSystem, PlayerCar.Panel);
                ExplosionesSystem.CamaraTransformLookAtExplosion = PlayerCar.CamaraController.transform;

                ExplosionesSystem.PlayerControllerActivo = PlayerCar;
                LockCursor(true);
                // The controller's own camera renders only outside VR.
                PlayerCar.GetComponentInChildren<Camera>(true).enabled = !VR;
                var Panel2 = Target.GetComponentInChildren<AnchorVR_PTW>(true);
                Panel2.Panel = PlayerCar.Panel;
                ActivarCamara(TipoController, VR);

                return Panel2;

            case TipoControllerPlayer.Avion:

                PlayerAvion.gameObject.SetActive(true);
                PlayerAvion.Init(PosicionInicial, Target, LookAt, DebugLogScreenPTW);
                PlayerAvion.OnEnterPlayMode(VR, PorcentajeResolucion);
                ExplosionesSystem.CamaraTransformLookAtExplosion = PlayerAvion.CamaraController.transform;
                ExplosionesSystem.PlayerControllerActivo = PlayerAvion;
                LockCursor(true);
                PlayerAvion.GetComponentInChildren<Camera>(true).enabled = !VR;
                var Panel3 = Target.GetComponentInChildren<AnchorVR_PTW>(true);
                Panel3.Panel = PlayerAvion.Panel;
                ActivarCamara(TipoController, VR);

                return Panel3;


            case TipoControllerPlayer.Helicoptero:
                PlayerHelicoptero.gameObject.SetActive(true);
                PlayerHelicoptero.Init(PosicionInicial, Target, LookAt, DebugLogScreenPTW);
                PlayerHelicoptero.OnEnterPlayMode(VR, PorcentajeResolucion);
                // The helicopter controller receives the player controller, and the explosion
                // system uses the VCC transform rather than a CamaraController.
                Target.GetComponentInChildren<HelicopterController>().Init(PlayerHelicoptero);
                ExplosionesSystem.CamaraTransformLookAtExplosion = PlayerHelicoptero.VCC.transform;

                ExplosionesSystem.PlayerControllerActivo = PlayerHelicoptero;
                LockCursor(true);
                PlayerHelicoptero.GetComponentInChildren<Camera>(true).enabled = !VR;
                var Panel4 = Target.GetComponentInChildren<AnchorVR_PTW>(true);
                Panel4.Panel = PlayerHelicoptero.Panel;
                ActivarCamara(TipoController, VR);

                return Panel4;
            default:
                return null;
        }
    }

    /// <summary>
    /// Activo is cleared before the switch; any exception from an exit call is caught and logged
    /// instead of reaching the caller.
    /// </summary>
    public void Hide()
    {
        try
        {
            Activo = false;
            switch (_TipoControllerActivo)
            {
                case TipoControllerPlayer.TerceraPersona:

                    PlayerTPS.OnExitPlayMode();
                    LockCursor(false);
                    break;
                case TipoControllerPlayer.Coche:

                    PlayerCar.OnExitPlayMode();
                    LockCursor(false);
                    break;
                case TipoControllerPlayer.Avion:

                    PlayerAvion.OnExitPlayMode();
                    LockCursor(false);
                    break;

                case TipoControllerPlayer.Helicoptero:

                    PlayerHelicoptero.OnExitPlayMode();
                    LockCursor(false);
                    break;

                default:
                    // Reached for modes without a case, such as CamaraEdicion; the cursor is then
                    // left as it was.
                    DebugPTW.LogError("No definida la transformada!!!");
                    break;
            }
        }
        catch (Exception ex)
        {
            DebugPTW.logError("Error en PlayerControllersCam.Hide(): " + ex.Message);
        }
    }

    /// <summary>
    /// Lock state and visibility always change together: locked means hidden, unlocked means shown.
    /// </summary>
    public void LockCursor(bool lockCursor)
    {
        if (lockCursor)
        {
            CursorPTW.lockState = CursorLockMode.Locked;
            CursorPTW.visible = false;
        }
        else
        {
            CursorPTW.lockState = CursorLockMode.None;
            CursorPTW.visible = true;
        }
    }


    public void Start()
    {
        // Replaces the switcher's camera list with the main camera alone before calling
        // ActivarCamara(0); ActivarCamara below passes the same 0 for every mode.
        EnviromentPTW_CambiarCamarasUnderwater.CamarasUnderWater.Clear();
        EnviromentPTW_CambiarCamarasUnderwater.CamarasUnderWater.Add(CamaraPrincipal);
        EnviromentPTW_CambiarCamarasUnderwater.ActivarCamara(0);
        // Subscribed in Start, after the controller subscriptions made in Awake.
        EnviromentPTW_CambiarCamarasUnderwater.Log += EnviromentPTW_CambiarCamarasUnderwater_Log;
    }

    private void EnviromentPTW_CambiarCamarasUnderwater_Log(string Texto, TipodeLog tipo, float Tiempo)
    {
        if (Log != null)
        {
            Log(Texto, tipo, Tiempo);
        }
    }

    /// <summary>
    /// Only components on CamaraPrincipal change here. CamaraEdicion turns the orthographic mover
    /// on and the player camera scripts off; the play modes turn the mover off and enable Camera,
    /// CameraFadeOnStart and that mode's script. Init calls this with its own mode, so the
    /// CamaraEdicion case is reached only from other callers.
    /// </summary>
    public void ActivarCamara(TipoControllerPlayer TipoControllerPlayer, bool VR)
    {
        switch (TipoControllerPlayer)
        {
            case TipoControllerPlayer.CamaraEdicion:

                CamaraPrincipal.gameObject.GetComponent<CameraFadeOnStart>().enabled = false;
                CamaraPrincipal.gameObject.GetComponent<MoveCamaraOrtografica>().enabled = true;
                CamaraPrincipal.gameObject.GetComponent<UnrealTPS.TPCamera>().enabled = false;
                CamaraPrincipal.gameObject.GetComponent<PlayerControllerThirdPersonPTW>().enabled = false;
                CamaraPrincipal.gameObject.GetComponent<EVP.VehicleCameraController>().enabled = false;
                CamaraPrincipal.gameObject.GetComponent<PlayerControllerAvionPTW>().enabled = false;

                EnviromentPTW_CambiarCamarasUnderwater.ActivarCamara(0);
                break;

            case TipoControllerPlayer.TerceraPersona:

                EnviromentPTW_CambiarCamarasUnderwater.ActivarCamara(0);
                // Turning the GameObject off and on makes Unity run OnDisable and OnEnable on its
                // components before the mode's scripts are enabled.
                CamaraPrincipal.gameObject.SetActive(false);
                CamaraPrincipal.gameObject.SetActive(true);
                CamaraPrincipal.gameObject.GetComponent<MoveCamaraOrtografica>().enabled = false;
                CamaraPrincipal.gameObject.GetComponent<Camera>().enabled = true;
                CamaraPrincipal.gameObject.GetComponent<CameraFadeOnStart>().enabled = true;

                CamaraPrincipal.gameObject.GetComponent<PlayerControllerThirdPersonPTW>().enabled = true;
                break;

            case TipoControllerPlayer.Coche:

                // Any exception here is discarded, and the steps after the failing one in this
                // block don't run.
                try
                {
                    EnviromentPTW_CambiarCamarasUnderwater.ActivarCamara(0);
                    CamaraPrincipal.gameObject.SetActive(false);
                    CamaraPrincipal.gameObject.SetActive(true);
                    CamaraPrincipal.gameObject.GetComponent<MoveCamaraOrtografica>().enabled = false;
                    CamaraPrincipal.gameObject.GetComponent<Camera>().enabled = true;
                    CamaraPrincipal.gameObject.GetComponent<CameraFadeOnStart>().enabled = true;

                    CamaraPrincipal.gameObject.GetComponent<EVP.VehicleCameraController>().enabled = true;

                }
                catch (Exception)
                {
                };

                break;
            case TipoControllerPlayer.Avion:

                try
                {
                    EnviromentPTW_CambiarCamarasUnderwater.ActivarCamara(0);
                    CamaraPrincipal.gameObject.SetActive(false);
                    CamaraPrincipal.gameObject.SetActive(true);
                    CamaraPrincipal.gameObject.GetComponent<MoveCamaraOrtografica>().enabled = false;
                    CamaraPrincipal.gameObject.GetComponent<Camera>().enabled = true;
                    CamaraPrincipal.gameObject.GetComponent<CameraFadeOnStart>().enabled = true;

                    // Plane mode enables both the plane controller and the vehicle camera
                    // controller.
                    CamaraPrincipal.gameObject.GetComponent<PlayerControllerAvionPTW>().enabled = true;

                    CamaraPrincipal.gameObject.GetComponent<EVP.VehicleCameraController>().enabled = true;

                }
                catch (Exception)
                {

                }
                break;

            case TipoControllerPlayer.Helicoptero:

                try
                {
                    EnviromentPTW_CambiarCamarasUnderwater.ActivarCamara(0);
                    CamaraPrincipal.gameObject.SetActive(false);
                    CamaraPrincipal.gameObject.SetActive(true);
                    CamaraPrincipal.gameObject.GetComponent<MoveCamaraOrtografica>().enabled = false;
                    CamaraPrincipal.gameObject.GetComponent<Camera>().enabled = true;
                    CamaraPrincipal.gameObject.GetComponent<CameraFadeOnStart>().enabled = true;

                    // Helicopter mode likewise enables its own controller together with the
                    // vehicle camera controller.
                    CamaraPrincipal.gameObject.GetComponent<PlayerControllerHelicopteroPTW>().enabled = true;

                    CamaraPrincipal.gameObject.GetComponent<EVP.VehicleCameraController>().enabled = true;

                }
                catch (Exception)
                {

                }
                break;
        }


    }
}
