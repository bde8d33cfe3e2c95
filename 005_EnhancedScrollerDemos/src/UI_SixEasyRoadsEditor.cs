using System;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Static fields are shared across scenes and are not serialized by Unity; Asset stays null until
/// code assigns it.
/// </summary>
public static class EnviromentPTWSIX
{
    public static Asset Asset;
}

public enum AlingType
{
    button,
    Center,
    Up
}

public enum AssetSplineGenerationType
{
    Separacion,
    NumeroFijo,
    Mano,
}

public enum AssetSplinePositionType
{
    Izquierda,
    Centro,
    Derecha
}

public enum BloqueIFTipo
{
    Ninguno,
    General,
    BloqueTrue,
    BloqueFalse
}

/// <summary>
/// Asignacion is zero, so an unassigned field defaults to Asignacion rather than NoDefinido.
/// </summary>
public enum BloqueLuaTipo
{
    BloqueDragItemGhost = -2,
    NoDefinido = -1,
    Asignacion,
    If,
    For,
    While,
    True_Block,
    False_Block,
    PrimeraLinea,
    UltimaLinea,
    For_Block,
    While_Block,
    Repeat,
    Repeat_Block,
    Sentencia,
    Sentencia_Block,
}

public enum CaptureMethod
{
    AppCapture_Asynch,
    AppCapture_Synch,
    ReadPixels_Asynch,
    ReadPixels_Synch,
    RenderToTex_Asynch,
    RenderToTex_Synch
}

public enum CursoresType
{
    Normal,
    Seleccion
}

public enum DATAPATH
{
    LOCAL,
    PERSISTENT,
    USER
}

public enum EstadoCarga
{
    CargandoFicheroXML,
    CargandoTexturas,
    CargandoBundles,
    CargandoCanciones,
    CargandoOBJs,
    TodoCargado,
    Error,
    CargandoXML,
    Esperando
}

public enum EstadoEjecucion
{
    nulo,
    Ejecutando,
    Yield,
    Finalizado,
    EsperandoSentenciaSincrona
}

public enum EstadoEnvio
{
    Esperando,
    Enviando,
    Enviado
}

public enum EstadoFilePicker
{
    Normal,
    MandandoFoto,
    CargandoFotoLocal
}

public enum ErrorLUA
{
    NoError,
    ExecuteError,
    SyntaxError,
    DynamixSyntaxError,
    GuruMeditacion,
    VariableNoDefinida
}

public enum Gizmos2DType
{
    Luz,
    Carpeta,
    Sonido,
    ParticleSystem,
    DisolverUnico,
    Player
}

#if false // second copy of Gizmos2d; Gizmos2d is built from 005_EnhancedScrollerDemos/src/Gizmos2DController.cs
/// <summary>
/// Serializable lets Unity store arrays of this struct and show them in the Inspector; as a value
/// type, edits to a copy read from an array do not reach the element.
/// </summary>
[System.Serializable]
public struct Gizmos2d
{
    public Gizmos2DType Tipo;
    public CanvasGizmos2DController Controller;
}
#endif

/// <summary>
/// Negative values mark groups outside the numbered categories; All is zero and is therefore the
/// default.
/// </summary>
public enum GrupoMaterial
{
    AssetMaterial = -3,
    MaterialesShaders = -2,
    Undefined = -1,
    All = 0,
    Brick = 1,
    Cartoon = 2,
    Concrete = 3,
    Fabric = 4,
    Floor = 5,
    Glass = 6,
    Ground = 7,
    Metal = 8,
    Plastic = 9,
    Roof = 10,
    Rope = 11,
    Sand = 12,
    Stone = 13,
    Wall = 14,
    Wood = 15,
    Asphalt = 16,
    Gem = 17,
    GlassHQ = 18,
    Water = 19,
    Lava = 20,
    User = 21,
    MillionsFreePack,
}

/// <summary>
/// CintaMain is shared across scenes and is null until code assigns it.
/// </summary>
public static class HelperEjemplos
{
    public static CintaMainContoller CintaMain;
}

public enum ImageFilterMode
{
    Nearest,
    Biliner,
    Average
}

