/*
 * Builds and holds reference points around an avatar model. On its first Awake it merges all child
 * renderer bounds, measures their extent along the object's right, up and forward axes, and
 * creates a "Transformadas Utiles" child with six face markers, a centre and a scratch point,
 * which DamePosition uses to turn 0..1 fractions into world positions. It also holds the eye and
 * rig data that cameras read, copies zoom defaults into a TPCamera in Init, relays mouse events to
 * a ColliderControllerPTW, and toggles the child AudioListener for play mode. While enabled it
 * registers itself as HelperCache.PlayerActivo.
 */
using SolvotoCore;
using UnityEngine;
using UnrealTPS;

public class PlayerTransformsUtiles : MonoBehaviour
{
    /// <summary>
    /// Reads and sets the flight element's visibility through its pivot's active flag; with no
    /// pivot it logs a warning, and reads return false.
    /// </summary>
    public bool ShowWings
    {
        get
        {
            if (PivotElementoVuelo != null)
            {
                return PivotElementoVuelo.gameObject.activeSelf;
            }
            else
            {
                DebugPTW.LogWarning("PlayerTransformUtiles sin PivotElementoVuelo!!!");
                return false;
            }

        }
        set
        {
            if (PivotElementoVuelo != null)
            {
                PivotElementoVuelo.gameObject.SetActive(value);
            }
            else
            {
                DebugPTW.LogWarning("PlayerTransformUtiles sin PivotElementoVuelo!!!");
            }
        }
    }

    public Transform PivotElementoVuelo;
    public ZoomSettingsPTW zoomSettingsDefault;
    public HumanoideRigPTW HumanoideRigPTW;
    public GameObject Pivot;

    /// <summary>
    /// Guards Awake so the markers are built once even though DamePosition calls Awake again; as a
    /// public field it is serialized, so a saved instance with it true skips the build.
    /// </summary>
    public bool inicializado;
    /// <summary>
    /// Filled by CrearCollidersEditMode; SetMRColliders then hands MR to each entry.
    /// </summary>
    public Collider[] CollidersEditMode;

    public Renderer MR;

    public ColliderControllerPTW CC;

    [HideInInspector]
    public Transform Frontal;
    [HideInInspector]
    public Transform Trasero;
    [HideInInspector]
    public Transform Izquierda;
    [HideInInspector]
    public Transform Derecha;
    [HideInInspector]
    public Transform Arriba;
    [HideInInspector]
    public Transform Abajo;
    public Transform Centro;
    public Transform CentroMasasTMP;

    /// <summary>
    /// When true, disabling this object keeps it as HelperCache.PlayerActivo; set through Visible.
    /// </summary>
    public bool CancelQuitar;

