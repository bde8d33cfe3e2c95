/*
 * Holds process-wide static state shared by the editor and play mode, such as the current team,
 * selection mode, camera references, outline materials and ECS handles, and routes modal message
 * boxes to ModalScreen. Main wires HelperNetWork's message-box events to those helpers, stores the
 * camera and root, and tags rendered entities with FrozenRenderSceneTag. A file cache under
 * Application.persistentDataPath is created lazily through the Inicializado flag, and most paths
 * pass through CrearPathFichero, so backslash-separated subfolders work on any platform. Textures,
 * sounds, scene files (.sixmm, .SixLandZ) and file-history entries are written to and read back
 * from that cache. LateUpdate checks disabled fragments in batches, and ExitPlayMode disposes
 * bullets and clears the per-session lists.
 */
using RayFire;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using TMPro;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Rendering;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering.PostProcessing;


public static class HelperCache
{
    public delegate void SaltarSixDelegate(string ShareLink);
    /// <summary>
    /// Raised only through SaltarASix, which passes the share link along; with no subscribers
    /// nothing happens.
    /// </summary>
    public static event SaltarSixDelegate SaltarSix;
    public static bool ObliagarCameraMovementEsteFotograma = true;
    public static OpcionesJuego GameOptions = new OpcionesJuego();
    /// <summary>
    /// Starts as a placeholder team with id 0 instead of null. Because the setter rejects null, the
    /// MiEquipo getter never returns null, and the first real assignment still has a color to
    /// remove.
    /// </summary>
    private static EquipoBase _miequipo = new EquipoBase(0, "nulo");
    public static EquipoBase MiEquipo
    {
        get
        {
            return _miequipo;
        }
        // Keeps INKCanvasPTW's color tally in step with the current team: the old team's color is
        // removed before the new one is added, so a swap moves the count from one color to the
        // other. Assigning the same team removes and re-adds its own color. A null value is logged
        // and ignored, so the previous team and its count stay in place.
        set
        {
            if (value == null)
            {
                DebugPTW.LogError("Se esta poniendo el equipo a nulo!!!. No está permitido!!!");
                return;
            }

            if (_miequipo != null)
            {
                INKCanvasPTW.RemoveColorContar(_miequipo.Color);
            }

            _miequipo = value;

            if (_miequipo != null)
            {
                INKCanvasPTW.AddColorAContar(_miequipo.Color);
            }
        }
    }
    public static bool ModoRealizador
    {
        get;
        set;
    }
    public static List<List1_GameObjects_PollingPTWArray> ListGameObjectsPollingArray = new List<List1_GameObjects_PollingPTWArray>();
    public static Transform PadrePollingArray = null;
    public static List<FragmentoDeshabilitado> FragmentosDeshabilitados = new List<FragmentoDeshabilitado>();
    public static List<GameObject> ProflarePrefab = new List<GameObject>();
    public static List<AuraPTW> AuraLuz = new List<AuraPTW>();
    /// <summary>
    /// Copied from HelperNetWork once, when HelperCache's static fields are initialised. Later
    /// reassignments of HelperNetWork's field are not seen here, and ServidorURL_Local returns this
    /// copy.
    /// </summary>
    public static string ServidorURLCargaFichero = HelperNetWork.ServidorURLCargaFichero;
    public static string ServidorURL = HelperNetWork.ServidorURL;
    public static string ServidorURL_Local
    {
        get { return ServidorURL; }
    }
    /// <summary>
    /// Guards the one-time cache setup. CrearCacheHistory sets it to true before it builds any
    /// path, and most cache helpers check it so that they call CrearCacheFolder lazily.
    /// </summary>
    public static bool Inicializado = false;
    /// <summary>
    /// Stays empty until CrearCacheFolder runs. Any path built from it before then is relative to
    /// the working directory.
    /// </summary>
    public static string CacheFolder = "";
    public static string CacheFolderFileHistoryBase = "";
    public static List<VoxelsFuerzaController> VoxelsFuerza = new List<VoxelsFuerzaController>();
    /// <summary>
    /// Registry of live bullets, filled through physicsBulletsAdd and emptied through
    /// physicsBulletsRemove. ExitPlayMode disposes every entry and then clears the list.
    /// </summary>
    internal static System.Collections.Generic.List<BalaPTWController> physicsBullets = new System.Collections.Generic.List<BalaPTWController>();
    public static bool ComprobarBalas_AtravesarAgujeros = false;
    public static bool CancelPorcentajeSegmentoSubkeyModificiadoEvent = false;
    internal static bool EditandoTierra = false;
    public static bool CargandoFichero = false;
    internal static bool entityManagerAddSharedComponentData = false;
    public static int VersionFicheroXMLCargado = 0;
    /// <summary>
    /// Seeded with a fixed value in Main, so the random sequence repeats identically on every run.
    /// </summary>
    public static Unity.Mathematics.Random Rnd;
    public static EntityManager entityManager;
    public static bool RayFireActivo = true;
    /// <summary>
    /// Index of the next fragment that UpdateFragmentosDeshabilitados will visit. It persists
    /// between frames so that work resumes where the previous call stopped.
    /// </summary>
    private static int CursorFragmentosDeshabilitados = 0;
    /// <summary>
    /// Batch limit for UpdateFragmentosDeshabilitados. The loop breaks only once the visited count
    /// exceeds this value, so up to 51 fragments are handled per call.
    /// </summary>
    private static int FragmentosDeshabilitadosTesteadosporFrame = 50;
    /// <summary>
    /// Holds at most one entry per Hijo, because TransformadasFisicaActivaAdd refuses duplicates.
    /// ExitPlayMode calls ExitPlayMode on each entry and then clears the list.
    /// </summary>
    internal static List<TransformadaAntesdeIniciarFisica> TransformadasFisicaActiva = new List<TransformadaAntesdeIniciarFisica>();
    private static string LocalPath;
    private static string LocalPath_SinPrefijoFile;
    public static Texture2D _TexturaTemporalJPG;
    public static bool SaliendoPlayMode = false;
    public static int VerticesMaximosMeshCollider = 5000;
    public static List<Material> SiluetaMateriales = new List<Material>();
    public static List<Material> SiluetaMateriales_WireFrame = new List<Material>();
    public static bool RefrehsSaveMaterialDataFromMaterialesUnicos;
    public static GameObject ToolTipBlack;
    public static bool IsPlayingPresentacion;
    public static int CalidadGrafica;
    public static EntityQuery _noRenderSceneTagQuery;
    public static Unity.Entities.Hash128 SceneID;
    public static Material SiluetaMaterial;
    public static Material SiluetaMaterial_WireFrame;
    public static Color _SiluetaMaterialColor;
    public static Color _SiluetaMaterialColor_WireFrame;
    public static Color ColorSilueta_Naranja = new Color(1f, 0.3931035f, 0f);
    public static Color ColorSilueta_SePuedeDesatar = new Color(0.5f, 1f, 0f);
    public static Color ColorSilueta_SeleccionPiezas = new Color(0f, 1f, 0f);
    /// <summary>How a face is picked (AssetMesh.FaceSelectioMethod): alone, or with the faces of the same material and height.</summary>
    public enum FaceSelectioMethod
    {
        Normal,
        Propiedades,
    }

