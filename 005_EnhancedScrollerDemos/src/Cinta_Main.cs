/*
 * Acts as the scene's central MonoBehaviour: it holds inspector references to canvases, cameras,
 * materials, textures and controllers that other code reads, and adds a little behaviour of its
 * own. Start turns the Terrain and ObjetoSeleccionado layer names into masks and caches the
 * graphics quality level, and Update recomputes FPS each frame. InitMobileForms and
 * initStandAloneForms switch the UI and main camera between two layouts. ProCamPrimaria picks the
 * primary camera from RV_Tipo, and NombreObjetoValido checks a proposed name against program
 * classes, variables and scene assets. UpdateXMLAssetDB_Version shortens tag names in asset XML.
 */
using System;
using System.Collections.Generic;
using MovementEffects;
using RTEditor_V12;
using Inventario;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SpatialTracking;
using TMPro;
using System.Text;


/// <summary>
/// Unity adds a ficheroPTW component when this one is attached, and will not let it be removed
/// while this one stays.
/// </summary>
[RequireComponent(typeof(ficheroPTW))]
public class Cinta_Main : MonoBehaviour
{
    #region Klimbing
    [Space(10)]
    [Header("Klimbing")]
    [SerializeField] internal Transform CamaraPrincipalTransformada;
    [SerializeField] internal RuntimeAnimatorController CharacterController;
    #endregion
    #region Puntero Laser
    public GameObject PuntoDelantePunteroLaser;
    public GameObject PuntoDetrasPunteroLaser;
    public GameObject GUI_SIX;
    public GameObject Terminar_EstableciendoOffsetPivot_Panel;
    #endregion
    #region UI
    [Space(10)]
    [Header("Canvas")]
    private PropiedadesFormularioController SeleccionarObjetoParaAsociar_AvisarA;
    string SeleccionarObjetoParaAsociar_Mensaje;

    public GameObject PanelFondoLogin;
    public GameObject CanvasHomeVR;
    public GameObject PageCanvas;
    public GameObject Foro;

    [SerializeField] private cargando_UI Cargando;
    [SerializeField] private GameObject SIX2D;
   
    [SerializeField] public GameObject SIX2D_GUI;
    public GameObject PanelPlayStop_PlayingMode;
    public PanelCineMachineDebug_Controller PanelCineMachineDebug_Controller;
    public LuaPTW_EditorController LuaPTW_EditorController;
    public GameObject Texto2DItem;
    [SerializeField]
    private List<PropiedadesAssets> PropiedadesAssets;
    [SerializeField] private GameObject CINTA_TextMeshProUGUI2D;
    [SerializeField] private GameObject CINTA_Objetos2D;
    [SerializeField] private bool PeticionesWebLocalHost;
    public Transform Cinta;
    [SerializeField] private Transform PosicionInicial;
    [SerializeField] private Camera camara;
    [SerializeField] private GameObject LoginScreen;
    [SerializeField] private GameObject Panel_W_DialogBox;
    [SerializeField] private GameObject PTWExcel;
    [SerializeField] private GameObject Panel_W_ColorPalette;
    [SerializeField] private GameObject MenuTransformada;
    [SerializeField] private GameObject MenuTransformadaCamara;
    [SerializeField] public Escena Escena;
    public Camera CameraSecond;
    [SerializeField] public GameObject AssetStorePanel;
    [SerializeField] private GameObject LucesPro;
    [SerializeField] private GameObject Msgbox;
    [SerializeField] private GameObject Canvas2;
    [SerializeField] private GameObject Canvas3;
    [SerializeField] private GameObject CanvasTop;
    [SerializeField] private GameObject PlanodeCorte;
    [SerializeField] private GameObject DummyKeyFrame;

    [SerializeField] private GameObject Menu_Intro2_UI;
    [SerializeField] private List<Texture2D> DirtyLensTextures;
    [SerializeField] private List<Texture2D> StarburstTexture;
    [SerializeField] private List<Mesh> Primitivas;

    [SerializeField]
    private GameObject FiltrosCamaraPTW;



    [SerializeField] private GameObject SubKeysOptions;




    [SerializeField] private Material MaterialdeResalte;

    [SerializeField] private List<Color> ColoresSeries;
    [SerializeField] private GameObject PathBar;

    [SerializeField] private Texture2D ProfileIcon;
    [SerializeField] private List<Texture2D> ProfilesIcon;

    [SerializeField]
    public RectTransform MonitorTexture;

    [SerializeField]
    private Camera CamaraPowerPoint;
    #endregion
    #region Materials
    [SerializeField] internal Material LineMaterial;
    internal Material LineMaterialPadresHijos;
    public Material SelectorMaterial;
    [SerializeField] internal EaseType EaseTypeSelectorBox;
    #endregion

   

    [SerializeField] internal GameObject LucesVR;

