
/*
 * Base class for the player vehicle controllers. Awake finds the camera and the camera rig among
 * the children. Init points the rig at the target and makes sure the target has a
 * PlayerTransformsUtiles. The play-mode methods show the player panel and later restore it.
 * Subclasses override the lifecycle hooks and call these versions first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControllerPTW : MonoBehaviour
{
    public PlayerTransformsUtiles PlayerTransformsUtiles;
    public Transform Target;
    public Slider Vida;
    public Slider Balas;
    public Image damageImage;
    public Camera Camara;
    public PanelPlayer Panel;
    [HideInInspector]
    public List<TipoArmaPTW> ArmasPerson;
    public EVP.VehicleCameraController VCC;
    public DebugLogScreenPTW DebugLogScreenPTW;

    internal virtual void Awake()
    {
        if (Camara == null)
        {
            // The search includes inactive children, so a disabled camera or rig is still found.
            Camara = GetComponentInChildren<Camera>(true);
        }
        if (VCC == null)
        {
            VCC = GetComponentInChildren<EVP.VehicleCameraController>(true);
        }
    }

    public virtual void InitVCC()
    {
        if (VCC == null)
        {
            VCC = GetComponentInChildren<EVP.VehicleCameraController>(true);
        }
    }

    public virtual void Init(Transform PosicionInicial, Transform Target, Vector3 LookAt, DebugLogScreenPTW DebugLogScreenPTW)
    {
        this.DebugLogScreenPTW = DebugLogScreenPTW;
        this.Target = Target;
        if (VCC != null)
        {
            VCC.target = Target;
        }
        PlayerTransformsUtiles = this.Target.GetComponentInChildren<PlayerTransformsUtiles>(true);
        if (PlayerTransformsUtiles == null)
        {
            PlayerTransformsUtiles =this.Target.gameObject.AddComponent<PlayerTransformsUtiles>();
        }
    }
    public virtual void OnCollisionEnter(Collision collision)
    {
    }

    public virtual void OnCollisionExit(Collision collision)
    {
    }

    public virtual void OnCollisionStay(Collision collision)
    {
    }

    internal virtual void OnEnterPlayMode(bool VR, float PorcentajeResolucion)
    {
        Panel.Show(Camara, PorcentajeResolucion);
        if (!VR)
        {
            // Outside VR the camera renders to no headset eye, like an ordinary screen camera.
            Camara.stereoTargetEye = StereoTargetEyeMask.None;
        }
    }
    internal virtual void OnExitPlayMode()
    {
        // The order matters: the panel reinitializes its sub-panels and returns to its recorded
        // parent, rotation and scale. Then Hide deactivates it and shows its crosshair again.
        Panel.OnExitPlayMode();
        Panel.SetPadreOriginal();
        Panel.gameObject.SetActive(false);
        Panel.Hide();
    }
    internal virtual void Start()
    {
    }
    internal virtual void Update()
    {
    }

    internal virtual void OnDisable()
    {
    }
}
