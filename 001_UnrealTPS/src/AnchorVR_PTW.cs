/*
 * Anchors a VR camera under a generated child transform so that the headset's tracked offset can
 * be cancelled, and provides a world-space canvas for UI panels. Awake records the starting local
 * pose, creates the "Hijo" child, builds or positions the Canvas and looks up Padre from the
 * nearest Rigidbody. SetCamaraVR parents the camera under Hijo, attaches the canvas and the panel,
 * and schedules a recenter request. The ColocarCamara flag can also be raised by InputPTW in
 * Update, and OnGUI then performs the recenter. Update also shifts the anchor each frame by
 * InputPTW.DeltaCamaraVR.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR;
public class AnchorVR_PTW : MonoBehaviour
{

    public GameObject Gizmo;
    public Transform TranformadaFoward;
    [Header("Script encargado de colocar la Camara de VR")]
    public bool CanvasEstatico;
    public GameObject CanvasPanelesIndividuales;
    public Canvas Canvas;
    [HideInInspector]
    public Transform Hijo;
    public Camera camaraVR;
    [HideInInspector]
    public Transform Padre;
    PanelPlayer _panel;
    [HideInInspector]
    public PanelPlayer Panel { get { return _panel; } set { _panel = value; } }
    int Llamadas = 0;

    public List<GameObject> PanelesInidividuales = new List<GameObject>();
    public Vector3 Canvas_AnchoredPosition = Vector3.zero;
    public Vector3 Canvas_LocalEulerAngles = Vector3.zero;
    public Vector3 Canvas_LocalScale = Vector3.one;
    Vector3 LocalPositionInicial;
    Vector3 LocalEulerAngles;
    void Awake()
    {
        LocalPositionInicial = transform.localPosition;
        LocalEulerAngles = transform.localEulerAngles;

        // Hijo holds the camera; OnGUI sets its local position to the negated camera position so
        // that the tracked head offset nets out.
        Hijo = new GameObject().GetComponent<Transform>();
        Hijo.SetParent(transform);
        Hijo.transform.localEulerAngles = Vector3.zero;
        Hijo.transform.localScale = Vector3.one;
        Hijo.name = "Hijo";
        if (Canvas == null)
        {
            Canvas = new GameObject().AddComponent<Canvas>();
            Canvas.renderMode = RenderMode.WorldSpace;

            Canvas.transform.SetParent(transform);
            Canvas.name = "Canvas";

            // GetComponentInChildren also searches the object itself, so rt is the new canvas's
            // own RectTransform. A size of 1080 at scale 0.0005 gives a panel 0.54 world units
            // wide, placed 0.2 units forward.
            RectTransform rt = Canvas.GetComponentInChildren<RectTransform>(true);
            rt.anchoredPosition3D = new Vector3(0, 0, 0.2f);
            rt.sizeDelta = new Vector2(1080, 1080);
            Canvas.transform.localScale = new Vector3(0.0005f, 0.0005f, 0.001f);
        }
        else
        {
            // An assigned Canvas gets the inspector Canvas_* layout only when CanvasEstatico is
            // false; otherwise its authored layout is kept.
            if (!CanvasEstatico)
            {
                Canvas.GetComponent<RectTransform>().anchoredPosition = Canvas_AnchoredPosition;
                Canvas.transform.localEulerAngles = Canvas_LocalEulerAngles;
                Canvas.transform.localScale = Canvas_LocalScale;
            }

        }
        // Padre falls back to the first Rigidbody on this object or its parents; SetRotacion only
        // acts when Padre is set.
        if (Padre == null)
        {
            Rigidbody rigidBodyDelGO = GetComponentInParent<Rigidbody>();
            if (rigidBodyDelGO != null)
            {
                Padre = rigidBodyDelGO.transform;
            }
            else
            {
                DebugPTW.LogWarning("RigidBody no encontrado en AnchorVR_PTW.Awake()");
            }
        }

    }
    private void OnDisable()
    {

        // Restores the local rotation recorded in Awake, undoing SetRotacion's zeroing.
        transform.localEulerAngles = LocalEulerAngles;
    }
    void Start()
    {


    }
    public bool ColocarCamara = false;
    /// <summary>
    /// OnGUI can run several times per frame, so the flag is cleared after one pass; a request made
    /// while no camera is set is dropped.
    /// </summary>
    private void OnGUI()
    {
        if (ColocarCamara)
        {
            if (camaraVR)
            {
                transform.localPosition = LocalPositionInicial;
                InputTracking.Recenter();
                // A camera at local (0.1, 1.6, 0) moves Hijo to (-0.1, -1.6, 0), so the camera
                // ends up on the anchor's origin.
                Hijo.transform.localPosition = -camaraVR.transform.localPosition;
                DebugPTW.Log("CamaraVR Colocada:" + camaraVR.transform.localPosition);
                
            }
            ColocarCamara = false;
        }
    }
    void Update()
    {
        if(camaraVR == null)
        {
            if(CanvasPanelesIndividuales != null)
            {
                CanvasPanelesIndividuales.SetActive(false);
            }
        }
        // Offsets accumulate frame by frame until a recenter or SetCamaraVR(null) restores
        // LocalPositionInicial.
        transform.localPosition += InputPTW.DeltaCamaraVR;
        if (InputPTW.ColocarCamaraVR)
        {
            ColocarCamara = true;
        }
    }
    public void SetRotacion()
    {
        if (Padre != null)
        {
            transform.localEulerAngles =  Vector3.zero;
        }
        else
        {
            DebugPTW.LogError("Padre nulo!!");
        }
    }

    public void SetCamaraVR(Camera camaraVR)
    {
        this.camaraVR = camaraVR;
        if (camaraVR != null)
        {
            if (CanvasPanelesIndividuales != null)
            {
                CanvasPanelesIndividuales.SetActive(true);
            }
            Canvas.worldCamera = camaraVR;
            camaraVR.transform.SetParent(Hijo);

            Llamadas = 2;
            // Invoke by method name raises the flag one second later, so the first OnGUI after
            // that delay recenters the newly attached camera.
            Invoke("ColocarCamaraDelay", 1f);

            // Panel setup runs only when a PanelPlayer is assigned: the panel moves under the
            // canvas, and positional tracking is re-enabled for this camera.
            if (Panel)
            {
                Panel.SetPadre(Canvas.transform);
                Panel.transform.localEulerAngles = Vector3.zero;
                Panel.DesactivarMirilla();
                Panel.InitPanalesInidividuales(PanelesInidividuales);
                InputTracking.disablePositionalTracking = false;
                XRDevice.DisableAutoXRCameraTracking(camaraVR, false);

            }

        }
        else
        {
            if (CanvasPanelesIndividuales != null)
            {
                CanvasPanelesIndividuales.SetActive(false);
            }
            // With no camera, the panels are hidden and the anchor returns to its Awake position.
            transform.localPosition = LocalPositionInicial;
        }

    }
    void ColocarCamaraDelay()
    {
        ColocarCamara = true;
    }

}
