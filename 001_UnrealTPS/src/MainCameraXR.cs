/*
 * Switches the main camera into and out of VR. EnterVR shows the controllers and VR canvas, wires
 * the controller configuration, creates the VR manager from its prefab on first use, subscribes to
 * its events and starts XR. The manager's events are re-raised through this component's own
 * events, and each one turns this component and the camera rig on or off through Enabled. Once VR
 * is active, the head tracker is moved under CameraScale and shifted until it sits at the rig
 * origin. ExitVR reverses these steps over several frames and then stops XR.
 */
using UnityEngine;
using UnityEngine.SpatialTracking;

public class MainCameraXR : MonoBehaviour
{
    [HideInInspector] public float OffsetY;
    public Quest2ControllerAnim Quest2ControllerAnim_Izquierdo;
    public Quest2ControllerAnim Quest2ControllerAnim_Derecho;
    public VRTeleporter VRTeleporter;
    public MandosMandosConfiguracion MandosMandosConfiguracion;

    public GameObject Mandos;
    public TrackedPoseDriverPTW Izquierda;
    public TrackedPoseDriverPTW Derecha;

    [HideInInspector] public HVRCameraRigPTW MainCameraPadre;
    public VRHurricanePTW VRHurricanePTWPrefab;
    VRHurricanePTW VRHurricanePTW;
    public PlayerTransformsUtiles PlayerTransformsUtiles;

    public GameObject CanvasVR;
    public GameObject PanelNegroFueraGafas;
    
    public Transform CameraScale;

    public UnrealTPS.TPCamera TPCamera;

    public TrackedPoseDriver TrackedPoseDriver;

    /// <summary>
    /// Static, so VRHurricanePTW here names the type, not the field: the flag is shared by every
    /// instance.
    /// </summary>
    public static bool VRActiva
    {
        get { return VRHurricanePTW.VRActiva; }
        set { VRHurricanePTW.VRActiva = value; }
    }


    public bool SaliendoVR
    {
        get { return VRHurricanePTW.SaliendoVR; }
        // Any assignment, true or false, disables this component before forwarding the value.
        set
        {
            enabled = false;
            VRHurricanePTW.SaliendoVR = value;
        }
    }

    public bool EntrandoEnVR => VRHurricanePTW.EntrandoEnVR;

    /// <summary>
    /// Uses an inspector-assigned TrackedPoseDriver if present, otherwise the first one among the
    /// children, inactive ones included.
    /// </summary>
    public void Awake()
    {
        if (TrackedPoseDriver == null)
        {
            TrackedPoseDriver = GetComponentInChildren<TrackedPoseDriver>(true);
        }
        MainCameraPadre = GetComponentInChildren<HVRCameraRigPTW>(true);
    }
    public void EnterVR()
    {
        // A second call while VR is active or starting only logs an error.
        if (!VRActiva && !EntrandoEnVR)
        {
            Mandos.SetActive(true);
            CanvasVR.SetActive(true);
            PanelNegroFueraGafas?.SetActive(false);

            MandosMandosConfiguracion.TransformadaPlayer =  HelperNetWork.MiAvatarTransform;
            MandosMandosConfiguracion.Quest2ControllerAnim_Izquierdo = Quest2ControllerAnim_Izquierdo;
            MandosMandosConfiguracion.Quest2ControllerAnim_Derecho = Quest2ControllerAnim_Derecho;
            VRTeleporter.bodyTransforn = MandosMandosConfiguracion.TransformadaPlayer;
            MandosMandosConfiguracion.VRTeleporter = VRTeleporter;
       
            // The manager is created once and reused on later entries, so its handlers are never
            // subscribed twice.
            if (VRHurricanePTW == null)
            {
                VRHurricanePTW = Instantiate(VRHurricanePTWPrefab).GetComponentInChildren<VRHurricanePTW>();
                VRHurricanePTW.Init(TrackedPoseDriver, MainCameraPadre, MandosMandosConfiguracion);
                VRHurricanePTW.VRActivaChange += VRHurricanePTW_VRActivaChange;
                VRHurricanePTW.VRActivada += VRHurricanePTW_VRActivada;
                VRHurricanePTW.VRActivadaError += VRHurricanePTW_VRActivadaError;
                VRHurricanePTW.VRDesactivada += VRHurricanePTW_VRDesactivada;
            }

            VRHurricanePTW.StartXR();

            TPCamera = MainCameraPadre.GetComponentInChildren<UnrealTPS.TPCamera>();
        }
        else
        {
            if (VRActiva)
            {
                Debug.LogError("VR ya está activa!!");
            }
            else
            {
                Debug.LogError("Ya se está entrando en la VR!!!");
            }
        }
    }

