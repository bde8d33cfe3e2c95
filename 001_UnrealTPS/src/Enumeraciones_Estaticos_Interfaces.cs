/*
 * Declares the program's shared value types: message codes for the SIXPP, minigame and base
 * channels, data-source kinds and filters, scene-object, controller, text-effect, texture, spline
 * and UI enums, and a few plain data structs. The only shared mutable state is the set of static
 * fields in ClipBoardSpinner. Many enums mix explicit and implicit values. In those, a member's
 * number depends on its position after the last explicit value, so inserting or reordering members
 * renumbers every member that follows.
 */
using System;
using UnityEngine;

/// <summary>
/// NoDefinido is -1, so numbering restarts at 0. CargarPDF is pinned to 3, which leaves 2 without a
/// name, and MostraPagina through MeetingPoint run from 4 to 8.
/// </summary>
public enum TipoMensajesSIXPP
{
    NoDefinido = -1,
    AbrirSIXPPModoAlumno,
    CerrarSIXPP,
    CargarPDF = 3,
    MostraPagina,
    CompartirEscritorioAbrir,
    CompartirEscritorioSalir,
    SIXPPSync,
    MeetingPoint,
}

#region Tipos Minijuegos 
/// <summary>
/// Twenty-two implicit members run from NoDefinido=0 to SinArgumentos_AdiosChicos=21, so adding a
/// member anywhere but the end renumbers those after it.
/// </summary>
public enum TipoMensajeMinijuego
{
    NoDefinido,
    CambiadoFIN,
    CambiadasPropiedades,
    CambiarSolapa,
    Equipo_Add,
    Equipo_Remove,
    Equipo_Seleccionado,
    Equipo_CambiarColor,
    Equipo_CambiarNombre,
    SinArgumentos_CrearClick,
    SinArgumentos_Close,
    SinArgumentos_Startclick,
    SinArgumentos_PartidaIniciada,
    SinArgumentos_PartidaTerminda,
    SinArgumentos_Replay,
    SinArgumentos_ExitMinigame,
    SinArgumentos_CancelCountDown,
    CargadosTodoslosAvatares,
    SinArgumentos_CloseGame,
    SinArgumentos_TienesCargadosTodoslosAvatares,
    MinijuegoTerminado,
    SinArgumentos_AdiosChicos,
}

/// <summary>
/// A zero-initialised instance has IDusuario 0 and CargadosTodoslosAvatares false.
/// </summary>
public struct AvatarEstadoPendiente
{
    public Int64 IDusuario;
    public bool CargadosTodoslosAvatares;
}

/// <summary>
/// Implicit values run from 0 for SeleccionadaArma to 8 for ScreenBytes.
/// </summary>
public enum TipoMensajeSIXBase
{
    SeleccionadaArma,
    Fly,
    DisparoOK,
    DisparoDecal,
    MinijuegoCreando,
    Crawling,
    Muerto,
    MensajeSIXPP,
    ScreenBytes,
}
#endregion

#region Entrada Datasourde


/// <summary>
/// Numbering starts at 1, and the implicit tail continues as MemoryJugador=4, MemoryState=5 and
/// TriggerBuildMAP=6. default(DataSourceType) is 0, which matches no named member.
/// </summary>
public enum DataSourceType
{
    ReadOnly = 1, User = 2, HiScore = 3,
    MemoryJugador, MemoryState, TriggerBuildMAP,
}


/// <summary>
/// Values run from 1 to 7 with no member for 0, so an unset field of this type holds a value
/// outside the named set.
/// </summary>
public enum DataSourceFilter
{
    Contiene = 1,
    Menorque = 2,
    MenoroIgual = 3,
    Igual = 4,
    Mayorque = 5,
    MayoroIgual = 6,
    Distinto = 7
}

#endregion

/// <summary>
/// Every value from 0 to 15 is explicit, so reordering these members does not change their numbers.
/// </summary>
public enum TipoVariableSIX
{
    Nil = 0, Void = 1, Boolean = 2, Number = 3, String = 4, Function = 5, Table = 6, Tuple = 7, UserData = 8, Thread = 9, ClrFunction = 10, TailCallRequest = 11, YieldRequest = 12, BasixObject = 13, List = 14, RecordSet = 15
}