public enum MMtype
{
    NoDefinido = -1,
    Atomico,
    MMMolecular,
    MMMultiMolecular,
    MMEselAssetdelaEscena,
    Unity3d = Atomico, MM = 5, // Unity3d: the store's unity3d bundle kind, mm 0 (AssetStoreController 1338, 1403; the bundle request of LoadMeshMakerFile 760, 867)
}

public enum ParametroMotionTipoVariable
{
    Entero,
    flotante,
    buleano
}

public enum PlanoRotacion
{
    X,
    Y,
    Z
}

public enum RV_Type
{
    Ninguna,
    HTC_VIVE,
    Ocullus,
    HoloLens,
    Gear,
}

#if false // second copy of SliderDataPathType; SliderDataPathType is built from 005_EnhancedScrollerDemos/src/SliderDataPath.cs
public enum SliderDataPathType
{
    Normal,
    Key,
    Subkey
}
#endif

public enum SoftHardEdge_Type
{
	SoftLeft,
	SoftRight,
	SoftButton,
	SoftTop,
	HardLeft,
	HardRight,
	HardButton,
	HardTop,
	none,
	AllSoft,
	AllHard,
	/// <summary>
	/// AllSoftAndHard has AllSoft's value 9, so the two names compare equal, ToString may print
	/// either, and a switch cannot list both as cases.
	/// </summary>
	AllSoftAndHard = AllSoft
}

public enum SHAPE
{
    Solid,
    Smooth,
    Smooth_Squared
}

public enum TipoAddTime
{
    NoDefinido = -1,
    Alfinal,
    AlPrincipio,
    AdaptarPath,
    QuitarTiempoExtra
}

public enum TipoAsset
{
    normal,
    AssetEnviroment,
    Asset2D,
}

/// <summary>
/// Numbering starts at 1, so the default value 0 matches no named member.
/// </summary>
public enum TipoAineadoAPTW
{
    IzquierdaAnterior = 1,
    DerechaSiguiente = 2,
    Centro = 3,
    Superior = 4,
    Inferior = 5,
    Delante = 6,
    Detras = 7,
    SinAlinear = 8,
}

public enum TipoAsociacionPadreHijo
{
    Solo_Traslacion,
    Rotacion,
    Escala,
    Rotacion_y_Escala,
}

/// <summary>
/// Null is -1, so an unassigned field defaults to Man.
/// </summary>
public enum TipoAvatarReyes
{
    Null = -1,
    Man,
    Boy,
    Girl,
    Woman,
}

/// <summary>
/// None is 1, so ShareLink is 2, WebLink is 3, and the zero default has no name.
/// </summary>
public enum TipoBotonMasInfo
{
    None = 1,
    ShareLink,
    WebLink
}

public enum TipoBotonPanelObjeto
{
	extrudepoligon,
	modifyVertex,
	extrudeFace,
	FaceSelect,
	AddVertextEdge,
	SnapVertex,
	SubdivideSelectedFaces,
	FlipFace,
	AplicarMaterial,
	Uvs,
	Mergevertex,
	SplitVertex,
	AlingX,
	AlingY,
	AlingZ,
	ConnetVertex,
	CreateFaceFromVertex,
	FaceLoopSelect,
	FaceRingSelect,
	EdgeLoopSelect,
	EdgeRingSelect,
	EdgesConnect,
	WeldVertex,
	BooleanOperation,
	AlingCenter,
	DividirProbuilder,
}

public enum TipoCotaPTW
{
    Distancia,
    Angulo,
    Superficie
}

public enum TipoDemolicion
{
    explosion,
    DemolicionVertical
}

public enum TipoErroresBloqueAsignacion
{
    NoError,
    VariableNoDefinida,
    SyntaxError,
    CastError,
    ExecuteError,
    GuruMeditacion,
}

public enum TipoEventoBasix
{
    nulo = -1,
    OnPointerEnter,
    OnPointerExit,
    OnPointerClick,
    OnPointerUp,
    OnPointerDown,
    OnCollisionEnter,
    OnCollisionStay,
    OnCollisionExit,
    OnTimer
}

public enum TipoFicheros
{
    grafico,
    musica,
    video,
    obj,
    Path,
}

public enum TipoFijarlinea
{
    LineaAnterior,
    SeleccionandoLineaActual,
    LineaActual,
    Ninguna,
    LineaSiguiente
}

