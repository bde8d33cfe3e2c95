using System;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using CielaSpike;
using static DebugPTW;
using EnhancedUI.EnhancedScroller;
using PorralCore;
using UIWidgets;
using Inventario;
using TMPro;
using UnityEngine;
using ProBuilder2.Common;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


    public partial class CintaMain_MeshEditor : MonoBehaviour
    {
        public string ProgramVersion;
        PostProcessVolumePTW PPV;
        public GameObject MandosPadre;

        public SystemGameObjectsPTW SystemGameObjectsPTW;
        public WaterSystemKriptoManager WaterSystemKriptoManager;
        public Transform MainCameraPadre, MainCameraTransform;


        public Material MaterialSubmeshSeleccionado;
        public Canvas CanvasMSGbox;
        public PanelOcclusionCulling PanelOcclusionCulling;

        public Controller_Login_UI Controller_Login_UI;

        public ModoKioscoController ModoKiosko;
        public Toggle OcultarEnviroment,OcultarCity,OcultarSky;

        public BancoFotos BancoFotos;
        public Canvas2DController Canvas2d;
        public CScapePTW Cscape;
        public GameObject PanelMeshMaker, PanelSix;
        public EditTrakerPTWController EditTrakerPTWController;
        public PanelMontajeEscenaController PanelMontajeEscena;
        public GUI_Realizacion_Controller GUI_Realizacion;
        public EditTrakerPTWController EditTracker;
        public FilePicker_UI FilePicker_UI;
        public bool FixedUpdateAnimaciones;

        public UnrealTPS.TPCamera TPCamera;
        public CinemaChineCorePTW CinemaChineCorePTW;
        public MonitorPreviewPanelController MonitorPreview;
        public PanelMonitorFPS PanelMonitorFPS;
        public PlayerControllerCarPTW PlayerControllerCarPTW;
        public PlayerControllerAvionPTW PlayerControllerAvionPTW;
        public PlayerControllerHelicopteroPTW PlayerControllerHelicopteroPTW;
        public CanvasResicePTW CanvasResice;

        public CinemachineBrain CinemachineBrain;
        public GameObject CinemachineCore;
        public GameObject VirtualCamera;
        CinemachineTransposer CM_Transpose;
        CinemachineComposer CM_Composer;
        public Transform[] Players;


        public Texture2D TexturaNula;
        public DisolversController DisolverController;
        public Gizmos2DController Gizmos2DController;
        public LuaPTW_EditorController LuaPTW_EditorController;

        public TweenTypeSelector_Controller TweenTypeSelector;
        public CanvasGizmos2DController CanvasGizmos2DController;

        public EnviromentPTW_Controller EnviromentContoller;
        public DrawPoligonPTW_Controller DrawpoligonoEnviroment;

        public bool MeshPaint = false;
        bool PlayfromCamPosition = false;
        public GameObject MakeSixBoton;

        public PanelColorAmbienteController PanelColorAmbienteController;
        public CursorGeneralPanel CursorGeneral;
        public bool EventosRegistrados;
        public bool DibujarGizmosPowerPivot;
        public PathBarController PathBar;
        public Transform RootObjectVirtual;
        public TextMeshPro TextMeshProLabel;
        public PanelPrimitivaController PanelPrimitivaController;
        public Toggle LocalGizmoDimensions, GizmoDimensions_X, GizmoDimensions_Y, GizmoDimensions_Z,  ActivargizmoDimensions;
        public Material StandarTransparente;
        public PanelOpcionesLayerController PanelOpcionesLayerController;
        public GameObject CamaraTV_Item;
        public List1_GameObjects_PollingPTW Camaras;
        public GameObject boundBox;

        public GameObject PanelGizmosObjetos;

        public Toggle GlobalGizmo;
        public GameObject VoxelFuerzaItem;
        public RenderTexture CamaraSaveTargetTexture;
        public Voxeland5.Chunk ChunkPrueba;
        
        public GameObject Basix1;

        public TextAsset FuncionesLUAXMLText;
        public GameObject AllCanvas;
        public MainCameraXR MainCameraXR;

        public GameObject EnviromentEditorPrefab;
        public VoxelandController CanvasEnviromentPTW;
        public GameObject ObjetoVacio;
        public GameObject AudioElement;
        public GameObject ObjetoVacioSoloTransformada;
        public GameObject PuntaLaserPunteroLaser;
        public GameObject PuntaLaser1;
     
        bool grab;
        private GameObject AvisarACapturaPantallaOK;
        private GameObject[] ObjetoActivarCapturaOK;
        private RawImage iconoPresentacionCapturaPantalla;
        private string MensajeCapturaPantallaOK;

        public bool ShowGizmosUpdateGravity;

        public bool AdaptativeRotation;
        public bool Gravity;
   
        public FotosParaTiendaControler FotosParaTiendaControler;
        public Slider PlayModeResolucion;
        public Text PlayModeResolucionCaption;
   
        public GameObject CanvasModeler;
        public FormularioPropiedadesController FormularioPropiedadesController;
        public GameObject ToolTipBlack;
        public Voxeland5.Voxeland voxeland;
        public GameObject Water,Sol;
        /// <summary>
        /// Scene-button entry to the login window; it behaves like Login(true), so
        /// helperPTW.LoginDentrodeExperiencia ends up true.
        /// </summary>
        public new void LoguinFromEscene()
        {
            
       
            Login(true);
        }

        /// <summary>
        /// Login runs first, so kiosk mode is disposed, the editor is reset through the Escape
        /// handler and the login window is shown before MakeNewAccount_Click switches that window
        /// to account creation.
        /// </summary>
        public void MakenewAccount()
        {
            Login(true);
            Controller_Login_UI.MakeNewAccount_Click();
        }
        /// <summary>
        /// Leaves kiosk mode and records where the login was requested from. It then resets the
        /// current editing state through the same handler as the Escape key and shows the login
        /// window. The flag is written before Show, so anything Show triggers already reads the new
        /// value.
        /// </summary>
        public void Login(bool FromDentroExperiencia)
        {
            helperPTW.ModoKiosko.Dispose();
            helperPTW.LoginDentrodeExperiencia = FromDentroExperiencia;
            EscapeKey_Click();
            Controller_Login_UI.Show();
        }
        bool OcclusionCulling;

        public Toggle VREnabled;

        /// <summary>
        /// No list is stored here: each read returns the list of the scene currently held in
        /// helperPTW.escenaMM, so the result changes when that scene changes.
        /// </summary>
        List<DrawCamara_Controller> CamarasControllers
        {
            get
            {
                return helperPTW.escenaMM.CamarasControllers;
            }
        }
        public UnityEngine.EventSystems.EventSystem EventSystem;

        public GameObject PropiedadesObjetoBoton;
        public PropiedadesObjetoController PropiedadesObjeto;

        public ExplosionesSystemController ExplosionesSystemController;
        public SpinnerFloat SolValue;
        public Dropdown TipoControllerPlayerDropDonw;
        public PlayersControllersCam PlayersControllersCam;
        public RectTransform GizmoRotacionTexureController;
        public float PosicionGizmoRotacionConMenus, PosicionGizmoRotacionSinMenus;
        public GameObject PanelTopAction;

        public Button Undo_Button, Redo_Button;
        public InputField ExtrudeAmountPoligono;
        public MaterialesyShadersController MaterialesyShaders;
        public BezierEditorPTW BezierManager;
        public MoveCamaraOrtografica MoveCamaraOrtografica;



        public GameObject CanvasGizmoRotacionCamara;
        public GizmoRotacionController GizmoRotacionController;

        public CotasVerticesPTWController CotasVerticesPTWController;
        CotaData CotaVerticesActiva;
        public GameObject PlaneXZ;
        public Toggle HidePLanesXZ;
        public GameObject PlaneYZ;
        public Toggle ShowPlaneYZ;
        public PublicarFicheroMM_Controller PublicarMM;
        public UnityEngine.UI.RawImage HacerTexturaLeible_Screen;
        public UnityEngine.Camera CamaraHacerTexturaleible;

        public Inventario.InventarioController Inventario;
         public InventarioControllerSA InventarioSA;

        public AssetStoreController AssetStoreController;
        GameObject PivotBuscar;
        public CintaMain CintaMain;
        public DebugLogScreenPTW DebugLogScreenPTW, DebugLogScreenPTW_VR;
        public ArcReactor_Arc ArcReactor;
        public PortaAngulosController PortaAngulos;
        public GameObject RootObjectEliminados;
        public ModalScreenController ModalScreen;

        public FicheroMeshesPTW FicheroMeshPTW;
        public guardando_UI Guardando;
        public RecientesController Recientes;
        public GameObject CanvasLogin;

        public UnityEngine.UI.Text VerticesTotalesText;
        public int VerticesTotales;

        public Material DefaultMaterial;
        public Material MaterialFade;
        public Material MaterialOpaco;
        public Material MaterialTransparente;

        /// <summary>
        /// Public so other components can reach the loaded file bytes, but kept out of the
        /// Inspector view.
        /// </summary>
        [HideInInspector]
        public byte[] BytesFichero;
        string XMLFichero;

        public Toggle ShowPaintUV;
        public Material MaterialCarasSeleccionadas, MaterialTierra,VertexMaterial_SurfaceSelection,VertexMaterial_VertexSelection;

        public GameObject SurfaceLaser;
        public GameObject MetaBall;

        public ArchGeneratorController ArchGeneratorController;

        public string Vertices_string;

        public pb_Object PB_ObjectTMP;

        public SpinnerFloat ExtrudeAmount;


        public Transform PivotNearGizmo;

        public bool CrearndoCotaLaser;
        DrawPoligonPTW_Controller CotaLaserActiva;

        public bool CreandoLuz;
        public DrawPoligonPTW_Controller LuzActiva;

        public Toggle SnapMode;
        public Combobox ComboboxSnap;
        public SpinnerFloatPTW SnapFloatSpinner;
        public float SnapFloat;

        public List<UnityEngine.GameObject> Vertices;

        public VTreeView_LayersAssetMeshNew LayersAssetMeshNew;

        public float AngleTangenteBitangente = 45;

        public float AnguloVerticesSegmento0 = 45;
        public bool Normalbool = true;
        public bool TangenteBool = true;
        public bool BiTangentebool = true;

        public GameObject GizmoMirarA;


        public MoveCamaraOrtografica CamaraMoveCamara;
        public GraphicsRayCastOverGUI GraphicsRayCastOverGUI;
        public VerticalLayoutGroup OpcionesVerticalLayout;
     


        public UVs_Controller UVs_Controller;
        public MaterialItemData MaterialSeleccionado;
       public int SubmeshIndexSeleccionado;
        public PanelObjetoController PanelObjeto;
        public GameObject GizmoUVs;

        FaceSeleccionada Face, UltimaFaceSeleccionada;
        EdgeSeleccionado Edge, UltimoEdgeSeleccionado;

        public PanelTipoSelectorController PanelTipoSelector;
        public Toggle ModifyVertex, ExtrudeFaces, FacesSelect, SelectEdges;
        public PTWGizmos PTWGizmos, PTWGizmosVerticesReales, PTWGizmosAlingbyVertex;
        public PanelTopActionController PanelTopActionController;
        public Camera Camara;
        public Transform Camaratransform;
        public DrawPoligonPTW_Controller AssetAColocar;
        public GameObject CanvasVentanas;
        public GameObject VerticePrefabReales;
        public VerticeGizmoPTW VerticePrefabDrawPoligon;
        public List1_GameObjects_PollingPTW VerticesDrawPoligon, VerticesObjectoReales;
        public GameObject PadreVercitesPTWDeshabilitados;


        public RTEditor_V12.RuntimeEditorApplicationV12 RuntimeEditor;
        public RTEditor_V12.EditorObjectSelection_V12 EditorObjectSelection;
        public RTEditor_V12.EditorGizmoSystem_V12 EditorGizmoSystem;
        public RTEditor_V12.EditorCamera_V12 EditorCamera_V12;
        public GameObject RootObject;
        public Transform RootObjecttransform;
        public Font Font;


        /// <summary>
        /// Requester and message name set by SeleccionarDelaEscena. When the pick ends,
        /// SeleccionadoFromBasix sends MensajeDespuesdeSeleccionar to this object, or that name
        /// with "_Cancel" appended.
        /// </summary>
        private GameObject AvisarADespuesdeSeleccionarElemento;
        public LayerMask InstanciarFromInventario, LayersOcludedVertexSelection,LayersAfectadosporlasLuces;
        /// <summary>
        /// True when the current scene pick was started from the Basix editor. The main camera's
        /// render texture is then taken away for the pick and given back when it ends.
        /// </summary>
        bool SeleccionandoFromBasix;
        public Transform BuleanosPivotRotacion;
        public DrawPoligonPTW_Controller Carpeta_DrawPoligonPTW_Activo;
        List<AssetMesh> SeleccionadosdesdeLayer;

        /// <summary>
        /// Keeps the main camera's target texture while a Basix-started pick renders straight to
        /// the screen. SeleccionadoFromBasix puts it back.
        /// </summary>
        private RenderTexture RenderTextureBasixCamara;
        /// <summary>
        /// Mode and active object saved when a scene pick starts, so the editor can return to
        /// exactly this state when the pick ends.
        /// </summary>
        private HelperCache.TipoModoSeleccion ModoseleccionactivaAntesSeleccionarporSeleccionManualdeObjetos;
        private DrawPoligonPTW_Controller DrawPoligonoActivoAntesdeSeleccionarporSeleccionManualdeObjetos;

        TransformPTW TransformadaCamara0;
        /// <summary>
        /// While true, the DrawPoligonPTW_Activo setter ignores every assignment.
        /// </summary>
        public bool CancelDrawpoligonoActivo;

        public DrawPoligonPTW_Controller poligonoVerticesGameobjectITEM;
        public DrawPoligonPTW_Controller poligonoVerticesGameobjectITEM_Version0;
        public DrawPoligonPTW_Controller CarpetaItem;
        public DrawPoligonPTW_Controller GizmoPlayer;
        public PlayerController PlayerController;
        public Player_Propiedad PropiedadDefautl_Car;
        public RoadSplinePTW RoadITEM;
        public int Variante;
        public bool hueco;
        public bool EnelSuelo;
        public Material MaterialObjeto;
        public Material MaterialBuleanos;
        public Material MaterialLineasGizmo;
        public Material MaterialLineasGizmoVerticesReales;
        public Material MaterialLineaAlingByVertex;
        public Vector3[] Normales;
        public Vector2[] UVs;
        public bool OcultarBuleanos;
        public Material MaterialdeCorte;
        public Material FontMaterial;
        public bool Clonando;
        DrawPoligonPTW_Controller ObjetoSeleccionadoVertices;
        Vector3 LocalPositionResultado;
        public bool CreadaMalla;
        Vector3 PosicionCamara0;
        Vector3 Pos0;
        Vector3 RotacionCamara0;
        internal bool FaceLoop;
        internal bool FaceRing;
        VerticeGizmoPTW UltimoVerticeSeleccionado;
        public bool CrearCarasInternas;
        bool AddUndoSiguienteSelectionChange;
        public bool EditandoPrimitiva;
        public bool EditandoPrimitivaProcedural;
        bool CanMultiSelect0;
        Quaternion RotacionGizmoBloqueda;
        Vector3 PosicionGizmoBloqueda;
        bool CanClickSelect0;
        DrawPoligonPTW_Controller UltimoUndo_drawPoligonPTW_Controller;
        internal bool SelectFacesByRectagleVertex;
        internal bool SelectFacesBySurfaceVertex;
        internal bool SelectNearVertex;
        internal bool SelectEdgeBySurface;
        internal bool SelectEdgesByRectagleVertex;
        public bool SurfaceSelect;
        HelperCache.TipoModoSeleccion TipoModoSeleccion0;
        internal List<VerticeGizmoPTW> verticesSeleccionados_AddOrRemoveAllCaraSelection_MultiCore;
        public Toggle AlingObjectByVertex;
        internal bool AlingVertexByVertex;
        internal bool RotateObjectByVertex;
        internal bool CrearCotas;
        internal bool CrearCotasAngulo;
        public DrawPoligonPTW_Controller AlingObjectA;
        public GameObject AlingObjectASphera;
        public GameObject AlingObjectVerticesSeleccionados;
        int IndexVerticeSeleccionado;
        public DrawPoligonPTW_Controller AlingObjectB;
        public GameObject AlingObjectBSphera;
        public DrawPoligonPTW_Controller AlingObjectC;
        public GameObject AlingObjectCSphera;
        public bool SeleccionadoAlingObjectA;
        public bool SeleccionadoRotationVertexB;
        List<DrawPoligonPTW_Controller> rotarObjetos;
        float AnguloOut;
        bool Seleccionandovertices;
        public bool PublicandoenlaSixStore;
        MeshFilter MeshBuscada;
        int VerticeIndex;
        int indexmesh;
        Vector3 PosicionAlingObject;
        DrawPoligonoPTWObjeto_Controller ObjetoController0;
        bool MainEjecutado;
        BezierCurveController CurvaActiva;
        internal TipoTransformada TipoTransformada;
        public bool CancelUpdate;
        public bool CreandoEnviroment;
        bool EditandoRokuro;
        bool CancelUpdateGravity;
        internal PanelOpcionesLayerController.TablayerSeleccionada TabLayerSeleccionada;
        public Vector3 FinalDrag;
        public Vector3 InicioDrag;
        internal bool CreandoPrimitiva;
        bool Drageando;
        Vector3 PosicionReal;
        internal bool ColocandoCota;
        bool RotandoObjetos;
        Transform PadreAssetsEnviroment;
        Vector3 TranlationDragStartPosition;
        Vector3 TranslationDragDelta;
        CotaverticeData VerticeA;
        CotaverticeData VerticeB;
        CotaverticeData VerticeC;
        CielaSpike.Task Tarea_SelectFacesFromVertex;
        Vector3 PuntoColision0;
        Vector3 PosicionInicialColocarObjeto;
        bool AplicationQuit;
        bool ShowPlaneXZisOn;
        bool OcultarEnviromentisOn;
        bool OcultarSkyisOn;
        WaterSystemKriptoManager.DelegateLong SeleccionadoAssetID;

        /// <summary>
        /// Does nothing unless the properties form is active in the hierarchy. When it is, the form
        /// is switched to the audio-source property type.
        /// </summary>
        internal void SeleccionarPropiedad(TipoPropiedadObjeto audioSource)
        {
            if (FormularioPropiedadesController.gameObject.activeInHierarchy)
            {
                FormularioPropiedadesController.TipoPropiedadesController_Seleccionada(TipoPropiedadObjeto.AudioSource);
            }
        }

        /// <summary>
        /// Read-only; every read returns the listener cached in HelperCache.
        /// </summary>
        [HideInInspector]
        public new UnityEngine.AudioListener MainCameraAudioListener
        {
            get
            {
                return HelperCache.MainCameraAudioListener;
            }
        }
        /// <summary>
        /// Backed by HelperCache.ModoSeleccionActiva, so every reader of HelperCache sees the same
        /// mode rather than a per-instance copy.
        /// </summary>
        public HelperCache.TipoModoSeleccion ModoSeleccionActiva
        {
            get
            {
                return HelperCache.ModoSeleccionActiva;
            }
            set
            {
                HelperCache.ModoSeleccionActiva = value;
            }
        }

        /// <summary>
        /// _DrawPoligonPTW_Activo is the backing field of DrawPoligonPTW_Activo. Writing it
        /// directly skips all of the setter's side effects.
        /// </summary>
        DrawPoligonPTW_Controller DrawPoligonPTW_Activo0, _DrawPoligonPTW_Activo;
        /// <summary>
        /// The currently selected scene object. A read returns null once the stored object is
        /// flagged Eliminado. A write runs the whole selection pipeline below rather than a plain
        /// assignment.
        /// </summary>
        public DrawPoligonPTW_Controller DrawPoligonPTW_Activo
        {
            get
            {
                // A deleted object is dropped on the next read and the field is cleared, so
                // getters never hand out an object marked Eliminado.
                if(_DrawPoligonPTW_Activo != null)
                {
                    if(_DrawPoligonPTW_Activo.Eliminado)
                    {
                        _DrawPoligonPTW_Activo = null;
                    }
                }
              
                return _DrawPoligonPTW_Activo;
            }
            set
            {

                
                // While Cinemachine guides are shown or CancelDrawpoligonoActivo is set, the
                // assignment is ignored and the previous selection stays.
                if (CinemaChineCorePTW .ShowGuides || CancelDrawpoligonoActivo)
                {
                    return;
                }
                //Para seleccion habilitada desde el basix
                if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.SelectFromBasix)
                {
                    SeleccionadoFromBasix(value);   
                    return;
                }

                // One-shot skip: the pending cancel swallows this one assignment and resets
                // itself. SeleccionadoFromBasix arms it after its own restore, so the assignment
                // that follows a pick is skipped.
                if (OnMouseClickNextCancel)
                {
                    OnMouseClickNextCancel = false;
                    return;
                }
                // While a primitive is being edited, the selection is locked to that object.
                // Assigning the same object again still passes and reruns the rest of the setter.
                if(EditandoPrimitiva && _DrawPoligonPTW_Activo != value)
                {
                    return;
                }
                // Choosing an object while creating a training spline first leaves that mode
                // through the Escape handler.
                if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.CrearTrainigSpline)
                {
                    EscapeKey_Click();
                }
                // Any folder selection and the multi-selection flag are cleared before the new
                // selection is applied.
                Carpeta_DrawPoligonPTW_Activo = null;
                HelperCache.MultiSelectionActive = false;
               
                // Taken only when switching from one non-null object to a different non-null one.
                if (_DrawPoligonPTW_Activo != null && _DrawPoligonPTW_Activo != value && value != null)
                {

                    // Holding Left Control keeps the earlier selection, so the new object is added
                    // to it. Without Control, every layer item and the old object are deselected
                    // first. In Seleccionar and Desseleccionar, the flag is true only in
                    // SeleccionCajaNuevo mode.
                    if (!InputPTW.GetKey(UnityEngine.KeyCode.LeftControl, base.name))
                    {
                     LayersAssetMeshNew.DesseleccionarTodos(true);
                       _DrawPoligonPTW_Activo.Desseleccionar(ModoSeleccionActiva == HelperCache.TipoModoSeleccion.SeleccionCajaNuevo);
                    }

              

                    _DrawPoligonPTW_Activo = value;
                        _DrawPoligonPTW_Activo.Seleccionar(ModoSeleccionActiva == HelperCache.TipoModoSeleccion.SeleccionCajaNuevo);
                    // When the change came from the layers tree's own selection event,
                    // SeleccionarObjetos gets false as its first argument; the other paths pass
                    // true.
                    if (!LayersAssetMeshNew.From_OnSelectionItemEvent)
                    {

                        SeleccionarObjetos(true,false);
                    }
                    else
                    {
                        SeleccionarObjetos(false, false);
                    }
                        
                }
                else 
                {
                    // Reached on a first selection, on reselecting the same object, or on clearing
                    // with null. Clearing also hides the path bar.
                    _DrawPoligonPTW_Activo = value;
                

                    if (_DrawPoligonPTW_Activo != null)
                    {
                        _DrawPoligonPTW_Activo.Seleccionar(ModoSeleccionActiva == HelperCache.TipoModoSeleccion.SeleccionCajaNuevo);
                        // The third argument is false only when the object's AssetMesh is a game
                        // folder. An object with no AssetMesh counts as true.
                        SeleccionarObjetos(true, false, _DrawPoligonPTW_Activo.AssetMesh == null || !_DrawPoligonPTW_Activo.AssetMesh.IsGameFolder);
                    }
                    else 
                    {
                        PathBar.Hide();
                    }

                }

             

                // In primitive-edit mode, the runtime editor's own selection is replaced by a list
                // holding only the edited object. CancelNextUpdate is set before that change.
                if (EditandoPrimitiva)
                {
                    EditorObjectSelection.CancelNextUpdate = true;
                    List<GameObject> Objetos = new List<GameObject>();
                    Objetos.Add(_DrawPoligonPTW_Activo.Objeto);
                    EditorObjectSelection.CancelNextUpdate = true;
                    EditorObjectSelection.SetSelectedObjects(Objetos, true, false);
                }

                // A non-null value turns on the selector options that match its
                // EditableVerticesyCaras, and is added to ObjetosSeleccionados unless already
                // present. Null turns the options off and empties that list.
                if (value != null)
                {
                    PanelTipoSelector.HabilitarOpciones(value.EditableVerticesyCaras);
                    ObjetosSeleccionados.AddIfnoExist(value);
                    // The store-photo controller follows the selected object's asset database
                    // entry, or null when the object has no AssetMesh.
                    if (value.AssetMesh != null)
                    {
                        FotosParaTiendaControler.AssetDB = value.AssetMesh.AssetDB;
                    }
                    else 
                    {
                        FotosParaTiendaControler.AssetDB = null;
                    }
                        // Selecting a camera object starts the monitor preview on that object's
                        // virtual camera.
                        if (value.EsCamara)
                        {
                            MonitorPreview.Init(value.Asset.VirtualCamara);
                        }
                    
  
                }
                else
                {
                    FotosParaTiendaControler.AssetDB = null;
                    PanelTipoSelector.HabilitarOpciones(false);
                    ObjetosSeleccionados.Clear();
                }

                // Last step: the layers tree receives the active object's Asset through
                // MeterPadre, whenever both are non-null.
                if (_DrawPoligonPTW_Activo != null && _DrawPoligonPTW_Activo.Asset != null)
                {
                    LayersAssetMeshNew.MeterPadre(_DrawPoligonPTW_Activo.Asset);
                }
            }
        }

        /// <summary>
        /// Passes the flag to each object in ObjetosPBTransparentes. Count is read once before the
        /// loop, so the list must not change length while it runs.
        /// </summary>
        internal void CollidersObjetosTransparentesEnabled(bool valor)
        {
            int Count = ObjetosPBTransparentes.Count;
            for (int i = 0; i < Count; i++)
            {
                ObjetosPBTransparentes[i].CollidersTransparentesEnabled(valor);
            }
        }
        /// <summary>
        /// True when any one of these is on: the align-by-vertex toggle, rotate by vertex, linear
        /// or angle dimension creation, the move-pivot toggle, or near-vertex selection.
        /// </summary>
        public bool AlineandooRotandobyVertex
        {
            get
            {

                return (AlingObjectByVertex.isOn ||
                    RotateObjectByVertex ||
                    CrearCotas ||
                    CrearCotasAngulo ||
                    PanelTipoSelector.MoveObjectPivot.isOn ||
                    SelectNearVertex);
            }
        }

        bool _OnMouseClickNextCancel;
        /// <summary>
        /// One-shot flag. SeleccionadoFromBasix sets it, and the DrawPoligonPTW_Activo setter
        /// clears it while skipping that one assignment.
        /// </summary>
        internal bool OnMouseClickNextCancel
        {
            get
            {
                return _OnMouseClickNextCancel;
            }
            set
            {
                _OnMouseClickNextCancel = value;
            }
        }

        /// <summary>
        /// Stored in HelperCache so the value is shared. CinemachineEditandoGizmos sets it to the
        /// opposite of its own value.
        /// </summary>
        bool  MenusVisibles
        {
            get
            {
                return HelperCache.MenusVisibles;
            }
            set
            {
                HelperCache.MenusVisibles = value;
            }
        }



        /// <summary>
        /// Static and backed by HelperCache, so there is one value for the whole application, not
        /// one per editor instance.
        /// </summary>
        public static int VersionFicheroXMLCargado
        {
            get
            {
                return HelperCache.VersionFicheroXMLCargado;
            }
            set
            {
                HelperCache.VersionFicheroXMLCargado = value;
            }
        }

        bool _ColocandoAsset;
        /// <summary>
        /// Multi-selection in the runtime editor is off while an asset is being placed and on again
        /// when placement ends. Each assignment overwrites CanMultiSelect, whatever its earlier
        /// value.
        /// </summary>
        internal bool ColocandoAsset
        {
            get
            {
                return _ColocandoAsset;
            }
            set
            {
                _ColocandoAsset = value;
                EditorObjectSelection.ObjectSelectionSettings.CanMultiSelect = !_ColocandoAsset;

            }
        }

        /// <summary>
        /// Ends a scene pick by undoing SeleccionarDelaEscena in reverse. If the pick came from
        /// Basix, the camera's render texture and Basix1 come back; otherwise the gizmo is shown.
        /// Then the saved mode and object are restored, all windows are shown, and the requester is
        /// notified. Example: after SeleccionarDelaEscena(panel, "Elegido"), picking object X sends
        /// "Elegido" with X to panel, and a null value sends "Elegido_Cancel" with no argument.
        /// </summary>
        internal void SeleccionadoFromBasix(DrawPoligonPTW_Controller value)
        {
            if (SeleccionandoFromBasix)
            {
                Camera.main.targetTexture = RenderTextureBasixCamara;
                helperPTW.BasixEditorActivo = true;
                Basix1.SetActive(true);
            }
            else 
            {
                MostrarGizmo();
            }
            
            // The mode is restored before the object. With the mode still SelectFromBasix, the
            // assignment on the next line would route back into this method instead of storing the
            // object.
            ModoSeleccionActiva = ModoseleccionactivaAntesSeleccionarporSeleccionManualdeObjetos;
            DrawPoligonPTW_Activo = DrawPoligonoActivoAntesdeSeleccionarporSeleccionManualdeObjetos;
            
            
            CanvasResice.Visible(TipoVentana.All, true);
            // Armed after the restore, so it does not block the restore itself but does skip the
            // next assignment.
            OnMouseClickNextCancel = true;
            if (value != null)
            {

                // SendMessage calls a method of this name on every component of the requester
                // object, passing the picked object. With the default options, Unity logs an error
                // if no component has such a method.
                AvisarADespuesdeSeleccionarElemento.SendMessage(MensajeDespuesdeSeleccionar, value);
            }
            else
            {
                AvisarADespuesdeSeleccionarElemento.SendMessage(MensajeDespuesdeSeleccionar+"_Cancel");
            }
        }

        /// <summary>
        /// Starts a scene pick that does not come from the Basix editor.
        /// </summary>
        internal void SeleccionarDelaEscena(GameObject AvisarADespuesdeSeleccionarElemento, string MensajeDespuesdeSeleccionar)
        {
            SeleccionarDelaEscena(AvisarADespuesdeSeleccionarElemento, MensajeDespuesdeSeleccionar, false);
        }

        /// <summary>
        /// Puts the editor into pick mode. It hides every window except the layers tree, shows an
        /// on-screen prompt, and saves what SeleccionadoFromBasix later restores. The next
        /// assignment to DrawPoligonPTW_Activo completes the pick.
        /// </summary>
        internal void SeleccionarDelaEscena(GameObject AvisarADespuesdeSeleccionarElemento, string MensajeDespuesdeSeleccionar, bool SeleccionandoFromBasix)
        {

            CanvasResice.Visible(TipoVentana.All, false);
            CanvasResice.Visible(TipoVentana.LayerAssetMeshNew, true);
            AddLog("Select an Object or press ESc. for cancel Selection. ;-)", TipodeLog.Pantalla);

            // For a pick from Basix, the camera's current target texture is kept and then cleared,
            // so the main camera renders to the screen during the pick. Basix1 stays hidden until
            // the pick ends.
            if(SeleccionandoFromBasix)
            {
                helperPTW.BasixEditorActivo = false;

                RenderTextureBasixCamara = Camera.main.targetTexture;
                Camera.main.targetTexture = null;
                Basix1.SetActive(false);

            }

            // The previous mode and object must be saved before the mode is switched, because
            // SeleccionadoFromBasix restores exactly these two values.
            ModoseleccionactivaAntesSeleccionarporSeleccionManualdeObjetos = ModoSeleccionActiva;
            ModoSeleccionActiva = HelperCache.TipoModoSeleccion.SelectFromBasix;
            DrawPoligonoActivoAntesdeSeleccionarporSeleccionManualdeObjetos = DrawPoligonPTW_Activo;

            this.AvisarADespuesdeSeleccionarElemento = AvisarADespuesdeSeleccionarElemento;
            this.MensajeDespuesdeSeleccionar = MensajeDespuesdeSeleccionar;
            this.SeleccionandoFromBasix = SeleccionandoFromBasix;
        }

        /// <summary>
        /// Skipped while OverGUI.OverInputField is true. The last two names passed to the box are
        /// Eliminar_OK and Eliminar_Cancel; Eliminar_OK is this class's deletion handler.
        /// </summary>
        public void PreguntarSiDestruir()
        {
            if (!OverGUI.OverInputField)
            {
                HelperCache.MsgBox_Iniciar(false, "", base.gameObject, "Eliminar Elemento", "¿Deseas eliminar los elementos seleccionados?", MsgboxIcon.Info, MsgboxButtons.YesNoCancel, "Eliminar_OK", "Eliminar_Cancel");
            }
        }

        /// <summary>
        /// Same confirmation box as PreguntarSiDestruir, but without the input-field check.
        /// </summary>
        public void PreguntarSidestruirFromLayers()
        {
            HelperCache.MsgBox_Iniciar(false, "", base.gameObject, "Eliminar Elemento", "¿Deseas eliminar los elementos seleccionados?", MsgboxIcon.Info, MsgboxButtons.YesNoCancel, "Eliminar_OK", "Eliminar_Cancel");
        }

        bool _CinemachineEditandoGizmos;
        GameObject PanelActivarDespuesdeInstanciar;

       /// <summary>
       /// The setter hides the menus while gizmo editing is on and shows them when it ends. Outside
       /// game play it clears the screen on every change. It also hides the general cursor while a
       /// Six is being edited, and makes helperPTW.CancelModoRealizador mirror the flag.
       /// </summary>
       internal bool CinemachineEditandoGizmos
        {
            get
            {
                return _CinemachineEditandoGizmos;
            }

            set
            {
                _CinemachineEditandoGizmos = value;
                MenusVisibles = !_CinemachineEditandoGizmos;
                if(!helperPTW.IsplayingJuego)
                {
                    ClearScreen(true);
                }
                if (helperPTW.EditandoSix)
                {
                    helperPTW.CintaMain_MeshEditor.CursorGeneral.Hide();
                }
                helperPTW.CancelModoRealizador = value;
            }
        }


        /// <summary>
        /// Returns the PBObject wireframe color when the flag is true and the asset color
        /// otherwise. VertexColor below chooses its color the same way.
        /// </summary>
        public Color WireFrimeColor(bool esPDObject)
        {
            if (esPDObject)
            {
                return WireFrimeColorPBObject;
            }

            return WireFrimeColorAsset;
        }

        public Color VertexColor(bool esPDObject)
        {
            if (esPDObject)
            {
                return VertexColorPBObject;
            }

            return VertexColorAsset;
        }

    
        /// <summary>
        /// Moves the object to index 0 of Objetos. If it is not in the list, Remove returns false
        /// and nothing is inserted, so the list never grows here.
        /// </summary>
        internal void PonerElPrimeroenlalista(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
        {
            if (Objetos.Remove(drawPoligonPTW_Controller))
            {
                Objetos.Insert(0, drawPoligonPTW_Controller);
            }
        }

        internal TipodeAction TipodeAction
        {
            get
            {
                return _TipodeAction;
            }

            set
            {
                _TipodeAction = value;
            }
        }


        public event EntrandoModoSixEvento EntrandoModoSIX;
        public delegate void EntrandoModoSixEvento(bool ON);
        /// <summary>
        /// Calls AfterSaveAll on each object in Objetos. Count is read once before the loop.
        /// </summary>
        internal void AfterSaveall()
        {
            int Count = Objetos.Count;
            for (int i = 0; i < Count; i++)
            {
                Objetos[i].AfterSaveAll();
            }
        }

        /// <summary>
        /// Runs after the user confirms deletion. For each selected object whose Asset allows
        /// deletion, its AssetMesh and any descendants are collected; every other selected object
        /// logs a warning. Example: a deletable group with two child assets plus one non-deletable
        /// object gives a list of three AssetMeshes and one warning.
        /// </summary>
        public void Eliminar_OK()
        {

            List<AssetMesh> AssetMeshListTMP = new  List<AssetMesh>();
            

            int ObjetosCount = Objetos.Count;
            for (int i = 0; i < ObjetosCount; i++)
            {
                if (Objetos[i].Seleccionado)
                {


                    if (Objetos[i].Asset.SePuedeEliminar)
                    {
                        AssetMeshListTMP.Add(Objetos[i].AssetMesh);

                        List<AssetMesh> Descendencia = Objetos[i].AssetMesh.Descendencia;

                        if (Descendencia != null)
                        {
                            AssetMeshListTMP.AddRange(Descendencia);
                        }

     
                    }
                    else
                    {
                        AddLog(helperPTW.Traducir("You Can´t delete this type of object, turn visible off instead!!!"), TipodeLog.Warning);

                    }
            
                }
            }

            // The list is built from the current selection first. Only then is the editor reset
            // through the Escape handler, the collected assets removed, the layers tree refreshed
            // and the gizmo hidden.
            EscapeKey_Click();

            AssetsEliminados(AssetMeshListTMP);

            RefreshLayers();

            EditorGizmoSystem.SetVisibleGizmo(false);


        }



    }