    #region TouchDevices
    private bool ActivoSIX2D_GUI_AntesdeCapturarPantalla;
    #endregion

    internal int outlineLayer;

    internal GameObject OnTouchDownGameObject;


    #region Emision :-{
    public Material EmisionMaterial;
    public Material EmisionMaterial_Transparente;
    public Shader Blend2Textures;
    public GameObject GameObject_FloatObjectAboveTerrain;
    public Inventario.InventarioController Inventario;
    public ModalScreenController ModalScreen;
    public TMPro.TextMeshProUGUI Text_TMP; 

    public UnityEngine.UI.Image FadeCamera;

    #endregion
    /// <summary>
    /// Set in Start to a one-bit mask for the Terrain layer; TerrainMaskID keeps the plain layer
    /// index, and the ObjetoSeleccionado pair below follows the same scheme.
    /// </summary>
    public LayerMask terrainMask;
    public LayerMask ObjetoSeleccionadoMask;
    public int ObjetoSeleccionadoMskID;
    public int TerrainMaskID;
    public List<Light> LucesConSombras;


    [SerializeField]
    private List<GameObject> ListaObjetosToAddNetWorkBehaviourPTW = new List<GameObject>();

    #region Umotion
    public MoveCamera MoveCamera;

    /// <summary>
    /// Written every frame by Update and scaled by Time.timeScale, so it reads as a game-time frame
    /// rate.
    /// </summary>
    public int FPS;
    public EditTrakerPTWController EditTrackerPlayMode;
    #endregion
    #region Timeline On Keys
    [SerializeField] public GameObject KeyEsferaITEM;
    int frameRenderer = -1;
    public delegate  void FinCapturaPantallatEvent();
    public event FinCapturaPantallatEvent CapturaPantallaRaiseEvent;
    #endregion
    #region Importadores
    public TextAsset XML_EscenaNewTEXT;
    public TextAsset AssetCarpetaXMLAssetDB;
    public TextAsset AssetCotaXMLAssetDB;
    public TextAsset AssetDiapositivaXMLAssetDB;
    #endregion
    #region < Nuevo Editor>
    public GameObject ToolTipEditor;
    public AssetStoreController AssetStore;
    public GameObject Banco_de_Animaciones;
    internal bool MoverCarpeta = true;
    #endregion
    #region < V.R. >
    public GameObject GroundMirror;
    public EditorObjectSelection_V12 EditorObjectSelection;
    private RV_Type _RV_Tipo;
    public bool HTC_Activo;
    #endregion
    #region PathEditor
    public GameObject PathArrows;
    public GameObject KeyFramesTrail;
    public GameObject SistemaParticulasGizmo;
    public GameObject SonidoPosicionalGizmo;
    public Sprite KeyVisible;
    public Sprite KeyInvisible;
    public bool RotacionesCatmullRom = true;
    #endregion
    #region VR Cameras
    public Camera HTC_Vive_Head;
    public Camera HTC_Vive_Eye;
    #endregion
    #region Overrides Tools
    public GameObject Selector;
    public GameObject MirarA;
    #endregion
    public Material OutLineMaterial;
    public Material MaterialResalte;

    #region Texturas



    [SerializeField]
    private List<Texture> BumpTextures = new List<Texture>();
    [SerializeField]
    public List<Texture> GradientTextures = new List<Texture>();
    [SerializeField]
    public List<Texture> RampTextures = new List<Texture>();
    public List<Shader> BlendShaders = new List<Shader>();

    #endregion

    #region List
    #region Mobile
    /// <summary>
    /// Read by InitMobileForms, which deactivates every entry here and then activates every entry
    /// in MOBILE_show, in list order; a null entry throws and stops the entries and camera setup
    /// after it.
    /// </summary>
    public List<GameObject> MOBILE_Hide = new List<GameObject>();
    public List<GameObject> MOBILE_show = new List<GameObject>();
    #endregion
    #region Programacion
    public FuncionesLUAPTW FuncionesLuaPTW = new FuncionesLUAPTW();
    public bool UpdateAplicarToAsyncEnabled = true;
    #endregion
    private string FuncionesXML;
    public TextAsset FuncionesXMLText;
    public List<GameObject> OcultarParaSeleccion = new List<GameObject>();
    public List<bool> OcultarParaSeleccion_Visible = new List<bool>();

    public bool EditandoTexto = true;

    #endregion

    

    

    #region juegos
    public List<GameObject> MenusJuegos = new List<GameObject>();
    #endregion 
    public SkinGUI SkinGUI;
    public bool _SeleccionAvanzadaObjetos = true;// No aplicado
    public bool SeleccionAvanzadaObjetos {
        get {
            return true;
        }
    }

    public VentanasVariables_Controller VentanasVariables_Controller;
    public BasixProgram BasixProgram;