    private void VRHurricanePTW_VRDesactivada()
    {
        VRDesactivada?.Invoke();
        Enabled(false);
    }

    private void VRHurricanePTW_VRActivadaError()
    {
        VRActivadaError?.Invoke();
        Enabled(false);
    }

    private void VRHurricanePTW_VRActivada()
    {
        VRActivada?.Invoke();
        // Reparenting comes before positioning so that the CameraScale offset applies to the
        // tracked head.
        TrackedPoseDriver.transform.SetParent(CameraScale);
        InitialiceCameraVRPosition();
        Enabled(true);
    }

    public void InitialiceCameraVRPosition()
    {
        StartCoroutine(InitCamerVRPostion());
    }

    System.Collections.IEnumerator InitCamerVRPostion()
    {
        CameraScale.localPosition = Vector3.zero;

        yield return new WaitForEndOfFrame();

        // Loops while y is exactly zero, i.e. until tracking reports a height. Example: a head
        // local position of (0.1, 1.6, 0.2) sets CameraScale to (-0.1, -1.6, -0.2), which cancels
        // the head offset and ends the loop.
        while (CameraScale.localPosition.y == 0)
        {
            CameraScale.localPosition = -TrackedPoseDriver.transform.localPosition;
            yield return new WaitForEndOfFrame();
        }

        VRPosicionadoVisor?.Invoke();
    }

    public delegate void BoolDelegate(bool value);

    /// <summary>
    /// Static, so a handler receives changes regardless of which instance raised them.
    /// </summary>
    public static event BoolDelegate VRActivaChange;
    
    private void VRHurricanePTW_VRActivaChange(bool value)
    {
        VRActivaChange?.Invoke(value);
    }


    public delegate void SinArgumentosDelegado();
    public event SinArgumentosDelegado VRActivada;
    public event SinArgumentosDelegado VRPosicionadoVisor;
    public event SinArgumentosDelegado VRDesactivada;
    public event SinArgumentosDelegado VRActivadaError;

    public void ExitVR()
    {
        StartCoroutine(ExitVRInternal());
    }

   System.Collections.IEnumerator ExitVRInternal()
    {
        Mandos.SetActive(false);
        SaliendoVR = true;
        PanelNegroFueraGafas?.SetActive(true);

        // Waits five end-of-frame points, with the black panel showing, before hiding the canvas
        // and leaving the network VR state.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        CanvasVR.SetActive(false);

        HelperNetWork.ExitVR();

        SaliendoVR = false;
        TrackedPoseDriver.enabled = false;
        OffsetY = 0f;
        Enabled(false);
        VRHurricanePTW.StopXR();
    }

    public void CalibrarAlturaCamara()
    {
        try
        {
            // Positive when the camera is above the eyes. Example: camera y 1.8 and eyes y 1.6
            // give OffsetY 0.2, so TPCamera gets -0.2.
            OffsetY = Camera.main.transform.position.y - PlayerTransformsUtiles.HumanoideRigPTW.Ojos.position.y;
            TPCamera.OffsetY = -OffsetY; 
        }
        catch (System.Exception){    }
    }

    private void Update()
    {
        // Update runs only while the component is enabled, so Enabled(false) stops these
        // recalculations and the R key.
        if (PlayerTransformsUtiles != null)
        {
            OffsetY = Camera.main.transform.position.y - PlayerTransformsUtiles.HumanoideRigPTW.Ojos.position.y;

            if (InputPTW.GetKeyDown(KeyCode.R))
            {
                CalibrarAlturaCamara();
            }
        }
    }

    public void CargandoFromPortal()
    {
        Enabled(false);
    }

    /// <summary>
    /// The component and the camera rig are always switched together.
    /// </summary>
    public void Enabled(bool value)
    {
        enabled = value;
        MainCameraPadre.enabled = value;
    }
}
