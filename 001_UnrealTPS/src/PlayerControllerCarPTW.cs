
/*
 * Drives a car as the player's vehicle. Init binds the camera rig and the target's
 * VehicleController_PTW, starts play mode on the vehicle, and aligns both to the start point's
 * position and yaw. A camera mode change is raised again through this class's own
 * CambioCamaraEvent and reported through Log. Update turns the mouse wheel and vertical mouse
 * motion into follow-camera distance and height. OnExitPlayMode hides the controller and ends play
 * mode on the vehicle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControllerCarPTW : PlayerControllerPTW
{
    [HideInInspector]
    public VehicleController_PTW VehicleController_PTW;

    [HideInInspector]
    public EVP.VehicleCameraController CamaraController;
    public delegate void CambioCamaraModeDelegate(EVP.VehicleCameraController.Mode NuevoModoCamara);
    public event CambioCamaraModeDelegate CambioCamaraEvent;
    public delegate void DelegadoEventolog(string Texto, TipodeLog tipo, float Tiempo);
    public event DelegadoEventolog Log;

    internal override void Awake()
    {
        base.Awake();
    }

    private void CamaraController_CambioCamaraEvent(EVP.VehicleCameraController.Mode NuevoModoCamara)
    {
        // Raising the event again lets listeners react to camera changes without subscribing to
        // the camera controller, which Init only finds at runtime.
        if (CambioCamaraEvent != null)
        {
            CambioCamaraEvent(NuevoModoCamara);
        }
        if (Log != null)
        {
            // Each message goes out with the info log type and a time of 5, and an unlisted mode
            // sends nothing.
            switch (NuevoModoCamara)
            {
                case EVP.VehicleCameraController.Mode.AttachTo: Log("Car Attacht Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.SmoothFollow: Log("Car Smooth Follow Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.MouseOrbit: Log("Car Mouse Orbit Camera", TipodeLog.info, 5f); break;
                case EVP.VehicleCameraController.Mode.LookAt: Log("Car Look At Camera", TipodeLog.info, 5f); break;
                default:
                    break;
            }
        }
    }

    internal override void OnEnterPlayMode(bool VR, float PorcentajeResolucion)
    {
        base.OnEnterPlayMode(VR, PorcentajeResolucion);
        Panel.gameObject.SetActive(true);
    }
    internal override void OnExitPlayMode()
    {
        base.OnExitPlayMode();
        gameObject.SetActive(false);

        VehicleController_PTW.OnExitPlayMode();
    }
    internal override void Start()
    {
        base.Start();
    }
    internal override void Update()
    {
        base.Update();
        // The camera rules match the other vehicle controllers: wheel steps of 0.25 per unit,
        // zoom-in only while distance is positive, and height kept roughly between -0.5 and 35.5.
        if (InputPTW.MouseWheel.y != 0)
        {
            if (InputPTW.MouseWheel.y > 0)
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
        if (InputPTW.MouseDelta.y < 0 && CamaraController.smoothFollow.height < 35.5)
        {
            CamaraController.smoothFollow.height -= InputPTW.MouseDelta.y * 0.25f;
        }
        if (InputPTW.MouseDelta.y > 0 && CamaraController.smoothFollow.height > -0.5)
        {
            CamaraController.smoothFollow.height -= InputPTW.MouseDelta.y * 0.25f;
        }
    }


    internal override void OnDisable()
    {
        base.OnDisable();

        // Removes the handler that Init added, so running Init again does not add a second one.
        CamaraController.CambioCamaraEvent -= CamaraController_CambioCamaraEvent;
    }
    public override void Init(Transform PosicionInicial, Transform Target, Vector3 LookAt, DebugLogScreenPTW DebugLogScreenPTW)
    {
        base.Init(PosicionInicial, Target, LookAt, DebugLogScreenPTW);
        CamaraController = GetComponentInChildren<EVP.VehicleCameraController>();
        CamaraController.CambioCamaraEvent += CamaraController_CambioCamaraEvent;
        gameObject.transform.position = PosicionInicial.position;
        VehicleController_PTW = Target.GetComponent<VehicleController_PTW>();
        Target.gameObject.SetActive(true);
        VehicleController_PTW.OnEnterPlayMode();
        #region OrientacioInicial
        // Orientation keeps only the start point's yaw, for both this rig and the car.
        if (PosicionInicial != null)
        {
            Target.transform.position = PosicionInicial.position;
            transform.eulerAngles = new Vector3(0, PosicionInicial.eulerAngles.y, 0);
            Target.transform.eulerAngles = new Vector3(0, PosicionInicial.eulerAngles.y, 0);
        }
        #endregion
    }
}