    /// <summary>
    /// Only nodefinida has an explicit value (-1). Verices is therefore 0 and every later member
    /// counts up from there, so inserting or reordering members shifts the numeric value of all
    /// members after that point.
    /// </summary>
    public enum TipoModoSeleccion
    {
        nodefinida = -1,
        Verices,
        Edges,
        Faces,
        Object,
        ZBrush,
        SelectPrivitiva,
        BoolOperation,
        PlayMode,
        CreandoCotaLaser,
        OpcionesEnviroment,
        FromSeleccionManualdeObjetos,
        Pintura,
        ModoSeleccionMulti,
        AvatarSeleccionar,
        MoveCamaraOrtografica, moverobjetos, SeleccionarDatos, 
        SeleccionCajaNuevo, Rotar, Agua, Cuerpo, Escenario, Layer,
        Atributos, Procedural, VerticesBorder, SelectFromBasix, TwoDRender,
        EditarMinijuego, Apilar, poligonos, SeleccionarScripting,
        SeleccionarAristaderecha, OpcionesAutoPlay, CrearTrainigSpline,
    }

    private static TipoModoSeleccion _ModoSeleccionActiva = TipoModoSeleccion.nodefinida;

    public static RTEditor_V12.EditorObjectSelection_V12 EditorObjectSelection;
    public static bool OverGUI { get; internal set; }
    public static RectTransform DebugLogScreen;
    public static bool BasixEditorActivo = false;

    public static bool AplicarFiltrosaCamaraPrincipal = true;

    public static bool gui_player_game;

    public static bool SeleccionandoKeyNaranja;
    public static bool MultiSelectionActive;
    public static bool SeleccionandoSubAssets
    {
        get { return HelperNetWork.SeleccionandoSubAssets; }
        set { HelperNetWork.SeleccionandoSubAssets = value; }
    }

    public static TipoModoSeleccion ModoSeleccionActiva
    {
        get
        {
            return _ModoSeleccionActiva;
        }
        set
        {
            _ModoSeleccionActiva = value;
        }
    }

    /// <summary>
    /// True for exactly three modes: FromSeleccionManualdeObjetos, Object and BoolOperation. Every
    /// other mode, including nodefinida, gives false.
    /// </summary>
    public static bool ModoSeleccionActivaObjeto
    {
        get
        {
            return ModoSeleccionActiva == TipoModoSeleccion.FromSeleccionManualdeObjetos
                || ModoSeleccionActiva == TipoModoSeleccion.Object
                || ModoSeleccionActiva == TipoModoSeleccion.BoolOperation;
        }
    }

    public static Color SiluetaMaterialColor
    {
        get
        {
            return _SiluetaMaterialColor;
        }

        set
        {
            // Acts only when the color really changes. It pushes the color into the shared
            // SiluetaMaterial's g_vOutlineColor, and it also records the color as the wireframe
            // color that DameSiluetaMaterial_WireFrame searches for.
            if (_SiluetaMaterialColor != value)
            {
                _SiluetaMaterialColor = value;
                SiluetaMaterial.SetColor("g_vOutlineColor", _SiluetaMaterialColor);
                _SiluetaMaterialColor_WireFrame = value;
            }
        }
    }


    public static Material DameSiluetaMaterial_WireFrame
    {
        get
        {
            // Returns one cached wireframe material per color. It scans the list for a _BaseColor
            // equal to the current wireframe color, and on a miss it clones
            // SiluetaMaterial_WireFrame, tints the clone and stores it. The list grows by one
            // material for each distinct color ever requested.
            Material M = SiluetaMateriales_WireFrame.Find(e => e.GetColor("_BaseColor") == _SiluetaMaterialColor_WireFrame);

            if (M == null)
            {
                var Nuevo = new Material(SiluetaMaterial_WireFrame);
                Nuevo.SetColor("_BaseColor", _SiluetaMaterialColor);
                SiluetaMateriales_WireFrame.Add(Nuevo);
                return Nuevo;
            }
            else
            {
                return M;
            }
        }
    }
    public static Material DameSiluetaMaterial
    {
        get
        {
            // Same per-color caching as the wireframe variant, keyed on g_vOutlineColor. Callers
            // can hold the returned material while the color changes later, because a new color
            // produces a new clone instead of editing the old one.
            Material M = SiluetaMateriales.Find(e => e.GetColor("g_vOutlineColor") == _SiluetaMaterialColor);

            if (M == null)
            {
                var Nuevo = new Material(SiluetaMaterial);
                Nuevo.SetColor("g_vOutlineColor", _SiluetaMaterialColor);

                SiluetaMateriales.Add(Nuevo);
                return Nuevo;
            }
            else
            {
                return M;
            }
        }
    }

    public static DisolveShaderType DisolveShaderType
    {
        get;
        set;
    }

    public static bool DisolverActivo = false;
    public static bool Cambiado_o_NuevoMaterialenPbObject = false;
    public static bool CambiadoMaterialAsset = false;
    public static bool DragCursorGeneral = false;
    public static bool VRActiva = false;
    /// <summary>
    /// Assignments are discarded. The getter always reads MainCameraXR.VRActiva.
    /// </summary>
    public static bool VRPTWActiva { get { return MainCameraXR.VRActiva; } set { } }

    public static bool MenusVisibles = true;

    public static Camera MainCamera
    {
        get;
        set;
    }
    public static FormularioPropiedadesReferenciasExternas ReferenciasExternas
    {
        get;
        set;
    }
    /// <summary>
    /// Wraps AudioListener.volume, which is a single global value, so setting it changes the output
    /// level for the whole application.
    /// </summary>
    public static float VolumenGeneral
    {
        get
        {
            return AudioListener.volume;
        }
        set
        {
            AudioListener.volume = value;
        }
    }
    public static long IDUsuario
    {
        get;
        set;
    }

    private static bool _DentrodelAvatar = false;
    private static AudioListener _AudioListener;
    public static AudioListener MainCameraAudioListener
    {
        get
        {
            // Resolved lazily on first access and then cached; GetComponentInChildren with true
            // also finds a listener on an inactive child. MainCamera must be set before the first
            // read, and after a destroyed listener Unity's null comparison triggers a fresh
            // lookup.
            if (_AudioListener == null)
            {
                _AudioListener = MainCamera.GetComponentInChildren<AudioListener>(true);
            }

            return _AudioListener;
        }
    }

    public static Texture2D TexturaNula;

    internal static UnrealTPS.TPCamera TPCamera;
    public static Transform PlayerCameraTransform;
    public static float FovActual;

    internal static bool CancelGizmo = false;
    public static bool RotarTPCamera
    {
        get
        {
            // True when the cursor is hidden, when VR is active, or while the right mouse button
            // is held. Any one of the three is enough.
            return !CursorPTW.visible || HelperNetWork.VRPTWActiva || InputPTW.GetMouseButton(MouseButtonPTW.Right);
        }
    }
    public static AvatarBaseController MiAvatar => AvatarBaseController.MiAvatar;

    public static void SeguirAAvatar(long IDUsuario)
    {
        // Points both the live TPCamera target and its defaultCameraSettings at the avatar, so the
        // follow target survives a reset to the default settings.
        var Avatar = HelperNetWork.DameAvatar(IDUsuario, true);

        TPCamera.Target = Avatar.transform;
        TPCamera.defaultCameraSettings.target = Avatar.transform;
    }

    public static PlayerTransformsUtiles PlayerActivo;
    public static MetaversoController MetaversoController;
    public static PlayerControllerThirdPersonPTW PlayerControllerThirdPersonPTW;
    public static ModalScreenController ModalScreen;