    public List<GameObject> ObjetosInteractivos = new List<GameObject>();
    #region variables_Basicas

    /// <summary>
    /// Returns the first entry whose TipoPropiedad matches, so later duplicates are never reached;
    /// with no match, List.Find returns the element type's default value.
    /// </summary>
    public PropiedadesAssets DamePropiedad(TipoPropiedadObjeto _Propiedad)
    {
        return PropiedadesAssets.Find(e => e.TipoPropiedad == _Propiedad);
    }

    #endregion

    public void ActivarMusica(float porcentaje)
    {

    }

    /// <summary>
    /// Checks in a fixed order: class names, then variables in any class, then scene assets and
    /// sub-assets. It stops at the first hit, returning false with a translated label in QueExiste,
    /// and only the variable check can fill enqueClase. When nothing matches it returns true and
    /// QueExiste stays empty.
    /// </summary>
    internal bool NombreObjetoValido(string nombreobjeto, out string QueExiste, out string enqueClase)
    {
        enqueClase = "";
        QueExiste = "";
        if (BasixProgram.ExisteClase(nombreobjeto))
        {
            QueExiste = helperPTW.Traducir(" una Clase");
            return false;
        }
        if (BasixProgram.ExisteVariableenAlgunaClase(nombreobjeto, out enqueClase))
        {
            QueExiste = helperPTW.Traducir(" Variable en la clase ");
            return false;
        }
        if (Escena.ExisteAsset_o_SubAsset(nombreobjeto))
        {
            QueExiste = helperPTW.Traducir(" Existe un Objeto ");
            return false;
        }

        return true;
    }

    /// <summary>
    /// A plain stored value; setting it changes which camera ProCamPrimaria returns on its next
    /// read.
    /// </summary>
    public RV_Type RV_Tipo {
        get {
            return _RV_Tipo;
        }set {

            _RV_Tipo = value;
        }
    }

    internal void CrearVentanaVariablesAsset(Asset asset) {
        VentanasVariables_Controller.Show(asset);
    }

    /// <summary>
    /// Only RV_Type.HTC_VIVE yields HTC_Vive_Eye. Every other value, including unlisted ones,
    /// returns _ProCamPrimaria exactly as it was assigned in the inspector.
    /// </summary>
    public Camera ProCamPrimaria {
        get {

            switch (RV_Tipo) {
                case RV_Type.Ninguna:
                    return _ProCamPrimaria;
                case RV_Type.HTC_VIVE:
                    return HTC_Vive_Eye;
                case RV_Type.Ocullus:
                    return _ProCamPrimaria;
                case RV_Type.HoloLens:
                    return _ProCamPrimaria;
                case RV_Type.Gear:
                    return _ProCamPrimaria;
                default:
                    return _ProCamPrimaria;
            }
        }
    }

    public Camera _ProCamPrimaria;

    private bool AmplifyMotionEffectEnabled = false;
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Example: timeScale 1 with deltaTime 0.02 gives 50, and timeScale 0.5 with the same frame
        // time gives 25; the cast truncates, so 0.03 s gives 33.
        FPS = (int)(Time.timeScale / Time.deltaTime);