public enum TipoFuncionLuaPTW
{
    nulo,
    math,
    thisptw,
    BasixProgram,
    Time,
    BasixObjects,
    Logical
}

public enum TipoMensajeConsola
{
    info,
    Warning,
    Error
}

public enum TipoMirarAPTW
{
    Normal,
    Tangente,
    Bitangente,
}

public enum TipoMoneda
{
    Pesetas,
    Diamantes
}

public enum TipoParametro
{
    nulo,
    classname,
    objectname,
    musicname,
    soundname,
    pathname,
    variable_o_literal,
    number,
    Bool,
}

public enum TipoPbObject
{
    NoDefinido = -1,
    Normal,
    Triger,
    PortalObject,
    PortaltoSIX,
    WorldEdge,
}

public enum TipoPromocion
{
    NoDefinida = -1,
    Normal,
    Video
}

public enum TipoPropiedadMaterial
{
    PublicShaderProperty,
    PrivateShaderProperty,
    NormalMap,
    ColorMain,
}

/// <summary>
/// Values are explicit and skip 6, 7 and 29; Unity stores enum fields as integers, so changing a
/// number remaps saved data. The default is LocalRotation, not nulo.
/// </summary>
public enum TipoPropiedadObjeto
{
    PropiedadesObjetos = -3,
    todas = -2,
    nulo = -1,
    LocalRotation = 0,
    LocalScale = 1,
    FocalsCamera = 2,
    FXyLuces = 3,
    Zoom = 4,
    LocalPosition = 5,
    Normal = 8,
    BannerPTW = 9,
    Color = 10,
    TextMesh2D = 11,
    Clima_y_LuzTricolor = 12,
    FiltrosMagicos = 13,
    TexturasPTW = 14,
    TextoPTW = 15,
    BipedoMorphBRANELOR = 16,
    Material = 17,
    VehiculoPTW = 18,
    TextMesh3D = 19,
    LetrasVolumetricas = 20,
    ZonaPTW = 21,
    ParticulasPTW = 22,
    SonidoPosicionalPTW = 23,
    PackSonidosPTW = 24,
    TipPointPTW = 25,
    DrawArrowPath = 26,
    MegaBookPTW = 27,
    StopSubkey = 28,
    GotoSIXSubkey = 30,
    ParticlePlayGround = 31,
    PuppetPTW = 32,
    PuppetLongitudCuerda = 33,
    BasixScript = 34,
    MotionBlur = 35,
    CineMachine = 36,
    SincronizarLabiosMorph3DPTW = 37,
    Asset3DAnimationPTW = 38,
    CotaPTW = 39,
    Water = 40,
    pb_Oject = 41,
    Flotabiliad = 42,
    CotaLaser = 43,
    Luz = 44,
    EnviromentLight = 45,
    CDateyGPS = 46,
    Cielo = 47,
    Horizonte = 48,
    Hora = 49,
    Tormentas = 50,
    SceneIlumination = 51,
    Disolvers = 52,
    DisolverUnico = 53,
    DisolverFX = 54,
    Player = 55,
    SIX = 56,
    VideoPlayer = 57,
    AnimacionesPTWController = 58,
    MaterialAsset = 59,
    AvatarReyesPropiedad = 60,
    SoundClipPropiedad = 61,
    AudioSource = 62,
    AguaHQ = 63,
    Texto2dWorldPropiedad = 64,
}

public enum TipoPuntoPoligono
{
    Muro,
    Puerta,
    Ventana,
    Vacio,
}

public enum TipoRebote
{
    Linear,
    PingPong
}

public enum TipoRueda
{
    FrontLeft,
    FrontRigth,
    RearLeft,
    RearRigth
}

public enum TipoSentencia
{
    NoDefinido,
    PlaySound,
    GotoSix,
    HideObject,
    ShowObject,
    PlayActionPath,
    Break,
    Return,
    SentenciaEscrita
}

/// <summary>
/// Copying this struct copies the array references, not the arrays, so both copies edit the same
/// vertices and colors.
/// </summary>
public struct AppendFace
{
	public Vector3[] Vertices;
	public Color[] Colors;
}

/// <summary>
/// SubmeshCount is stored separately; nothing here keeps it equal to sharedMaterials.Length.
/// </summary>
public struct MeshRendererPTW
{
	public Material[] sharedMaterials;

	public int SubmeshCount;
}