    /// <summary>
    /// Each component picks a point between two opposite markers on one axis: x from left to right,
    /// y from bottom to top, z from front to back, with Vector3.Lerp clamping each fraction to
    /// 0..1. Example: (0.5, 0, 0.5) gives the horizontal centre of the bottom face. The result is
    /// written into CentroMasasTMP, so that marker moves on every call, and its world position is
    /// returned. Awake runs first so the markers exist.
    /// </summary>
    public Vector3 DamePosition(Vector3 ValoresenPorcentaje)
    {
        Awake();
        float DX = Vector3.Lerp(Izquierda.localPosition, Derecha.localPosition, ValoresenPorcentaje.x).x;
        float DY = Vector3.Lerp(Abajo.localPosition, Arriba.localPosition, ValoresenPorcentaje.y).y;
        float DZ = Vector3.Lerp(Frontal.localPosition, Trasero.localPosition, ValoresenPorcentaje.z).z;
        CentroMasasTMP.localPosition = new Vector3(DX, DY, DZ);
        return CentroMasasTMP.position;
    }
    /// <summary>
    /// Half-size of an axis-aligned box measured along a direction: the sum of each absolute axis
    /// component times the matching extent. Example: extents (1, 2, 3) along (0.6, 0, 0.8) give 0.6
    /// + 2.4 = 3.0.
    /// </summary>
    private float ExtensionEn(Bounds b, Vector3 eje)
    {
        return Mathf.Abs(eje.x) * b.extents.x + Mathf.Abs(eje.y) * b.extents.y + Mathf.Abs(eje.z) * b.extents.z;
    }
    /// <summary>
    /// Renderer bounds are world-space and axis-aligned, so their extents are projected onto the
    /// object's rotated axes to place the markers on the model's own faces. With no renderers,
    /// nothing is built and the markers stay unset.
    /// </summary>
    private void Awake()
    {
        if (inicializado)
        {
            return;
        }
        inicializado = true;
        Renderer[] rs = GetComponentsInChildren<Renderer>(true);
        int cantidad = rs.Length;
        if (cantidad > 0)
        {
            // Starts from the first renderer and grows to enclose every other one, inactive
            // children included.
            Bounds b = new Bounds(rs[0].bounds.center, rs[0].bounds.size);

            for (int i = 1; i < cantidad; i++)
            {
                b.Encapsulate(rs[i].bounds);
            }
            float ex = ExtensionEn(b, transform.right);
            float ey = ExtensionEn(b, transform.up);
            float ez = ExtensionEn(b, transform.forward);
            GameObject Transformadas = new GameObject();
            Transformadas.name = "Transformadas Utiles";
            Transformadas.transform.SetParent(gameObject.transform);
            Transformadas.transform.localEulerAngles = Vector3.zero;
            Transformadas.transform.position = b.center;
            Transformadas.transform.SetAsFirstSibling();
            if (HumanoideRigPTW != null)
            {
                if (HumanoideRigPTW.Ojos != null)
                {
                    // Eyes from the rig override the zoom settings' eyes, and the rig learns its
                    // parent, which OjosPosition needs.
                    zoomSettingsDefault.Ojos = HumanoideRigPTW.Ojos.transform;
                    HumanoideRigPTW.Padre = this.transform;
                }
            }
            if (zoomSettingsDefault != null)
            {
                if (zoomSettingsDefault.Ojos == null)
                {
                    DebugPTW.logError("No se han definido los Ojos ni en HumanoideRigPTW ni en zoomSettingsDefault");

                }
            }
            // Each face marker sits at the centre plus or minus the projected extent and faces
            // outward along its axis.
            Frontal = new GameObject().transform;
            Frontal.SetParent(Transformadas.transform);
            Frontal.name = "Frontal";
            Frontal.position = b.center + (ez * transform.forward);
            Frontal.LookAt(b.center + (ez * 2) * transform.forward);

            Trasero = new GameObject().transform;
            Trasero.SetParent(Transformadas.transform);
            Trasero.name = "Trasero";
            Trasero.position = b.center - (ez * transform.forward);
            Trasero.LookAt(b.center - (ez * 2) * transform.forward);

            Izquierda = new GameObject().transform;
            Izquierda.SetParent(Transformadas.transform);
            Izquierda.name = "Izquierda";
            Izquierda.position = b.center - (ex * transform.right);
            Izquierda.LookAt(b.center - (ex * 2) * transform.right);

            Derecha = new GameObject().transform;
            Derecha.SetParent(Transformadas.transform);
            Derecha.name = "Derecha";
            Derecha.position = b.center + (ex * transform.right);
            Derecha.LookAt(b.center + (ex * 2) * transform.right);

            Arriba = new GameObject().transform;
            Arriba.SetParent(Transformadas.transform);
            Arriba.name = "Arriba";
            Arriba.position = b.center + (ey * transform.up);
            Arriba.LookAt(b.center + (ey * 2) * transform.up);

            Abajo = new GameObject().transform;
            Abajo.SetParent(Transformadas.transform);
            Abajo.name = "Abajo";
            Abajo.position = b.center - (ey * transform.up);
            Abajo.LookAt(b.center - (ey * 2) * transform.up);


            CentroMasasTMP = new GameObject().transform;
            CentroMasasTMP.SetParent(Transformadas.transform);
            CentroMasasTMP.name = "CentroMasasTMP";
            // The scratch point starts at the bottom centre; DamePosition moves it later.
            CentroMasasTMP.position = b.center - (b.extents.y * transform.up);
            CentroMasasTMP.LookAt(b.center - (b.extents.z * 2) * transform.up);



            Centro = Transformadas.transform;


        }

    }

    /// <summary>
    /// Replaces the zoom defaults and the rig with new objects filled from avatar bones, using the
    /// left eye bone as the eye point, and uses the avatar object as Pivot.
    /// </summary>
    public void FromAvatarBaseController(AvatarBaseController avatar)
    {
        zoomSettingsDefault = new ZoomSettingsPTW();
        zoomSettingsDefault.Ojos = avatar.DameTransformada(HumanBodyBones.LeftEye);
        HumanoideRigPTW = new HumanoideRigPTW();
        HumanoideRigPTW.FromAvatarBaseController(avatar);
        HumanoideRigPTW.Padre = this.transform;
        Pivot = avatar.AvatarObject;
    }