/// <summary>
/// The static fields hold one shared slot per value type for the whole app domain. Writing one slot
/// leaves the other three unchanged, and the class does no locking.
/// </summary>
public static class ClipBoardSpinner
{
    public static float Value;
    public static Vector2 Vector2Value;
    public static Vector3 Vector3Value;
    public static Vector4 Vector4Value;
}


/// <summary>
/// The negative members are explicit, and -6 to -3 and 6 have no name. After City=8 the implicit
/// members continue, so AguaHQ is 9, OlasHQ 10 and Road 11, and inserting a member in that tail
/// shifts every later number.
/// </summary>
public enum TipodeMayaMeshMaker
{
    VideoPlayer360 = -17,
    AudioSource = -16,
    SoundElement = -15,
    VideoPlayer = -14,
    Player = -13,
    nulo = -12,
    DisolverUnico = -11,
    Enviroment = -10,
    Luz = -9,
    CotaLaser = -8,
    PlanodeCorte = -7,
    Camara = -2,
    Carpeta = -1,
    Pb_object = 0,
    MeshPaintUV = 1,
    Asset = 2,
    Rokuro = 3,
    ShapeBoolean = 4,
    Road_SplineArray = 5,
    Water = 7,
    City = 8,
    AguaHQ,
    OlasHQ,
    Road, SingleObject_FromAsset, MeshMakerPTWSinMesh, MeshRenderer, NuevoXML, 
    MeshRendererImportado, MeshBooleana, MayaMesh, GameObjectInstanciado, Terrain,
    WaterHighQualityV2, VideoExtendible, AssetBundle, PBO,
    NurbsCube, NurbsSphere, NurbsPyramid, NurbsCone, NurbsCylinder, TASKBARAGUAS, 
    TASKBAROLAS, Amasadora, Grass, Trees, MeshMakerPropUV, QUADS, MeshCompletas, VW, CreadoEnGame_PTW,
    FX, PostPro, JesusController, AcornController, Sonido, WallSphere, 
    AssetInstanciadoGameObject, CityGenerator, Roads, FromAsset_Objeto, Collider, Pozo, Laser,
    Carretera, Izometrico, Edificio, edificioMesh, MallaDecorativa, Cueva,
    CarreteraG, VigaProcedural, PilaresBridgeFraming, TerrainFractal, EscaneraProcedural, Vegetacion,
    MeshDeformer, MeshCombiner, PersonalizadoFencePieceSystem, Character, moduleWall, tower, moduleTower, 
    GameObjectFolder, Poligono, VideoPlayerYoutube, WATER_URP, WATER_URP2, Water_Lux,
    GameobjectLibre, Boolean, BooleanRokuro, Material, MeshMakerHabitacion, MeshMakerProp, MeshMakerMesh,
    MeshMakerMesh2, SIMPLEMESH, mayamalla, Configuradory3kt, Ned, MallaCuerpo, MallaAnidada,
    CuerpoEnemigosConcreto, markPos, posFinal, WPP, WPP_Controller, PuntosFinReset, PuntosViaje, MallaGratis,
    Objetos, BolasK3MU, PanelDiabule, nextSceneCollider,

}

/// <summary>
/// After Helicoptero=3, the implicit members take Aire=4, Firstperson=5, Vr=6, Ajedrez=7 and
/// Dron=8.
/// </summary>
public enum TipoControllerPlayer
{
    Nulo = -2,
    CamaraEdicion = -1,
    TerceraPersona = 0,
    Coche = 1,
    Avion = 2,
    Helicoptero = 3,
    Aire,
    Firstperson,
    Vr,
    Ajedrez, Dron,
}

public enum Aura_Quality { Low, Medium, Higth }