        UpdateAplicarToAsync();
    }



    void UpdateAplicarToAsync()
    {
    }

    // Use this for initialization
    void Start()
    {
        try
        {
            // NameToLayer gives the layer index, e.g. 8, so the mask becomes 256. For an unknown
            // name it gives -1, and because C# masks the shift count to five bits, 1 << -1 leaves
            // only the sign bit set.
            terrainMask = 1 << LayerMask.NameToLayer("Terrain");
            TerrainMaskID = LayerMask.NameToLayer("Terrain");
            ObjetoSeleccionadoMask = 1 << LayerMask.NameToLayer("ObjetoSeleccionado");
            ObjetoSeleccionadoMskID = LayerMask.NameToLayer("ObjetoSeleccionado");
            // Copies the quality level into the shared helperPTW.CalidadGrafica once; later
            // quality changes are not written there by this method.
            helperPTW.CalidadGrafica = QualitySettings.GetQualityLevel();
        }
        catch (Exception ex)
        {
            // An exception skips every assignment after the one that threw; only its message is
            // logged, and Start returns normally.
            Debug.LogError("Error en CintaMain Start():" + ex.Message);
        }

    }



    /// <summary>
    /// Mobile layout. The camera is reached through Camera.main, so a camera tagged MainCamera must
    /// exist or these lines throw.
    /// </summary>
    public void InitMobileForms()
    {
        for (int I = 0; I < MOBILE_Hide.Count; I++)
        {
            MOBILE_Hide[I].SetActive(false);
        }
        for (int I = 0; I < MOBILE_show.Count; I++)
        {
            MOBILE_show[I].SetActive(true);
        }
        Camera.main.farClipPlane = 1000;
        // Resets position and rotation relative to the camera's parent, so the camera sits exactly
        // at the parent's pivot and faces the parent's way.
        Camera.main.transform.localPosition = Vector3.zero;
        Camera.main.transform.localEulerAngles=Vector3.zero;
        // World space puts the home canvas into the 3D scene; initStandAloneForms sets it back to
        // screen overlay.
        CanvasHomeVR.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
    }
    /// <summary>
    /// Standalone layout: an overlay canvas, PageCanvas hidden, the login background shown, and a
    /// far clip plane of 15000 instead of the mobile 1000. It leaves the MOBILE lists and the
    /// camera pose as they are.
    /// </summary>
    public void initStandAloneForms()
    {
        CanvasHomeVR.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        PageCanvas.SetActive(false);
        PanelFondoLogin.SetActive(true);
        Camera.main.farClipPlane = 15000f;
    }

    #region NetWork
    public void ADD_NetWorkBehavioursPTW()
    {
    }
    #endregion
    #region Programacion
    private void OnDestroy()
    {

        // Clears the shared helperPTW.isPlayingPrograma flag when this component is destroyed, so
        // nothing stays marked as playing afterwards.
        helperPTW.isPlayingPrograma = false;
    }
    #endregion
    private void Salvar()
    {
    }
    /// <summary>
    /// Rewrites long tag names into the short forms listed below, but only when "Especifico"
    /// appears anywhere in the text. StringBuilder.Replace edits in place and returns the same
    /// instance, so the caller's builder carries the result.
    /// </summary>
    public void UpdateXMLAssetDB_Version(ref StringBuilder XMLAssetDB)
    {
        //NAE NombreAssetenEscena>
        //IPS InstanciarPosicionLibre>
        //E Enable>
        //NAP NombreAssetPublico>
        // TH Hijos
        // VeP VisibleenPanel
        // M Modificable
        // MeP MinimizadoenPanel
        // H Humanoid
        // TGO TipoGameObject
        // i2d Objeto2D
        // ET EsTexto
        // Zo Zorder
        //ESA EsSubAsset
        // PVi PivotInicial
        // APH AsociacionPadreHijo

        if (XMLAssetDB.ToString().IndexOf("Especifico") != -1)
        {
            // Each Replace is plain substring matching over the whole text, values included. For
            // example, <NombreAssetenEscena>Cubo</NombreAssetenEscena> becomes <NAE>Cubo</NAE>.
            XMLAssetDB = XMLAssetDB.Replace("InstanciarPosicionLibre", "IPS");
            XMLAssetDB = XMLAssetDB.Replace("NombreAssetenEscena", "NAE");
            XMLAssetDB = XMLAssetDB.Replace("NombreAssetPublico", "NAP");
            // None of the later names contains "Enable", so running this earlier does not alter
            // them; a longer word such as "Enabled" would still become "Ed".
            XMLAssetDB = XMLAssetDB.Replace("Enable", "E");

            XMLAssetDB = XMLAssetDB.Replace("TieneHijos", "TH");
            XMLAssetDB = XMLAssetDB.Replace("VisibleenPanel", "VeP");

            XMLAssetDB = XMLAssetDB.Replace("Modificable", "M");
            XMLAssetDB = XMLAssetDB.Replace("MinimizadoenPanel", "MeP");
            XMLAssetDB = XMLAssetDB.Replace("Humanoid", "H");

            XMLAssetDB = XMLAssetDB.Replace("TipoGameObject", "TGO");
            XMLAssetDB = XMLAssetDB.Replace("Objeto2D", "i2d");
            XMLAssetDB = XMLAssetDB.Replace("EsTexto", "ET");
            XMLAssetDB = XMLAssetDB.Replace("Zorder", "Zo");
            XMLAssetDB = XMLAssetDB.Replace("EsSubAsset", "ESA");
            XMLAssetDB = XMLAssetDB.Replace("PivotInicial", "Pvi");
            XMLAssetDB = XMLAssetDB.Replace("AsociacionPadreHijo", "APH");
        }
    }
}

/// <summary>
/// Inspector-editable GUI look settings; because the class is serializable, Unity stores its fields
/// inside the Cinta_Main component that holds it.
/// </summary>
[System.Serializable]
public class SkinGUI
{
    public Material BlurMaterial;
    public bool IOSBlend;
    bool _AplicarBlendModeEffect = true;
    public bool AplicarBlendModeEffect
    {
        get
        {
            return _AplicarBlendModeEffect;
        }
        set
        {
            _AplicarBlendModeEffect = value;
        }
    }

    /// <summary>
    /// Defaults to a near-white, fully opaque tint (248, 248, 248, 255 on a 0–255 scale).
    /// </summary>
    public Color TiltColor = new Color32(248, 248, 248, 255);
    public Sprite SpriteVentana;
}