    /// <summary>
    /// Adds a ColliderControllerPTW to each child collider's object when it has none, and keeps the
    /// collider list for SetMRColliders.
    /// </summary>
    public void CrearCollidersEditMode()
    {
        CollidersEditMode = GetComponentsInChildren<Collider>(true);
        for (int i = 0, cantidad = CollidersEditMode.Length; i < cantidad; i++)
        {
            SolvotoCore.GameObjectExtensions.AddComponentSiNoExiste<ColliderControllerPTW>(CollidersEditMode[i].gameObject);
        }
    }

    /// <summary>
    /// Finds the child AudioListener (inactive ones included) on first use and turns it off; having
    /// no listener does nothing.
    /// </summary>
    public void ExitPlayMode()
    {
        if (AudioListener == null)
        {
            AudioListener = GetComponentInChildren<AudioListener>(true);
        }
        if (AudioListener != null)
        {
            AudioListener.enabled = false;
        }
    }

    /// <summary>
    /// Each mouse handler finds the first child ColliderControllerPTW on first use, gives it this
    /// MR if it has none, and passes the event on.
    /// </summary>
    private void OnMouseUpAsButton()
    {
        if (CC == null)
        {
            CC = GetComponentInChildren<ColliderControllerPTW>();
        }
        if (CC != null)
        {
            if (CC.MR == null)
            {
                CC.MR = MR;
            }
            CC.OnMouseUpAsButton();
        }

    }

    private void OnMouseEnter()
    {
        if (CC == null)
        {
            CC = GetComponentInChildren<ColliderControllerPTW>();
        }
        if (CC != null)
        {
            if (CC.MR == null)
            {
                CC.MR = MR;
            }
            CC.OnMouseEnter();
        }
    }

    private void OnMouseExit()
    {
        if (CC == null)
        {
            CC = GetComponentInChildren<ColliderControllerPTW>();
        }
        if (CC != null)
        {
            if (CC.MR == null)
            {
                CC.MR = MR;
            }
            CC.OnMouseExit();
        }
    }

    private AudioListener AudioListener;


    public void EnterPlayMode()
    {
        if (AudioListener == null)
        {
            AudioListener = GetComponentInChildren<AudioListener>(true);
        }
        if (AudioListener != null)
        {
            AudioListener.enabled = true;
        }
    }
    /// <summary>
    /// Copies height, distance and right offset into both the camera's default settings and its
    /// current values, with height read as the eyes' world y, then links MR to the edit-mode
    /// colliders.
    /// </summary>
    public void Init(TPCamera Camara)
    {
        if (zoomSettingsDefault != null)
        {
            Camara.defaultCameraSettings.height = zoomSettingsDefault.height;
            Camara.Height = zoomSettingsDefault.height;
            Camara.defaultCameraSettings.defaultDistance = zoomSettingsDefault.defaultDistance;
            Camara.DefaultDistance = zoomSettingsDefault.defaultDistance;
            Camara.defaultCameraSettings.rightOffset = zoomSettingsDefault.rightOffset;
            Camara.RightOffset = zoomSettingsDefault.rightOffset;
        }

        SetMRColliders();
    }
    /// <summary>
    /// The most recently enabled instance becomes HelperCache.PlayerActivo.
    /// </summary>
    private void OnEnable()
    {
        HelperCache.PlayerActivo = this;
    }
    /// <summary>
    /// Clears PlayerActivo only if it still points here and CancelQuitar is false, so disabling a
    /// different player never clears the active one.
    /// </summary>
    private void OnDisable()
    {
        if (HelperCache.PlayerActivo == this)
        {
            if (!CancelQuitar)
            {
                HelperCache.PlayerActivo = null;
            }

        }
    }

    /// <summary>
    /// Each collider in CollidersEditMode must carry a ColliderControllerPTW, which running
    /// CrearCollidersEditMode first ensures.
    /// </summary>
    public void SetMRColliders()
    {
        if (CollidersEditMode != null)
        {
            for (int i = 0, cantidad = CollidersEditMode.Length; i < cantidad; i++)
            {
                CollidersEditMode[i].GetComponent<ColliderControllerPTW>().MR = MR;
            }
        }
        else
        {
            Debug.LogWarning("No se han definido los CollidersEditMode, el objeto no se podrá seleccionar en la escena!!!");

        }
    }

    public void PivotSetActive(bool visible)
    {
        if (Pivot != null)
        {
            Pivot.SetActive(visible);
        }
    }

    /// <summary>
    /// Stores CancelQuitar before changing the active state so that OnDisable sees the flag when
    /// valor is false.
    /// </summary>
    public void Visible(bool valor, bool CancelQuitar)
    {
        this.CancelQuitar = CancelQuitar;
        gameObject.SetActive(valor);
    }
}