    internal static bool WeaponZoom = false;
    internal static bool HorizontalCorregido = false;
    public static LayerMask LayerMaskSinBoundingBox;
    internal static bool PlayingMinijuego;
    public static bool EditandoPreferenciasUsuario;
    public static SystemGameObjectsPTW SystemGameObjectsPTW;
    public static GameObject VideoPlayer2DPrefab;
    public static Vector3 RotacionInicialAvatar;
    internal static int PlayerLayer = 30;
    internal static bool DentrodelAvatar
    {
        get
        {
            return _DentrodelAvatar;
        }

        set
        {
            if (_DentrodelAvatar != value)
            {
                _DentrodelAvatar = value;
            }
        }
    }

    public static Transform RootObject;
    public static Canvas CanvasTop
    {
        get { return HelperNetWork.CanvasTop; }
        set { HelperNetWork.CanvasTop = value; }
    }
    /// <summary>
    /// The message-box overloads fill in the progress flag and progress text and then delegate.
    /// Every path ends in ModalScreen.Show followed by ModalScreen.MSGBox; the overloads differ
    /// only in whether they pass a GameObject to notify and caption keys, or Action callbacks.
    /// </summary>
    public static void MsgBox_Iniciar(UnityEngine.GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono = MsgboxIcon.Info, MsgboxButtons Botones = MsgboxButtons.OK, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        MsgBox_Iniciar(false, "", AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel);
    }
    public static void MsgBox_Iniciar(string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, Action ActionOK = null, Action ActionCancel = null)
    {
        MsgBox_Iniciar(false, "", null, Caption, Mensaje, Icono, Botones, ActionOK, ActionCancel);
    }

    public static void MsgBox_IniciarProgresoInfinito(string TextoProgreso, UnityEngine.GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        // Disposes any earlier progress animator first, so only one PTWZoomSync ever feeds the
        // progress bar.
        if (Zoom != null)
        {
            Zoom.Dispose();
        }

        // The callback MSGBOXProgresoValorCambiado forwards each animated value to
        // ModalScreen.UpdateProgreso on a 0 to 1 range, which drives the progress display with no
        // further calls from the caller.
        Zoom = new PorralCore.PTWZoomSync(0f, 1f, 1f, EaseType.easeOutElastic, false, -1, MSGBOXProgresoValorCambiado);
        MsgBox_Iniciar(true, TextoProgreso, AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel);
    }
    public static PorralCore.PTWZoomSync Zoom;
    static void MSGBOXProgresoValorCambiado(float valor, PorralCore.PTWZoomSync PTWZoom)
    {
        ModalScreen.UpdateProgreso(valor, 0f, 1f);
    }

    public static void MsgBox_Iniciar(bool MostrarProgreso, string TextoProgreso, UnityEngine.GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        ModalScreen.Show();
        ModalScreen.MSGBox(MostrarProgreso, TextoProgreso, AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel);
    }


    public static void MsgBox_Iniciar(bool MostrarProgreso, string TextoProgreso, UnityEngine.GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, Action ActionOK = null, Action ActionCancel = null)
    {
        ModalScreen.Show();
        ModalScreen.MSGBox(MostrarProgreso, TextoProgreso, AvisarA, Caption, Mensaje, Icono, Botones, ActionOK, ActionCancel);
    }

    /// <summary>
    /// Disposes the progress animator before hiding. Zoom keeps its reference afterwards, so the
    /// next call to MsgBox_IniciarProgresoInfinito disposes it again before replacing it.
    /// </summary>
    public static void MsgBox_Hide()
    {
        if (Zoom != null)
        {
            Zoom.Dispose();
        }
        ModalScreen.Hide();
    }
    /// <summary>
    /// Same as MsgBox_Iniciar, but it calls the MSGBox overload that takes an extra leading true
    /// argument.
    /// </summary>
    public static void MsgBox_InputField(bool MostrarProgreso, string TextoProgreso, UnityEngine.GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        ModalScreen.Show();
        ModalScreen.MSGBox(true, MostrarProgreso, TextoProgreso, AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel);
    }

    /// <summary>
    /// Deactivates the input field before showing the progress, so a box opened by
    /// MsgBox_InputField loses its field once progress updates start.
    /// </summary>
    public static void MsgBox_UpdateProgreso(float valor, float minvalor = 0f, float maxvalor = 1f)
    {
        ModalScreen.InputField.gameObject.SetActive(false);
        ModalScreen.Show();
        ModalScreen.UpdateProgreso(valor, minvalor, maxvalor);
    }
    public static System.String Encode64(byte[] bytesToEncode)
    {
        return Convert.ToBase64String(bytesToEncode);
    }

    /// <summary>
    /// The target path nests twice. For example, NombreFichero "perfil" and IDusuario "42" give
    /// CacheFolder/mm/perfil/42, so the file is named after the user id inside a folder named after
    /// NombreFichero. A null array writes nothing.
    /// </summary>
    public static void GuardarFoto(byte[] jPGRaw, string NombreFichero, System.String IDusuario, string SubdirectorioCache = "mm")
    {
        if (jPGRaw != null)
        {
            System.IO.File.WriteAllBytes(CrearPathFichero(CrearPathFichero(CacheFolderPath(SubdirectorioCache), NombreFichero), IDusuario), jPGRaw);
        }
    }

    /// <summary>
    /// An empty string short-circuits to an empty result; anything else is UTF-8 encoded and then
    /// Base64 encoded.
    /// </summary>
    public static System.String Encode64(string cadena)
    {
        if (cadena == "")
        {
            return "";
        }
        return Encode64(System.Text.Encoding.UTF8.GetBytes(cadena));
    }

    public static System.String EaseTypeToString(EaseType EaseType)
    {
        return EaseType.ToString();
    }
    /// <summary>
    /// Subscribes the message-box handlers, records the camera transform and its current field of
    /// view, and prepares the ECS state. The FOV is read once here, so FovActual reflects the
    /// camera at this moment.
    /// </summary>
    public static void Main(Transform RootObject1, Texture2D TexturaNula1, Transform CameraTransform)
    {
        HelperNetWork.MsgBox_ShowEvent += HelperNetWork_MsgBox_Show;
        HelperNetWork.MsgBox_HideEvent += HelperNetWork_MsgBox_Hide;
        PlayerCameraTransform = CameraTransform;
        FovActual = CameraTransform.GetComponent<Camera>().fieldOfView;
        TexturaNula = TexturaNula1;
        RootObject = RootObject1;
        RayFireActivo = true;

        entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
        Rnd = new Unity.Mathematics.Random(0x6E624EB7u);
        // Selects entities that have RenderMesh but no FrozenRenderSceneTag yet.
        _noRenderSceneTagQuery = HelperCache.entityManager.CreateEntityQuery(
             new EntityQueryDesc
             {
                 All = new ComponentType[] { ComponentType.ReadOnly<RenderMesh>() },
                 None = new ComponentType[] { ComponentType.ReadOnly<FrozenRenderSceneTag>() }
             }
         );
        HelperCache.SceneID = new Unity.Entities.Hash128(1, 0, 0, 0);

        // The flag ensures that Main adds the tag only once per session. After tagging, the
        // matched entities carry FrozenRenderSceneTag and drop out of the query; entities created
        // later need AddSharedComponentData.
        if (entityManagerAddSharedComponentData == false)
        {
            entityManagerAddSharedComponentData = true;
            HelperCache.entityManager.AddSharedComponentData(HelperCache._noRenderSceneTagQuery, new FrozenRenderSceneTag { SceneGUID = HelperCache.SceneID });
        }
    }



    private static void HelperNetWork_MsgBox_Hide()
    {
        MsgBox_Hide();
    }

    private static void HelperNetWork_MsgBox_Show(UnityEngine.GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        MsgBox_Iniciar(AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel);
    }