/// <summary>
/// Several names also appear in TipodeMayaMeshMaker with other numbers: Camara is -6 here and -2
/// there, and Water is 28 here and 7 there. Converting between the two enums by integer cast
/// therefore does not keep the name. Values -2, 13 and 29 are unused, and after VideoPlayer360=39
/// the implicit tail starts with Prefab=40 and Road=41.
/// </summary>
public enum TipoGameObject
{
    AudioSource=-16,
    Six=-14,
    Player = -13,
    NoDefinido = -12,
    DisolverUnico= -11,
    Enviroment = -10,
    Luz = -9,
    CotaLaser = -8,
    PlanoDeCorte = -7,
    Camara = -6,
    pb_Object = -5,
    Nulo=-4,
    Cota = -3,
    NuloTienda = -1,
    FotoFrame = 0,
    TextoTextMesh = 1,
    TextoTextFX = 2,
    Asset3D = 3,
    Asset3DAnimBipedo = 4,
    Asset3DAnimBipedoMorph = 5,
    VehiculoPTW = 6,
    TextoTextMesh3d = 7,
    LetrasVolumetricas = 8,
    SinUsar=9,
    ZonaPTW = 10,
    BannerPTW = 11,
    ParticulasPTW = 12,
    SoundBank = 14,
    TipPointPTW = 15,
    MegaBookPTW = 16,
    Asset3DAnim = 17,
    ParticlePlayGround = 18,
    AnimationBundle = 19,
    ContentPack= 20,
    SkinPack =21,
    Asset3DAnimationPTW=22,
    Avion=23,
    Helicoptero=24,
    Tanque=25,
    Road_SplineArray=26,
    CotaPTW=27,
    Water=28,
    MeshPaintUV=30,
    Rokuro=31,
    ShapeBoolean=32,
    City=33,
    VideoPlayer =34,
    AvatarReyes=35,
    SoundClipElement=36,
    AguaHQ=37,
    OlasHQ=38,
    VideoPlayer360=39,
    Prefab, Road, MeshRenderer, Malla, Contenedor, Terrain, MeshPTW,
    Mapa, Carpeta, 
    RuntimeTimelineSequencePlayer, GameObjectAnimation, VideoPlayer3D, AssetsSpline, Textura2D, 
    Directorio, Fbx, SistemaParticulas, TriggerTerrain, MeshRendererImportado, MeshBooleana, AguaHQV2,
    VideoPlayerExtendible, WaveEditor, WaterEstanqueHQEditor, WaterEditor, PrivimitaBox, 
    PolybrushPTW, SoundElement, AuxCargarAssets, PuntaLaser,
    PoligonoTriggerFinalDeJuego, TaskBarAgua, TaskBarOlas, GOModelMM, GOModel, MM_Gamefolder,
    Arbol_propiedadesstaticas, Base, Bsh_AguaLux, NavMeshLocationGrupo_GameObject,
    NavMeshLocationParamDinamicoGrupo_GameObject, SonidoLoopWWW_AudioMC, 
    AnimacionExportadaHasObject, RoadObject, contornoHasObject, CityObject, Youtube, AvatarR15, Youtube360,
    Model3dZbrush, Obstaculo, RoadGuia, City2D, Building2D, Material,
    TerrainGrassProcedural, Mar,

}

/// <summary>
/// Eight implicit members take the values 0 to 7 in declaration order.
/// </summary>
public enum PressedKeyCode
{
    SpeedUpPressed,
    SpeedDownPressed,
    ForwardPressed,
    BackPressed,
    LeftPressed,
    RightPressed,
    TurnLeftPressed,
    TurnRightPressed,

}

public delegate void SelectedChangedDelegate(bool val);

public enum TipoKeyAnimationClipPTW
{
    Enabled,
    PropiedadAudio,
    HumoLibre,
}

/// <summary>
/// Every value is explicit, with Nulo=-1 and the effects running from 0 to 6.
/// </summary>
public enum EffectTextAppearanceTypePTW
{
    Nulo = -1,   
    RotatingExpand = 0,
    DiagonalExpand = 1,
    HorizontalExpand=2,
    VerticalExpand=3,
    Offset=4,
    Fading=5,
    Size=6
}


/// <summary>
/// Negrita to Align_Text take 0 to 4 implicitly, then SuperIndice jumps to 8, leaving 5 to 7
/// without a name.
/// </summary>
public enum EffectTextRTF_TypePTW
{
    Nulo = -1,
    Negrita,
    Cursiva,
    Underline,
    Color,
    Align_Text,
    SuperIndice = 8,
    SubInidice = 9,
    FontSize = 10
}

/// <summary>
/// Nulo=-1 makes Pendulum 0, and the implicit count ends at Wiggle=11.
/// </summary>
public enum EffectTexteBehaviorTypePTW
{
    Nulo = -1,
    Pendulum,
    Dangle,
    Fade,
    Rainbow,
    Rotate,
    Bounce,
    Slide,
    Swing,
    Wave,
    IncreaseSize,
    Shake,
    Wiggle
}

