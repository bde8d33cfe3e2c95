/*
 * Feeds the cockpit instruments from a helicopter each frame, the same way the aircraft panel
 * does. Awake finds the instruments among the children, inactive ones included. Init must supply
 * the HelicopterController before Update runs, because Update reads it without a check.
 */
using UnityEngine;

public class PanelHelicopteroController : MonoBehaviour
{
    private HelicopterController PlaneMovement;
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
        TcController = GetComponentInChildren<TcController>(true);
        AltimetroPTW = GetComponentInChildren<AltimetroPTW>(true);

        vsi_script = GetComponentInChildren<vsi_script>(true);
        hsi_script = GetComponentInChildren<hsi_script>(true);
        asi_script = GetComponentInChildren<asi_script>(true);
    }

    public void Init(HelicopterController PlaneMovement)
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

        // Each instrument is updated only if Awake found it, because Unity's object truth test
        // skips a missing one.
        if (HorizonteArtificial) HorizonteArtificial.UpdatePTW(AnglePich_x, AngleRoll_z);
        if (TcController) TcController.UpdatePTW(AngleYaw_y, AngleRoll_z);
        if (AltimetroPTW) AltimetroPTW.UpdatePTW(Altura);
        // The vertical-speed dial gets the pitch and the magnitude of the whole velocity, not a
        // vertical component.
        if (vsi_script) vsi_script.UpdatePTW(AnglePich_x, VelocidadRigidBody.magnitude);
        if (hsi_script) hsi_script.UpdatePTW(VelocidadRigidBody, AngleRoll_z);
        // Speed is multiplied by 3.6, so 20 from the controller shows as 72 on the dial.
        if (asi_script) asi_script.UpdatePTW(PlaneMovement.Actualspeed * 3.6f);
    }
}