    /// <summary>
    /// Instantiates the prefab at index tipo under padre; an index outside ProflarePrefab throws.
    /// It takes the first ProFlare found in the clone's hierarchy, records the type on it and
    /// zeroes its local position, so the flare sits at the parent's origin.
    /// </summary>
    public static ProFlare DameProflate(int tipo, Transform padre)
    {
        ProFlare P = GameObject.Instantiate(ProflarePrefab[tipo], padre).GetComponentInChildren<ProFlare>();
        P.Tipo = tipo;
        P.transform.localPosition = Vector3.zero;
        return P;
    }
    /// <summary>
    /// Tags whatever currently matches the query built in Main, so Main must have run first.
    /// Entities already tagged no longer match, so calling this repeatedly only affects newly
    /// rendered entities.
    /// </summary>
    public static void AddSharedComponentData()
    {
        HelperCache.entityManager.AddSharedComponentData(HelperCache._noRenderSceneTagQuery, new FrozenRenderSceneTag { SceneGUID = HelperCache.SceneID });
    }

    /// <summary>
    /// Registers the given item and seven clones under the same parent, which leaves eight
    /// controllers added to VoxelsFuerza per call.
    /// </summary>
    public static void CrearVoxelsFuerza(GameObject VoxelFuerzaItem)
    {
        VoxelsFuerza.Add(VoxelFuerzaItem.GetComponent<VoxelsFuerzaController>());
        for (int i = 0; i < 7; i++)
        {
            GameObject NuevoPrefabVoxelFuerza = GameObject.Instantiate(VoxelFuerzaItem, VoxelFuerzaItem.transform.parent);
            VoxelsFuerza.Add(NuevoPrefabVoxelFuerza.GetComponent<VoxelsFuerzaController>());
        }
    }

    public static void EnterPlayMode()
    {
        IsPlayingPresentacion = true;
    }

    /// <summary>
    /// SaliendoPlayMode is set before the teardown and is not reset here. Bullet disposal swallows
    /// every exception, so one failing bullet does not stop the rest. The bullet count is read once
    /// before the loop; all three session lists are cleared at the end.
    /// </summary>
    public static void ExitPlayMode()
    {
        SaliendoPlayMode = true;
        IsPlayingPresentacion = false;
        var MAXPB = physicsBullets.Count;
        for (int PB = 0; PB < MAXPB; PB++)
        {
            try
            {
                physicsBullets[PB].Dispose();
            }
            catch (Exception)
            {

            }
        }

        var Max = TransformadasFisicaActiva.Count;
        for (int i = 0; i < Max; i++)
        {
            TransformadasFisicaActiva[i].ExitPlayMode();
        }

        TransformadasFisicaActiva.Clear();
        FragmentosDeshabilitados.Clear();
        physicsBullets.Clear();
    }

    /// <summary>
    /// Fits the texture's aspect ratio inside AnchoDeseado by AltoDeseado by shrinking the width
    /// one pixel at a time. The math is integer division. For example, a 200x100 texture with 100
    /// and 40 gives a height of 50, and the loop steps the width down until 80 gives 8000/200 = 40,
    /// returning (80, 40). A null texture returns zero, and a zero-width texture would divide by
    /// zero.
    /// </summary>
    public static Vector2 DevolverTamanoTextura(Texture Textura, int AnchoDeseado, int AltoDeseado)
    {
        if (Textura == null)
        {
            return Vector2.zero;
        }
        Vector2 salida = Vector2.zero;
        salida.x = AnchoDeseado;
        salida.y = (AnchoDeseado * Textura.height) / Textura.width;

        while (salida.y > AltoDeseado)
        {
            AnchoDeseado--;
            salida.x = AnchoDeseado;
            salida.y = (AnchoDeseado * Textura.height) / Textura.width;
        }

        return salida;
    }
    public static string CacheFolderPath(string subdirectorio)
    {
        return HelperCache.CrearPathFichero(CacheFolder, subdirectorio);
    }

    /// <summary>
    /// Builds CacheFolderFileHistoryBase/CacheFolderFileHistory/subdirectorio. The argument order
    /// is reversed relative to the resulting path.
    /// </summary>
    public static string CacheFolderPathFileHistory(string subdirectorio, string CacheFolderFileHistory)
    {
        return HelperCache.CrearPathFichero(CacheFolderFileHistoryBase, HelperCache.CrearPathFichero(CacheFolderFileHistory, subdirectorio));
    }
    /// <summary>
    /// Thumbnail keys have the form "=p=" + hash of Path + "=p=" + name. This is the same key that
    /// GuardarTextureenCache_Miniaturas and FicheroEnCache_Miniaturas build, so a save and a later
    /// lookup with the same Path and name reach the same file.
    /// </summary>
    public static Texture2D SacarTexturadeCache_Miniaturas(string Path, string NombreFicheroSinPath, string SubDirectorioCache = "miniaturas")
    {
        if (!Inicializado)
        {
            CrearCacheFolder();
        }

        return SacarTexturadeCache("=p=" + Path.GetHashCode().ToString() + "=p=" + NombreFicheroSinPath, SubDirectorioCache);
    }

    /// <summary>
    /// Saves a reduced copy (ResizePTW with 0.25) next to the original under a "-min" name. The
    /// name keeps only the first and last dot-separated parts: "foto.jpg" becomes "foto-min.jpg",
    /// and "a.b.png" becomes "a-min.png". Only the full-size texture's bytes are returned.
    /// </summary>
    public static byte[] GuardarTextureenCacheConMiniatura(Texture2D Textura, string NombreFicheroSinPath, string SubDirectorioCache, int quality = 75, bool Guardar = true)
    {
        var Miniatura = Textura.ResizePTW(0.25f);
        var partesNombre = NombreFicheroSinPath.Split(".".ToCharArray());
        var NombreMiniatura = partesNombre[0] + "-min." + partesNombre[partesNombre.Length - 1];
        GuardarTextureenCache(Miniatura, NombreMiniatura, SubDirectorioCache, quality, Guardar);
        return GuardarTextureenCache(Textura, NombreFicheroSinPath, SubDirectorioCache, quality, Guardar);
    }