/// <summary>
/// nulo=-1 gives TipoBehavior 0, TipoTypeWritter 1 and TipoRTF 2.
/// </summary>
public enum TipoEffectTextPTW
{
    nulo= -1,
    TipoBehavior,
    TipoTypeWritter,
    TipoRTF
}

public enum TiposDeAvatares
{
    NoDefinido = -1,
    ReadyPlayerMe = 0,
    Reyes = 1,
}

public enum ContentPackSex
{
    Male,
    female,
}

public enum AlphaMaskPTW { Static, Dinamic }


/// <summary>
/// nulo=-2 and All=-1 sit below Sphere=0. The explicit values stop at Mask_XYZ=5, so Multi
/// continues at 6 and Mask_Plane_Edge_Cutout ends at 13.
/// </summary>
public enum DisolveShaderType
{ nulo=-2,All=-1, Sphere = 0, Plane = 1, Box = 2, Cilinder = 3, Cone = 4, Mask_XYZ = 5, 
 Multi, Mask_Box_Edge_Cutout, Mask_Cylinder_Edge_Cutout, Mask_Cone_Edge_Cutout,
 Mask_XYZ_Axis_Edge_Cutout, No_Mask_Edge_Cutout, Mask_Sphere_Edge_Cutout, Mask_Plane_Edge_Cutout, };


/// <summary>
/// The member named Default has value 5. It is not default(TipodeLog), which is info with value 0.
/// </summary>
public enum TipodeLog
{
    info,
    Error,
    Help,
    Warning,
    Normal, Default, print, Realizacion, Pantalla, Log, Question, SinEspecificar,
}




/// <summary>
/// NADA continues at 3 after VideoTextura=2, so SIX is 4 and ScreenShot is 10.
/// </summary>
public enum TipodeTextura
{
    nulo = -1,
    Textura = 0,
    RenderTextura = 1,
    VideoTextura = 2,
    NADA, SIX, NORMAL, VIDEO, None, JPG, PNG, ScreenShot,
}



public enum HandleType
{
    Mover, Rotar, Pivot
}

public enum RayDirectionPTW
{
    Foward,
    Back,
    Up,
    Down,
    Left,
    Right
}

[System.Serializable]
public enum TipoObjetoVoxel
{
    hierva,
    Objeto
}

public enum BotonesMandoXBox
{
    Null, Y, B, A, X
}


public enum TipoVelocidad
{
    UnidadesPorSegundo,
    Kmh,
    Mph
}

public enum TipoTreeView_INKPainter
{
    Material,
    Renderer,
    root,

}



public enum TipoColliderPTW
{
    Box, Sphere, CapsuleCollider, Mesh
}



/// <summary>
/// Numbering starts at 1, so an unset field holds 0, which has no name.
/// </summary>
public enum OpcionSeleccionadaAcordeon
{
    Tierra = 1,
    Grass = 2,
    Prefabs = 3,
    Clima = 4,
}

public enum OpcionActivaRakuro
{
    Rakuro,
    ExtrudePath,

}
public enum QueHermanosType
{
    Todos = 0,
    DebajoJerarquia = 1,
    ArribaJerarquia = 2,
    TodosMenosYo, DescendenciaSiguientedeYo, DescendenciaAnteriordeYo,
}


/// <summary>
/// Values rise from UULow=0 to UHD=5, with Null=-1 below them, so a numeric comparison such as r
/// &gt;= TipoResolucion.HD follows this order.
/// </summary>
public enum TipoResolucion
{
    Null = -1,
    UULow = 0,
    ULow = 1,
    Low = 2,
    Med = 3,
    HD = 4,
    UHD = 5,
}

/// <summary>
/// Esquina_Superior_Izquierda gets 2 implicitly.
/// </summary>
public enum TipoPosicionenPantalla
{
    

    Arriba = 0,
    Abajo = 1,
    Esquina_Superior_Izquierda,



}




/// <summary>
/// Ortografico follows Cubo=6 and is 7.
/// </summary>
public enum GizmoRotacionTipo
{
    Null = -1,
    Up = 0,
    Down = 1,
    Front = 2,
    Back = 3,
    Left = 4,
    Rigth = 5,
    Cubo = 6,
    Ortografico,

}

public enum BoundHandleType
{
    TopLeft,
    TopRigth,
    ButtonRigth,
    ButtonLeft,
}

