/*
 * Copies an aircraft's attitude, heading, velocity, altitude and speed into the cockpit instrument
 * components once per frame. Awake finds each instrument among the children, inactive ones
 * included. Init supplies the aircraft and must run before the first Update, because Update reads
 * it without a null check. Any instrument that Awake did not find is skipped. RectTransformPTW
 * separately rescales a UI rect from a 1920x1080 reference size to the current resolution.
 */
using UnityEngine;

public class PanelAvionController : MonoBehaviour
{
    private PlaneMovement PlaneMovement;
    private HorizonteArtificial HorizonteArtificial;
    private TcController TcController;
    private AltimetroPTW AltimetroPTW;
    private vsi_script vsi_script;
    private hsi_script hsi_script;
    private asi_script asi_script;
    public RectTransform hsi, asi, adi, alt, tc, vsi;
    public Vector3 VelocidadRigidBody = Vector3.zero;
    public float Altura;
    private float AngleRoll_z, AnglePich_x, AngleYaw_y;

    public void Awake()
    {
        HorizonteArtificial = GetComponentInChildren<HorizonteArtificial>(true);
        _ = HorizonteArtificial;

        TcController = GetComponentInChildren<TcController>(true);
        _ = TcController;
        AltimetroPTW = GetComponentInChildren<AltimetroPTW>(true);
        _ = AltimetroPTW;

        vsi_script = GetComponentInChildren<vsi_script>(true);
        _ = vsi_script;
        hsi_script = GetComponentInChildren<hsi_script>(true);
        _ = hsi_script;
        asi_script = GetComponentInChildren<asi_script>(true);
        _ = asi_script;
    }

    public void Init(PlaneMovement PlaneMovement)
    {
        this.PlaneMovement = PlaneMovement;
    }

    private void Update()
    {
        var CurrentAngles = PlaneMovement.transform.eulerAngles;
        AngleRoll_z = PlaneMovement.roll;
        AnglePich_x = PlaneMovement.pitch;
        AngleYaw_y = PlaneMovement.heading;
        VelocidadRigidBody = PlaneMovement.VelocidadRigidBody;
        Altura = PlaneMovement.Altura;

        // Pitch goes in the first argument, which the horizon stores as Altura and hands on to its
        // pitch children.
        if (HorizonteArtificial) HorizonteArtificial.UpdatePTW(AnglePich_x, AngleRoll_z);
        if (TcController) TcController.UpdatePTW(AngleYaw_y, AngleRoll_z);
        if (AltimetroPTW) AltimetroPTW.UpdatePTW(Altura);
        if (vsi_script) vsi_script.UpdatePTW(AnglePich_x, VelocidadRigidBody.magnitude);
        if (hsi_script) hsi_script.UpdatePTW(VelocidadRigidBody, AngleRoll_z);
        // The speed is multiplied by 3.6 before display, so 50 becomes 180 on the dial.
        if (asi_script) asi_script.UpdatePTW(PlaneMovement.Actualspeed * 3.6f);
    }
}

public class RectTransformPTW
{
    public RectTransform RectTransform;
    public Vector2 SizeStart1920 = Vector2.zero;

    public RectTransformPTW(RectTransform RectTransform)
    {
        this.RectTransform = RectTransform;
        // The size at construction is taken as the size intended for a 1920x1080 screen.
        SizeStart1920 = RectTransform.sizeDelta;
        RectTransform.pivot = Vector2.zero;
    }

    public void UpdateSize()
    {
        var ScreenUsado = Screen.currentResolution;
        var SizeObjetivo = new Vector2(SizeStart1920.x * (ScreenUsado.width / 1920f),
            SizeStart1920.y * (ScreenUsado.height / 1080f));
        // At exactly 1920x1080 nothing is written, and a size that already matches is not
        // reassigned. Example: a 200x100 start size at 2560x1440 becomes about 266.7x133.3.
        if (ScreenUsado.width != 1920 || ScreenUsado.height != 1080)
            if (SizeObjetivo.x != RectTransform.sizeDelta.x || SizeObjetivo.y != RectTransform.sizeDelta.y)
                RectTransform.sizeDelta = SizeObjetivo;
    }
}