    /// <summary>
    /// File.Delete does not throw for a file that does not exist, so this returns true even when
    /// nothing was deleted. False means the delete itself failed, for example through a bad path or
    /// a locked file.
    /// </summary>
    public static bool EliminarFicherodeCache(string NombreFicheroSinPath, string SubDirectorioCache)
    {
        System.String DirectorioAndFichero = HelperCache.CrearPathFichero(HelperCache.CrearPathFichero(CacheFolder, SubDirectorioCache), NombreFicheroSinPath);

        try
        {
            System.IO.File.Delete(DirectorioAndFichero);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// With miniatura set, the name is rewritten to the "-min" form that
    /// GuardarTextureenCacheConMiniatura saves. Load failures are logged and return null rather
    /// than throwing.
    /// </summary>
    public static Texture2D SacarTexturadeCache(string NombreFicheroSinPath, string SubDirectorioCache, bool miniatura)
    {
        if (miniatura)
        {
            var partesNombre = NombreFicheroSinPath.Split(".".ToCharArray());
            NombreFicheroSinPath = partesNombre[0] + "-min." + partesNombre[partesNombre.Length - 1];
        }

        try
        {
            if (!Inicializado) CrearCacheFolder();
            System.String Path = HelperCache.CrearPathFichero(CacheFolder, SubDirectorioCache);
            NombreFicheroSinPath = NombreFicheroSinPath.Replace("\\", "");
            // EscapeURL form-encodes spaces as "+", so they are turned into %20 to match file URL
            // syntax. Backslashes are removed from the name beforehand.
            UnityEngine.WWW www = new UnityEngine.WWW("File:///" + UnityEngine.WWW.EscapeURL(HelperCache.CrearPathFichero(Path, NombreFicheroSinPath), System.Text.Encoding.Default).Replace("+", "%20"));
            // Spins the calling thread until the request completes, which makes the load
            // synchronous.
            do
            {

            } while (!www.isDone);
            if (www.error == null)
            {
                UnityEngine.Texture2D Textura;

                // Index 1 of the split must exist, so a name without a dot throws here; the catch
                // then logs the error and returns null.
                if (NombreFicheroSinPath.Split(".".ToCharArray())[1] == "jpg")
                {
                    Textura = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                }
                else
                {
                    Textura = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                }

                if (Textura.Isnull())
                {
                    Textura = HelperCache.TexturaNula.Clone();
                }

                // LoadImageIntoTexture replaces the 4x4 placeholder with the decoded image size.
                www.LoadImageIntoTexture(Textura);
                www.Dispose();
                www = null;

                return Textura;
            }
            else
            {
                DebugPTW.LogWarning("Error SacarTextura:" + www.error + " " + www.url);
                return null;
            }

        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error SacarTextura:" + e.Message);
            return null;
        }


    }

    internal static void ADDFragmento(RayfireRigid scr)
    {
        FragmentoDeshabilitado R = new FragmentoDeshabilitado(scr);
        FragmentosDeshabilitados.Add(R);
    }

    /// <summary>
    /// Cuts the name at the first "_&lt;n&gt;" marker, matched case-insensitively. For example,
    /// "Casa_&lt;n&gt;42&lt;/n&gt;" gives "Casa". Names without the marker are returned unchanged.
    /// </summary>
    public static string NombreAssetEscenaSinID(string value)
    {
        var Indice = value.IndexOf("_<n>", System.StringComparison.InvariantCultureIgnoreCase);
        if (Indice != -1)
        {
            return value.Substring(0, Indice);
        }
        else
        {
            return value;
        }
    }

    /// <summary>
    /// Extracts the text between "_&lt;n&gt;" and "&lt;/n&gt;". For "Casa_&lt;n&gt;42&lt;/n&gt;"
    /// the start is 4+4 = 8 and the end is 10, giving "42". Without "&lt;/n&gt;" the result is an
    /// empty string.
    /// </summary>
    public static string IDAssetFromNombre(string value)
    {
        var Indice = value.IndexOf("_<n>", System.StringComparison.InvariantCultureIgnoreCase) + 4;
        var Indice2 = value.IndexOf("</n>", System.StringComparison.InvariantCultureIgnoreCase);
        if (Indice2 != -1)
        {
            return value.Substring(Indice, Indice2 - Indice);
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Looks for &lt;NombreFicheroSIXCargar&gt;_BackUp.sixmm in the user's mm folder. Any exception
    /// while building the path counts as no backup.
    /// </summary>
    public static bool ExisteBackUp(RecienteItem_Data recienteItem_Data)
    {
        try
        {
            return System.IO.File.Exists(Path.Combine(CrearPathFichero(CacheFolder, @"mm\" + recienteItem_Data.IDusuario), recienteItem_Data.NombreFicheroSIXCargar + "_BackUp.sixmm"));
        }
        catch (Exception)
        {
            return false;
        }
    }

    public static UnityEngine.Texture2D SacarTexturadeCache(string NombreFicheroSinPath, string SubDirectorioCache)
    {
        return SacarTexturadeCache(NombreFicheroSinPath, SubDirectorioCache, false);
    }

    /// <summary>
    /// Casts the renderer's bounds box straight down and records at most two hits. A hit closer
    /// than 0.1 units counts as resting on something; no hits, or only farther ones, mean the
    /// fragment is treated as airborne.
    /// </summary>
    internal static bool EstoyEnelAire(FragmentoDeshabilitado scr)
    {
        MeshRenderer MRA = scr.MR;
        RaycastHit[] Impactos = new RaycastHit[2];
        int NumeroImpactos = Physics.BoxCastNonAlloc(MRA.bounds.center, MRA.bounds.extents, Vector3.down, Impactos);
        for (int i = 0; i < NumeroImpactos; i++)
        {
            if (Impactos[i].distance < 0.1f)
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Sets Inicializado before calling CrearPathFichero. Because CrearPathFichero itself calls
    /// CrearCacheFolder while the flag is false, this order prevents re-entry. Path.Combine with an
    /// empty name returns the base unchanged, so the history base is persistentDataPath itself with
    /// its separators normalised.
    /// </summary>
    public static void CrearCacheHistory()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            LocalPath = "file:///" + Application.persistentDataPath;
            LocalPath_SinPrefijoFile = Application.persistentDataPath;
            CacheFolderFileHistoryBase = HelperCache.CrearPathFichero(LocalPath_SinPrefijoFile.Replace("/", @"\"), "");

            try
            {
                if (!Directory.Exists(CacheFolderFileHistoryBase))
                {
                    Directory.CreateDirectory(CacheFolderFileHistoryBase);
                }
            }
            catch (Exception)
            {
                DebugPTW.LogError("Error Creando CacheFolder: " + CacheFolderFileHistoryBase);
            }
        }

    }
    /// <summary>
    /// Runs its body only while Inicializado is false. CrearCacheHistory sets the flag first, and
    /// the rest of the body still runs because the check has already passed. Slashes are turned
    /// into backslashes and then back into the platform separator by CrearPathFichero, so the
    /// result is persistentDataPath/SIXCache on any OS.
    /// </summary>
    public static void CrearCacheFolder()
    {
        if (Inicializado == false)
        {
            CrearCacheHistory();
            Inicializado = true;
            LocalPath = "file:///" + Application.persistentDataPath;
            LocalPath_SinPrefijoFile = Application.persistentDataPath;
            CacheFolder = HelperCache.CrearPathFichero(LocalPath_SinPrefijoFile.Replace("/", @"\"), "SIXCache");

            try
            {
                if (!Directory.Exists(CacheFolder))
                {
                    Directory.CreateDirectory(CacheFolder);
                }

            }
            catch (Exception)
            {
                DebugPTW.LogError("Error Creando CacheFolder: " + CacheFolder);
            }


        }
    }
    /// <summary>
    /// Converts backslashes in both parts to the platform separator before combining them, which is
    /// why callers can pass @"mm\" + id. For example, CacheFolderPath(@"mm\7") becomes
    /// CacheFolder/mm/7 where the separator is "/".
    /// </summary>
    public static System.String CrearPathFichero(System.String Path, System.String NombreFichero)
    {
        if (Inicializado == false)
        { CrearCacheFolder(); }
        Path = Path.Replace("\\", System.IO.Path.DirectorySeparatorChar.ToString());
        NombreFichero = NombreFichero.Replace("\\", System.IO.Path.DirectorySeparatorChar.ToString());
        return System.IO.Path.Combine(Path, NombreFichero);
    }

    /// <summary>
    /// Writes &lt;IDsix&gt;.sixmm into the user's mm folder, replacing any existing copy. An empty
    /// or null array is refused with false. DameFicheroSixMM reads this file back.
    /// </summary>
    public static bool GuardaFicheroSixMM(System.String IDsix, System.String IDUsuario, byte[] fichero)
    {

        if (fichero == null || fichero.Length == 0)
        {
            DebugPTW.Log("FicheroMM Vacio!!!");
            return false;
        }

        if (Inicializado == false)
        {
            CrearCacheFolder();
        }
        System.String DirectorioDestino = HelperCache.CacheFolderPath(@"mm\" + IDUsuario);

        if (!System.IO.Directory.Exists(DirectorioDestino))
        {
            System.IO.Directory.CreateDirectory(DirectorioDestino);
        }

        System.String FicheroFinalPath = CrearPathFichero(DirectorioDestino, IDsix + ".sixmm");

        try
        {
            if (System.IO.File.Exists(FicheroFinalPath))
            {
                System.IO.File.Delete(FicheroFinalPath);
            }
            System.IO.Stream FicheroDestino = new System.IO.FileStream(FicheroFinalPath, System.IO.FileMode.Create);
            FicheroDestino.Write(fichero, 0, fichero.Length);
            FicheroDestino.Close();

            return true;

        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error GuardaFicheroSixMM: " + e.Message);
            return false;
        }

    }

    /// <summary>
    /// Moves a cached file into CacheFolderFileHistoryBase/&lt;history
    /// subfolder&gt;/&lt;idusuario&gt;/&lt;IDEscena&gt; and records it in that folder's
    /// history.xml. The entry is added before the move and saved only after the move succeeds, so a
    /// failed move leaves history.xml untouched. File.Move throws when the destination exists,
    /// which ends in the catch and returns false. A missing source file returns false.
    /// </summary>
    public static bool CrearHistorialFicheroCache(System.String Descripcion, System.DateTime Tick, TipoFileItemHistory Tipo, System.String NombreFichero, System.String Nombreficheronuevo, System.String idusuario, string IDEscena, System.String SubdirectorioCache = "mm", TipoFileHistory TipoFileHistory = global::TipoFileHistory.FileHistory)
    {
        var Subdirectorio = FileHistory.Subdirectorio(TipoFileHistory);
        if (NombreFichero == null || NombreFichero.Length == 0)
        {
            DebugPTW.Log("FicheroEnviroment Vacio!!!");
            return false;
        }

        if (Inicializado == false)
        {
            CrearCacheFolder();
        }
        System.String DirectorioDestino = HelperCache.CacheFolderPath(SubdirectorioCache);
        System.String DirectorioDestinoTotal = HelperCache.CrearPathFichero(CacheFolderPathFileHistory(idusuario, Subdirectorio), IDEscena);

        if (!System.IO.Directory.Exists(DirectorioDestino))
        {
            System.IO.Directory.CreateDirectory(DirectorioDestino);
        }

        if (!System.IO.Directory.Exists(DirectorioDestinoTotal))
        {
            System.IO.Directory.CreateDirectory(DirectorioDestinoTotal);
        }

        System.String FicheroFinalPath = CrearPathFichero(DirectorioDestino, NombreFichero);
        System.String FicheroDestinoPath = CrearPathFichero(DirectorioDestinoTotal, Nombreficheronuevo);
        FileHistory historial = new FileHistory(CrearPathFichero(DirectorioDestinoTotal, "history.xml"));

        try
        {
            if (System.IO.File.Exists(FicheroFinalPath))
            {
                historial.Add(Tick, Tipo, FicheroDestinoPath, Descripcion);
                System.IO.File.Move(FicheroFinalPath, FicheroDestinoPath);
                historial.Save();
                return true;
            }
            else
            {
                return false;
            }

        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error BorrarFicheroCache: " + e.Message);
            return false;
        }

    }

    /// <summary>
    /// Creates the cache subfolder even when only deleting. It returns true only when the file
    /// existed and was removed; a missing file returns false.
    /// </summary>
    public static bool BorrarFicheroCache(System.String NombreFichero, System.String SubdirectorioCache = "mm")
    {

        if (NombreFichero == null || NombreFichero.Length == 0)
        {
            DebugPTW.Log("FicheroEnviroment Vacio!!!");
            return false;
        }

        if (Inicializado == false)
        {
            CrearCacheFolder();
        }
        System.String DirectorioDestino = HelperCache.CacheFolderPath(SubdirectorioCache);

        if (!System.IO.Directory.Exists(DirectorioDestino))
        {
            System.IO.Directory.CreateDirectory(DirectorioDestino);
        }

        System.String FicheroFinalPath = CrearPathFichero(DirectorioDestino, NombreFichero);

        try
        {
            if (System.IO.File.Exists(FicheroFinalPath))
            {
                System.IO.File.Delete(FicheroFinalPath);
                return true;
            }
            else
            {
                return false;
            }

        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error BorrarFicheroCache: " + e.Message);
            return false;
        }

    }

    /// <summary>
    /// Companion of GuardaFicheroSixMM for the .SixLandZ file. It uses the same folder and the same
    /// replace-then-write steps.
    /// </summary>
    public static bool GuardaFicheroSixEnviroment(System.String IDsix, System.String IDusuario, byte[] fichero)
    {

        if (fichero == null || fichero.Length == 0)
        {
            DebugPTW.Log("FicheroEnviroment Vacio!!!");
            return false;
        }

        if (Inicializado == false)
        {
            CrearCacheFolder();
        }
        System.String DirectorioDestino = HelperCache.CacheFolderPath(@"mm\" + IDusuario);

        if (!System.IO.Directory.Exists(DirectorioDestino))
        {
            System.IO.Directory.CreateDirectory(DirectorioDestino);
        }

        System.String FicheroFinalPath = CrearPathFichero(DirectorioDestino, IDsix + ".SixLandZ");

        try
        {
            if (System.IO.File.Exists(FicheroFinalPath))
            {
                System.IO.File.Delete(FicheroFinalPath);
            }
            System.IO.Stream FicheroDestino = new System.IO.FileStream(FicheroFinalPath, System.IO.FileMode.Create);
            FicheroDestino.Write(fichero, 0, fichero.Length);
            FicheroDestino.Close();

            return true;

        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error GuardaFicheroSixEnviroment: " + e.Message);
            return false;
        }

    }

    /// <summary>
    /// Both cached files are validated against the sizes in recienteItemData unless a backup is
    /// being loaded. A file that differs by more than one byte is deleted and reported as null; for
    /// example, an expected 5000 accepts 4999 to 5001. The result is true only when both files were
    /// read and kept, and a stale .sixmm still lets the .SixLandZ check run.
    /// </summary>
    public static bool DameFicheroSixMM(RecienteItem_Data recienteItemData, out byte[] ficheroMM, out byte[] ficheroEnviroment)
    {

        if (Inicializado == false)
        {
            CrearCacheFolder();
        }
        System.String DirectorioDestino = HelperCache.CacheFolderPath(@"mm\" + recienteItemData.IDusuario);

        if (!System.IO.Directory.Exists(DirectorioDestino))
        {
            System.IO.Directory.CreateDirectory(DirectorioDestino);
        }

        System.String FicheroFinalPath = HelperCache.CrearPathFichero(DirectorioDestino, recienteItemData.NombreFicheroSIXCargar + ".sixmm");

        if (System.IO.File.Exists(FicheroFinalPath))
        {
            byte[] bytesSix = System.IO.File.ReadAllBytes(FicheroFinalPath);
            if (!recienteItemData.CargandoBackUP)
            {
                if (Math.Abs(bytesSix.Length - recienteItemData.LongitudBytes) > 1)
                {
                    System.IO.File.Delete(FicheroFinalPath);
                    ficheroMM = null;
                }
                else
                {
                    ficheroMM = bytesSix;
                }
            }
            else
            {
                ficheroMM = bytesSix;
            }

            FicheroFinalPath = HelperCache.CrearPathFichero(DirectorioDestino, recienteItemData.NombreFicheroSIXCargar + ".SixLandZ");

            if (System.IO.File.Exists(FicheroFinalPath))
            {
                bytesSix = System.IO.File.ReadAllBytes(FicheroFinalPath);
                if (!recienteItemData.CargandoBackUP)
                {
                    if (Math.Abs(bytesSix.Length - recienteItemData.LongitudBytesEnviroment) > 1)
                    {
                        System.IO.File.Delete(FicheroFinalPath);
                        ficheroEnviroment = null;
                        return false;
                    }
                    else
                    {
                        ficheroEnviroment = bytesSix;
                        return ficheroMM != null;
                    }
                }
                else
                {
                    ficheroEnviroment = bytesSix;
                    return ficheroMM != null;
                }

            }
            else
            {
                ficheroEnviroment = null;
                return false;
            }
        }
        else
        {
            ficheroMM = null;
            ficheroEnviroment = null;
            return false;
        }
    }
    /// <summary>
    /// Backslashes are stripped from the name before the key is built, matching the stripping that
    /// GuardarTextureenCache applies when saving.
    /// </summary>
    public static bool FicheroEnCache_Miniaturas(System.String Path, System.String NombreFicheroSinPath)
    {
        if (Inicializado == false)
        {
            CrearCacheFolder();
        }

        NombreFicheroSinPath = NombreFicheroSinPath.Replace("\\", "");
        return FicheroEnCache("=p=" + Path.GetHashCode().ToString() + "=p=" + NombreFicheroSinPath, "miniaturas");
    }
    public static bool FicheroEnCache(string NombreTextura, string SubdirectorioCache)
    {
        return FicheroEnCache(NombreTextura, SubdirectorioCache, 0);
    }

    public static Texture2D LoadFileTexture(string path, string fichero)
    {
        return LoadFileTexture(CrearPathFichero(path, fichero));
    }
    public static Texture2D LoadFileTexture(string fullpath)
    {
        if (Inicializado == false)
        {
            CrearCacheFolder();
        }

        Texture2D Textura = null;
        if (File.Exists(fullpath))
        {
            byte[] FileData = File.ReadAllBytes(fullpath);
            // Textura stays null when the file does not exist, so callers must expect a null
            // result.
            Textura = new Texture2D(2, 2); // Create an empty Texture; size doesn't matter
            Textura.LoadImage(FileData); // This will auto-resize the texture dimensions.

        }

        return Textura;
    }

    /// <summary>
    /// Creates the subfolder if needed but does not check for the file. The name goes through
    /// Path.Combine directly, so its backslashes are not converted.
    /// </summary>
    public static System.String PathEnCache(string SubdirectorioCache, string NombreFichero)
    {
        if (Inicializado == false)
        {
            CrearCacheFolder();
        }
        System.String DirectorioDestino = HelperCache.CrearPathFichero(CacheFolder, SubdirectorioCache);

        if (!Directory.Exists(DirectorioDestino))
        {
            Directory.CreateDirectory(DirectorioDestino);
        }

        return Path.Combine(DirectorioDestino, NombreFichero);
    }

    /// <summary>
    /// A FileSize of 0 means only that the file must exist. Otherwise the size on disk must be
    /// within 255 bytes of FileSize; for example, an expected 10000 accepts 10200 but rejects
    /// 10300.
    /// </summary>
    public static bool FicheroEnCache(string NombreTextura, string SubdirectorioCache, long FileSize)
    {
        if (Inicializado == false)
        {
            CrearCacheFolder();
        }
        System.String DirectorioDestino = HelperCache.CrearPathFichero(CacheFolder, SubdirectorioCache);

        if (FileSize != 0)
        {
            var File = Path.Combine(DirectorioDestino, NombreTextura);
            return System.IO.File.Exists(File) && (Mathf.Abs(new FileInfo(File).Length - FileSize) < 256);
        }
        else
        {
            return System.IO.File.Exists(Path.Combine(DirectorioDestino, NombreTextura));
        }
    }

    public static bool FicheroEnCache(string NombreTextura)
    {
        return FicheroEnCache(NombreTextura, "");
    }

    public static bool FicheroEnCache(string NombreTextura, long FileSize)
    {
        return FicheroEnCache(NombreTextura, "", FileSize);
    }

    public static string DirectorioMultimierda()
    {
        return Ologin.RecienteItem_Data.DirectorioMultimierda + "/";
    }

    /// <summary>
    /// Builds
    /// ServidorURLCargaFichero/SIX/Presentaciones/&lt;IDUsuario&gt;/Sixs/&lt;IDSix1&gt;/&lt;DirectorioMultimierda&gt;/
    /// from the current login data. The trailing slash comes from DirectorioMultimierda().
    /// </summary>
    public static string DirectorioMultimediaFull()
    {
        return ServidorURLCargaFichero + "/SIX/Presentaciones/" + Ologin.IDUsuario.ToString() + "/Sixs/" + Ologin.RecienteItem_Data.IDSix1 + "/" + DirectorioMultimierda();
    }

    internal static void physicsBulletsAdd(BalaPTWController BC)
    {
        physicsBullets.Add(BC);
    }
    internal static void physicsBulletsRemove(BalaPTWController BC)
    {
        physicsBullets.Remove(BC);
    }
    /// <summary>
    /// Uses CacheFolder as the hashed Path, matching the short SacarTexturadeCache_Miniaturas
    /// overload, so these two form a save and load pair.
    /// </summary>
    public static void GuardarTextureenCache_Miniaturas(UnityEngine.Texture2D Textura, string NombreFicheroSinPath, System.String SubDirectorioCache = "miniaturas")
    {
        System.String Path = CacheFolder;
        GuardarTextureenCache_Miniaturas(Textura, Path, NombreFicheroSinPath, SubDirectorioCache);
    }

    public static Texture2D SacarTexturadeCache_Miniaturas(string NombreFicheroSinPath, System.String SubDirectorioCache = "miniaturas")
    {
        return SacarTexturadeCache_Miniaturas(CacheFolder, NombreFicheroSinPath, SubDirectorioCache);
    }

    public static void GuardarTextureenCache_Miniaturas(UnityEngine.Texture2D Textura, string Path, string NombreFicheroSinPath, System.String SubDirectorioCache = "miniaturas")
    {
        if (Inicializado == false)
        {
            CrearCacheFolder();
        }

        System.String NombreFicheroConFolder = "=p=" + Path.GetHashCode().ToString() + "=p=" + NombreFicheroSinPath;
        HelperCache.GuardarTextureenCache(Textura, NombreFicheroConFolder, SubDirectorioCache);
    }


    /// <summary>
    /// The path is joined with a literal backslash rather than through CrearPathFichero. A cached
    /// file of exactly 1245 bytes is treated as absent and returns null, as does a missing file.
    /// </summary>
    public static byte[] CargarSonidoCache(System.String NombreFicheroSinPath, System.String SubDirectorioCache)
    {
        if (Inicializado == false)
        {
            CrearCacheFolder();
        }
        System.String Path = CrearPathFichero(CacheFolder, SubDirectorioCache) + @"\" + NombreFicheroSinPath;
        byte[] salida = null;
        if (File.Exists(Path))
        {
            salida = File.ReadAllBytes(Path);
            if (salida.Length == 1245)
            {
                salida = null;
            }
        }

        return salida;
    }

    /// <summary>
    /// Creates the subfolder if needed and overwrites any existing file through ByteArrayToFile.
    /// CargarSonidoCache reads it back.
    /// </summary>
    public static void GuardarSonidoenCache(byte[] bytes, string NombreFicheroSinPath, System.String SubDirectorioCache)
    {
        System.String Path = CrearPathFichero(CacheFolder, SubDirectorioCache);
        // Create subdirectories:
        if (!System.IO.Directory.Exists(Path))
        {
            System.IO.Directory.CreateDirectory(Path);
        }

        NombreFicheroSinPath = CrearPathFichero(Path, NombreFicheroSinPath);
        ByteArrayToFile(NombreFicheroSinPath, bytes);
    }


    /// <summary>
    /// Returns the encoded bytes even when Guardar is false, so callers can encode without writing.
    /// A null texture or any exception returns null.
    /// </summary>
    public static byte[] GuardarTextureenCache(UnityEngine.Texture2D Textura, string NombreFicheroSinPath, System.String SubDirectorioCache, int quality = 75, bool Guardar = true)
    {
        try
        {
            if (Textura == null)
            {
                return null;
            }
            if (Inicializado == false)
            {
                CrearCacheFolder();
            }

            NombreFicheroSinPath = NombreFicheroSinPath.Replace("\\", "");

            byte[] bytes = new byte[0];

            // The format comes from ".jpg" or ".png" appearing anywhere in the name,
            // case-insensitively. If both appear, PNG wins because it is tested second. A name
            // with neither leaves an empty array, nothing is written, and that empty array is
            // returned.
            if (NombreFicheroSinPath.IndexOf(".jpg", 0, System.StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                bytes = Textura.EncodeToJPG(quality);
            }

            if (NombreFicheroSinPath.IndexOf(".png", 0, System.StringComparison.InvariantCultureIgnoreCase) != -1)
            {
                try
                {
                    bytes = Textura.EncodeToPNG();
                }
                catch (Exception)
                {
                    // When PNG encoding throws, Textura2DLeible.SetTextureImporterFormat is called
                    // with the texture and the encode is retried once; a second failure reaches
                    // the outer catch.
                    Textura2DLeible.SetTextureImporterFormat(Textura, true);
                    bytes = Textura.EncodeToPNG();
                }
            }


            System.String Path = CrearPathFichero(CacheFolder, SubDirectorioCache);
            // Create subdirectories:
            if (!System.IO.Directory.Exists(Path))
            {
                System.IO.Directory.CreateDirectory(Path);
            }
            NombreFicheroSinPath = CrearPathFichero(Path, NombreFicheroSinPath);

            if (bytes.Length != 0)
            {
                if (Guardar)
                {
                    ByteArrayToFile(NombreFicheroSinPath, bytes);
                }
            }

            return bytes;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// FileMode.Create truncates or creates the file. Exceptions are logged and turned into false.
    /// </summary>
    public static bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
    {
        try
        {
            if (Inicializado == false)
            {
                CrearCacheFolder();
            }
            System.IO.Stream Fichero = new System.IO.FileStream(_FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            Fichero.Write(_ByteArray, 0, _ByteArray.Length);
            Fichero.Close();
            return true;
        }
        catch (Exception _Exception)
        {
            DebugPTW.Log("Exception caught in process: " + _Exception.ToString());
        }
        return false;
    }
    /// <summary>
    /// Drops scene-level auras and destroys pooled arrays. Auras flagged Sistema survive, and the
    /// pool parent object is kept for reuse.
    /// </summary>
    public static void CloseEscena()
    {
        HelperCache.DisposeAuraPTW();
        HelperCache.DisposeListPollingArray();
    }
    /// <summary>
    /// Destroys each pooled array's GameObject and empties the list. PadrePollingArray itself stays
    /// alive.
    /// </summary>
    public static void DisposeListPollingArray()
    {
        var Max = ListGameObjectsPollingArray.Count;
        for (int i = 0; i < Max; i++)
        {
            GameObject.Destroy(ListGameObjectsPollingArray[i].gameObject);
        }
        ListGameObjectsPollingArray.Clear();
    }

    internal static void AddAuraPTW(AuraPTW auraPTW)
    {
        AuraLuz.Add(auraPTW);
    }
    /// <summary>
    /// Auras flagged Sistema are never unregistered, which keeps them across scene closes.
    /// </summary>
    internal static void RemoveAuraPTW(AuraPTW auraPTW)
    {
        if (!auraPTW.Sistema)
        {
            AuraLuz.Remove(auraPTW);
        }
    }
    /// <summary>
    /// Walks backwards so that removals do not shift entries that have not been visited yet.
    /// Exceptions are swallowed, so a bad entry ends the sweep silently.
    /// </summary>
    internal static void DisposeAuraPTW()
    {
        try
        {
            var Max = AuraLuz.Count;
            for (int i = Max - 1; i >= 0; i--)
            {
                if (!AuraLuz[i].Sistema)
                {
                    AuraLuz.Remove(AuraLuz[i]);
                }
            }
        }
        catch (System.Exception)
        {

        }

    }

    public static void LateUpdate()
    {
        UpdateFragmentosDeshabilitados();
    }

    /// <summary>
    /// Round-robin pass over the disabled fragments. Enabled ones are updated, and disabled ones
    /// are re-enabled once EstoyEnelAire reports no ground beneath them. With 120 fragments the
    /// calls cover 0 to 50, then 51 to 101, then 102 to 119; on the next call the cursor has
    /// reached 120 and resets to 0. A pass never wraps within the same call.
    /// </summary>
    internal static void UpdateFragmentosDeshabilitados()
    {
        var Max = FragmentosDeshabilitados.Count;

        if (CursorFragmentosDeshabilitados >= Max)
        {
            CursorFragmentosDeshabilitados = 0;
        }

        int ind = CursorFragmentosDeshabilitados;
        int Avanzados = 0;
        for (int i = ind; i < Max; i++)
        {
            FragmentoDeshabilitado F = FragmentosDeshabilitados[i];
            if (F.Enabled)
            {
                F.Update();
            }
            else
            {
                if (EstoyEnelAire(F))
                {
                    F.Habilitar();
                }
            }
            CursorFragmentosDeshabilitados++;
            Avanzados++;
            if (Avanzados > FragmentosDeshabilitadosTesteadosporFrame)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Registers a transform only if no entry with the same Hijo exists, so repeated calls for one
    /// object keep the first recorded state.
    /// </summary>
    internal static void TransformadasFisicaActivaAdd(TransformadaAntesdeIniciarFisica t)
    {
        if (HelperCache.TransformadasFisicaActiva.Find(e => e.Hijo == t.Hijo) == null)
        {
            HelperCache.TransformadasFisicaActiva.Add(t);
        }
    }

    /// <summary>
    /// Parents every pooled array under one shared holder created on first use. The holder is
    /// inactive and placed at (0, -50000, 0), so pooled objects stay inactive in the hierarchy.
    /// </summary>
    internal static void ListGameObjectsPollingArrayAdd(List1_GameObjects_PollingPTWArray list1_PollingPTWArray)
    {
        HelperCache.ListGameObjectsPollingArray.Add(list1_PollingPTWArray);

        if (PadrePollingArray == null)
        {
            PadrePollingArray = new GameObject("PadrePollingArray").transform;
            PadrePollingArray.gameObject.SetActive(false);
            PadrePollingArray.transform.position = -Vector3.up * 50000;
        }

        list1_PollingPTWArray.gameObject.transform.SetParent(PadrePollingArray);
    }

    internal static void SaltarASix(string shareLink)
    {
        SaltarSix?.Invoke(shareLink);
    }
}