public enum BoundHandleDesplazamiento
{
    Free,
    X,
    Y,
    
}
/// <summary>
/// Because none=-1 comes before Anchor_0, each Anchor_n has the value n, and casting to int gives
/// the index from 0 to 15.
/// </summary>
public enum AnchorType
{
    none=-1,
    Anchor_0,
    Anchor_1,
    Anchor_2,
    Anchor_3,
    Anchor_4,
    Anchor_5,
    Anchor_6,
    Anchor_7,
    Anchor_8,
    Anchor_9,
    Anchor_10,
    Anchor_11,
    Anchor_12,
    Anchor_13,
    Anchor_14,
    Anchor_15,

}


/// <summary>
/// NOdefinido=-1 makes DiaNormal 0 and GranTormenta 4.
/// </summary>
public enum TipoEventoAtmosferico
{
    NOdefinido=-1,
    DiaNormal,
    lluviaSuave,
    LluviaIntensa,
    Tormenta,
    GranTormenta,
}




public enum TipodePortal
{
    Normal,SIX,
    Simple,
}

/// <summary>
/// Each normal layout has an even value and its reversed form the next odd value, for example
/// SideBySide=2 and ReversedSideBySide=3. Anaglyph=6 has no reversed partner.
/// </summary>
public enum StereoState
{
    // Interlace
    Interlace = 0,
    ReversedInterlace = 1,

    // Side By Side
    SideBySide = 2,
    ReversedSideBySide = 3,

    // Top/Bottom
    TopBottom = 4,
    ReversedTopBottom = 5,

    // Anaglyph
    Anaglyph = 6,
}

public enum TipoRakuro {
    NoDefinido, Rakuro, RakuroPathExtrude, Path
}


/// <summary>
/// Values are explicit up to ValorMasBajo=13. The implicit tail then runs from SpinnerValue=14 to
/// RangeSlider_true=25.
/// </summary>
public enum SpinnerModificadoType
{
    usuario=0,
    script=1,
    paste=2,
    PlusClick=3,
    PlusUp=4,
    PlusHold=5,
    PlusDown =6,
    Reset = 7,
    MinusClick=8,
    MinusUp=9,
    MinusHold = 10,
    MinusDown=11,
    ValorMasAlto=12,
    ValorMasBajo=13,
    SpinnerValue, SpinnerArrows, SingleUI, DragUI, Incremento, 
    ReleasedSpinnerPlus, PressedSpinnerPlus, PressedSpinnerMinus, IteratorSpinnerPlus, IteratorSpinnerMinus,
    InputFieldEditValue, RangeSlider_true, 
}


public enum TipoMeshKriptoFX
{
    Box=0, InfiniteBox=1,Cilindro=2,Pb_Object=3
}

public enum TipoObjectType
{
    NoDefinido = -1,
    Arbol=0,
    Hojas,
}
/// <summary>
/// Value 1 has no name. After Road=5, the implicit tail gives Circular=6, Rokuro=7 and Curve_4=8.
/// </summary>
public enum TipoCurvaBezier
{
    CerradayRedonda=0,
    CerradayRectangular=2,
    AbiertayRedonda=3,
    AbiertayRectangular=4,
    Road=5,
    Circular, Rokuro, Curve_4,
}

/// <summary>
/// Video is pinned to 100, apart from the 0 to 3 block used by the other members.
/// </summary>
public enum TipoRect2DAsset
{
    Image = 0, Text = 1,boton = 2,DropDown=3, Video = 100
}
/// <summary>
/// The implicit members continue as Carril=2 and CatmullRom=3.
/// </summary>
public enum TipoSpline
{
    Spline = 0, Path = 1,
    Carril, CatmullRom,
}
/// <summary>
/// Ejerotacion takes 2 implicitly.
/// </summary>
public enum TipoSplinePoint
{

    Bezier=0,
    Recto=1,
    Ejerotacion, 
}

public enum TipoRoad
{
    Carretera,Rio,Lava,
    Terrain,
}


/// <summary>
/// All 57 values are explicit and consecutive, from NO_DEFINIDO=0 to Landing_Gear_off=56.
/// </summary>
public enum TipoAnimacionAnim3D
{
    NO_DEFINIDO = 0,
    Gun_on = 1,
    Gun_off = 2,
    Rockets_on = 3,
    LASER_ON = 4,
    LASER_OFF = 5,
    SHIELD_ON = 6,
    SHIELD_OFF = 7,
    GIRO_HORIZONTAL = 8,
    GIRO_VERTICAL = 9,
    Motor_fire_on = 10,
    Motor_fire_off = 11,
    Motor_damage_on = 12,
    Motor_damage_off = 13,
    Luz_on = 14,
    Luz_Off = 15,
    Luz_ping_pong_on = 16,
    Luz_ping_pong_off = 17,
    Light_principal_on = 18,
    Light_principal_off = 19,
    Light_navigation_on = 20,
    Light_navigation_off = 21,
    Motor_On = 22,
    Motor_Off = 23,
    PRE_AFTERBURNER_ON = 24,
    PRE_AFTERBURNER_OFF = 25,
    AFTERBURNER_ON = 26,
    AFTERBURNER_OFF = 27,
    Motor_On_fast = 28,
    MOTOR1_ON = 29,
    MOTOR1_OFF = 30,
    MOTOR1_Damage_ON = 31,
    MOTOR1_Damage_OFF = 32,
    MOTOR1_FIRE_ON = 33,
    MOTOR1_FIRE_OFF = 34,
    MOTOR2_ON = 35,
    MOTOR2_OFF = 36,
    MOTOR2_Damage_ON = 37,
    MOTOR2_Damage_OFF = 38,
    MOTOR2_FIRE_ON = 39,
    MOTOR2_FIRE_OFF = 40,
    MOTOR3_ON = 41,
    MOTOR3_OFF = 42,
    MOTOR3_Damage_ON = 43,
    MOTOR3_Damage_OFF = 44,
    MOTOR3_FIRE_ON = 45,
    MOTOR3_FIRE_OFF = 46,
    MOTOR4_ON = 47,
    MOTOR4_OFF = 48,
    MOTOR4_Damage_ON = 49,
    MOTOR4_Damage_OFF = 50,
    MOTOR4_FIRE_ON = 51,
    MOTOR4_FIRE_OFF = 52,
    SPEED_RING_ON = 53,
    SPEED_RING_OFF = 54,
    Landing_Gear_on = 55,
    Landing_Gear_off = 56,
}

/// <summary>
/// Every value is explicit, from Null=-1 to PaintUV=11, so reordering does not renumber them.
/// </summary>
public enum TipoMaterial
{

    Null=-1,
    Rubber = 0,
    Dirt = 1,
    RoughPlastic = 2,
    Mud = 3,
    Metal = 4,
    BrushedMetal = 5,
    RubberTransparent = 6,
    RoughPlasticTransparent = 7,
    MudTransparent = 8,
    MetalTransparent = 9,
    Cristal = 10,
    PaintUV=11,

}
/// <summary>
/// Discreta continues at 3 after megas=2, and the count ends at Ocultar=10.
/// </summary>
public enum TipoBarraProgreso
{
    porcentaje,
    division,
    megas,
    Discreta, Mostrar, Normal, Continua, Instant, numero, Contador, Ocultar,
}

/// <summary>
/// Copying the struct copies the vectors, but Transformada is a reference, so every copy points at
/// the same Transform. Old and new positions are kept for both local and world space.
/// </summary>
public struct TraslacionmodificadaArgumentos
{

    public Transform Transformada;
    public Vector3 moveVector;
    public Vector3 LocalPosition_Old;
    public Vector3 LocalPosition_new;
    public Vector3 PositionOLD;
    public Vector3 Position;
}

public enum TipoTextAling
{
    Izquierda = 0,
    Centro= 1,
    Derecha = 2,
    Justificado =3,
}


public enum TipoFileHistory
{
    FileHistory,
    AutoSave
}


public enum TipoFileItemHistory
{
    XML, Land, Foto
}


/// <summary>
/// A zero-initialised instance has value 0 and all four flags false.
/// </summary>
public struct EditorMorphState
{
    public float value;
    public bool attached;
    public bool dirty;
    public bool dirtyValue;
    public bool dirtyAttached;
}
#region BlendShapes



public enum LoopType { loop, pingPong }


#endregion


/// <summary>
/// Generar continues at 3 after TipoArray=2, so Enviroment is 6.
/// </summary>
public enum TipoEdicionSpline
{
    EdicionNormal=0,
    TipoRoad=1,
    TipoArray=2,
    Generar, AñadirNodo, MovePoint, Enviroment,

}
