/*
 * Drives one enemy created by a Spawn. It keeps health and a countdown lifetime, and it moves in
 * one of two ways: along the spawner's list of patrol points, or, when the spawner follows a
 * transform, through a NavMeshAgent toward that transform. Meanwhile it switches its
 * AnimacionesPTWController between idle, walk, run, attack, hit and dead clips. Init binds it to
 * its Spawn, resets its stats and picks a first destination; after that UpdatePTW, which subtracts
 * Time.deltaTime, is meant to be called once per frame. Animation events come back through
 * Animator_EventoAnimacionDisparado, which raises the attack and death callbacks and ends hit
 * reactions. Bars and floating labels are borrowed from CanvasSpacePTW and handed back through
 * ReleaseWorldUIElement, Dispose or Finish.
 */
using FIMSpace.Basics;
using PorralCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.AI;

public class Ground_PatrollingBase : MonoBehaviour
{
    /// <summary>
    /// Holds the PTWZoomSync tween most recently created for a floating label by MostarLabelAtttack
    /// or Hit. Each new label replaces this reference.
    /// </summary>
    public PTWZoomSync LabelAnimacion = null;
    /// <summary>
    /// Raised for a death started by MandarMorir(true). It fires from the Dead animation event, or
    /// at once when the Dead clip cannot be cross-faded.
    /// </summary>
    public System.Action Asesinado;
    public Collider Collider;
    /// <summary>
    /// Counterpart of Asesinado for deaths started by MandarMorir(false).
    /// </summary>
    public System.Action MuerteNatural;

    /// <summary>
    /// Random offset ranges for the target point: x..y on the world X axis and z..w on Z. Init
    /// overwrites them from Spawn.OffsetCheckPoint with the second value negated. For example, (5,
    /// 3) becomes (5, -3, 5, -3), so each axis draws between -3 and 5.
    /// </summary>
    public Vector4 offsetCheckPoint = new Vector4(25f, -25f, 25f, -25f);
    [PTWXML_HideField]
    public Vector2 _Speed = Vector2.one;
    /// <summary>
    /// Drawn animation speed. It is applied to the animator and is one factor of
    /// MultiplicadorAvance.
    /// </summary>
    float SpeedAnimationRandom = 1f;
    public Vector2 _SpeedGeneral = Vector2.one;
    /// <summary>
    /// Drawn general speed factor, redrawn from _SpeedGeneral whenever SpeedGeneralRange is
    /// assigned.
    /// </summary>
    float SpeedGeneral = 1f;
    /// <summary>
    /// Raw PointTarget last used by targetPoint. A new random offset is drawn only when PointTarget
    /// differs from this value.
    /// </summary>
    Vector3 _targetPoint0 = Vector3.zero;
    Vector3 _targetPoint = Vector3.zero;
    /// <summary>
    /// Ground-projected target that targetPoint returns and SetDestinationAgent receives. It holds
    /// positive infinity until targetPoint computes one.
    /// </summary>
    Vector3 _targetPointPegadoAlsuelo = Vector3.positiveInfinity;
    [PTWXML_HideField]
    public Vector2 _speedTranslation = new Vector2(2f, 2f);
    /// <summary>
    /// When true, ChooseNewDestination steps the index with IndexClampNext. When false, the index
    /// stops at the last point, and every later choice finds no new index and goes idle.
    /// </summary>
    public bool PathPatrol_Continous = true;
    /// <summary>
    /// Index last acted on by ChooseNewDestination. Reset sets it to -1 so the next choice always
    /// counts as a new destination.
    /// </summary>
    private int PathIndex0 = -1;
    public int Puntos = 10;
    public Color ColorTiempo = Color.yellow;
    public Color ColorVida = Color.green;
    /// <summary>
    /// Attack reach, taken from the Distancia variable of the active Attack clip in Init, with 0
    /// replaced by 0.5. It serves as the tolerance for every axis in SuficientementeCercaparaAtacar
    /// and for Y in HeLleadoADestino.
    /// </summary>
    private float DistanciaMaxima;
    private NavMeshAgent _agenteNavMesh = null;
    /// <summary>
    /// Fetches or adds the agent through AddComponentSiNoExiste on first access and enables it
    /// then. HeLleadoADestino reads _agenteNavMesh directly, so this property must have been read
    /// before that method runs.
    /// </summary>
    public NavMeshAgent AgenteNavMesh
    {
        get
        {
            if (_agenteNavMesh == null)
            {
                _agenteNavMesh = gameObject.AddComponentSiNoExiste<NavMeshAgent>();
                _agenteNavMesh.enabled = true;
            }
            return _agenteNavMesh;
        }
    }
    /// <summary>
    /// Refreshed from FueraDeScope at the start of each UpdateComportamiento. SetDestinationAgent,
    /// SetAgentEnabled, SetIdle and UpdateWalkAnim read it within the same tick.
    /// </summary>
    bool EstoyFureadeScope = false;
    private Ground_PatrollingBaseData _MonoData;
    /// <summary>
    /// Seconds of life left, decreased in UpdatePTW. Reset sets it to float.MaxValue when both
    /// PorcentajeSegundosLive bounds are 0. It is also the maximum of the lifetime bar.
    /// </summary>
    public float TiempoVida;
    public float _VidaActual;
    public bool Muriendo = false;
    /// <summary>
    /// Set by MandarMorir. It selects Asesinado over MuerteNatural and blocks behaviour updates,
    /// hits and idling.
    /// </summary>
    bool Asesinandome = false;
    public LayerMask LayerSuelo;
    public EaseType EaseTypeLabelHIT = EaseType.InBack;

    /// <summary>
    /// Creates a Ground_PatrollingBaseData bound to this instance on first read. The setter rebinds
    /// assigned data to this instance through SetMono.
    /// </summary>
    public Ground_PatrollingBaseData MonoData
    {
        get
        {
            if (_MonoData == null)
            {
                _MonoData = new Ground_PatrollingBaseData(this);
            }
            return _MonoData;
        }
        set
        {
            _MonoData = value;
            _MonoData.SetMono(this);
        }
    }
    private int _indexToDuplicate = 0;
    /// <summary>
    /// Stays -1 until Init receives an ID other than -1. Reinit passes the stored value back in.
    /// </summary>
    private int ID = -1;

    /// <summary>
    /// Looked up in the spawner's array by IndexToDuplicate on every access, so SpawnPadre must be
    /// assigned (Init does this) before any member that reads it runs. Every enemy that reads the
    /// same index from the same spawner reads the same object.
    /// </summary>
    public ComportamientoEnemyData ComportamientoEnemyData
    {
        get
        {
            return SpawnPadre.ComportamientoEnemyData[IndexToDuplicate];
        }
    }

    /// <summary>
    /// A stored value of -1 means unlimited and reads as float.MaxValue. The setter writes into the
    /// spawner's shared entry, so it changes the value for every enemy using that index.
    /// </summary>
    public float PuntosdeVidaTotales
    {
        get
        {
            if (ComportamientoEnemyData.PuntosdeVida != -1)
                return ComportamientoEnemyData.PuntosdeVida;
            else
                return float.MaxValue;
        }
        set
        {
            ComportamientoEnemyData.PuntosdeVida = value;
        }
    }

    public float PuntosdeVidaActual
    {
        get
        {
            return _VidaActual;
        }
        set
        {
            _VidaActual = value;
        }
    }
    /// <summary>
    /// Reads and writes the shared spawner entry in the same way as PuntosdeVidaTotales.
    /// </summary>
    public bool AtacarAlObjetivo
    {
        get
        {
            return ComportamientoEnemyData.AtacaralObjetivo;
        }
        set
        {
            ComportamientoEnemyData.AtacaralObjetivo = value;
        }
    }
    public int IndexToDuplicate { get => _indexToDuplicate; set => _indexToDuplicate = value; }

    /// <summary>
    /// The setter draws a new random speed inside the range and applies it only when _animator has
    /// already been resolved, so it never triggers the lazy lookup in animator.
    /// </summary>
    public Vector2 SpeedAnimation
    {
        get
        {
            return _Speed;
        }
        set
        {
            _Speed = value;
            // For example, a range of (0.8, 1.2) gives a speed such as 1.05 for this instance.
            SpeedAnimationRandom = UnityEngine.Random.Range(_Speed.x, _Speed.y);
            if (_animator)
            {
                animator.speed = SpeedAnimationRandom;
            }
        }
    }
    public Vector2 SpeedGeneralRange
    {
        get
        {
            return _SpeedGeneral;
        }
        set
        {
            _SpeedGeneral = value;
            SpeedGeneral = UnityEngine.Random.Range(_SpeedGeneral.x, _SpeedGeneral.y);
        }
    }
    /// <summary>
    /// Creates or releases both bars according to the current flags, then refreshes the
    /// controller's clip variables. It uses _animator directly, so the animator must already be
    /// resolved.
    /// </summary>
    internal void UpdateVariablesClips()
    {
        if (ComportamientoEnemyData.CanShowTimeLiveBar)
        {
            InitWorldUIElement(TipoWorldUIElement.TiempoVida);
        }
        else
        {
            ReleaseWorldUIElement(TipoWorldUIElement.TiempoVida);
        }
        if (ComportamientoEnemyData.ShowLiveBarsAlways)
        {
            InitWorldUIElement(TipoWorldUIElement.Vida);
        }
        else
        {
            ReleaseWorldUIElement(TipoWorldUIElement.Vida);
        }

        _animator.UpdateVariablesClips();
    }
    /// <summary>
    /// Reading this property has side effects. When PointTarget changes, it stores the raw point,
    /// draws an X/Z offset from offsetCheckPoint and projects the result with PegadoAlSuelo(200,
    /// LayerSuelo). For example, point (10, 0, 10) with draws x = 2 and z = -1 gives (12, 0, 9)
    /// before projection. Both modes run the same steps.
    /// </summary>
    public Vector3 targetPoint
    {

        get
        {
            if (_targetPoint0 != PointTarget)
            {
                if (!SpawnPadre.SiguiendoTransform)
                {
                    _targetPoint = PointTarget;
                    _targetPoint0 = _targetPoint;
                    // Reseeding Unity's global Random with the shared static seed makes each
                    // recomputation, on any instance, use the next seed in sequence. It also
                    // changes the random sequence for any later Random call.
                    UnityEngine.Random.InitState(seed++);
                    float x = UnityEngine.Random.Range(offsetCheckPoint.x, offsetCheckPoint.y);
                    float z = UnityEngine.Random.Range(offsetCheckPoint.z, offsetCheckPoint.w);
                    _targetPoint += new Vector3(x, 0, z);
                    _targetPointPegadoAlsuelo = _targetPoint.PegadoAlSuelo(200, LayerSuelo);
                }
                else
                {
                    _targetPoint = PointTarget;
                    _targetPoint0 = _targetPoint;
                    UnityEngine.Random.InitState(seed++);
                    float x = UnityEngine.Random.Range(offsetCheckPoint.x, offsetCheckPoint.y);
                    float z = UnityEngine.Random.Range(offsetCheckPoint.z, offsetCheckPoint.w);
                    _targetPoint += new Vector3(x, 0, z);
                    _targetPointPegadoAlsuelo = _targetPoint.PegadoAlSuelo(200, LayerSuelo);
                }

            }
            // Returns the projected point, not the raw offset point.
            return _targetPointPegadoAlsuelo;
        }
    }
    public Vector2 speedTranslation
    {
        get
        {
            return _speedTranslation;
        }
        set
        {
            _speedTranslation = value;
            SpeedTranslation = UnityEngine.Random.Range(_speedTranslation.x, _speedTranslation.y);
        }
    }
    /// <summary>
    /// Shared by all instances and advanced on every target recomputation.
    /// </summary>
    static int seed;
    /// <summary>
    /// When set, ChooseNewDestination only puts the enemy into idle.
    /// </summary>
    public bool ObjetoStatico;
    [PTWXML_HideField]
    float SpeedTranslation;
    [PTWXML_HideField]
    public Vector3 Avance;
    [PTWXML_HideField]
    public float MultiplicadorAvance;
    /// <summary>
    /// Resolves the controller in children on first read and subscribes to its animation event.
    /// Because this happens only while _animator is null, the handler is attached once.
    /// </summary>
    public AnimacionesPTWController animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponentInChildren<AnimacionesPTWController>();
                _animator.EventoAnimacionDisparado += Animator_EventoAnimacionDisparado;
            }
            return _animator;
        }
    }
    /// <summary>
    /// Hides Component.transform and stays null until Start assigns it, which is why Init runs
    /// Start before anything moves or rotates the enemy.
    /// </summary>
    Transform transform;
    /// <summary>
    /// Child anchor for the health bar. TransformadaTiempoVida, the lifetime bar anchor, is
    /// parented under it.
    /// </summary>
    Transform TransformadaVida;
    Transform TransformadaTiempoVida;
    AnimacionesPTWController _animator;

    /// <summary>
    /// Returns the current patrol point at PathIndex in patrol mode, or the followed transform's
    /// live position in follow mode.
    /// </summary>
    public Vector3 PointTarget
    {
        get
        {
            if (!SpawnPadre.SiguiendoTransform)
            {
                if (PathPatrol != null && PathPatrol.Count > 0)
                {
                    return PathPatrol[PathIndex];
                }
                else
                    return offsetCheckPoint;
            }
            else
            {
                return SpawnPadre.FollowTransform.position;
            }
        }
    }

    /// <summary>
    /// Bounds set the anchor heights in Start and the agent speed in UpdateWalkAnim.
    /// </summary>
    public void UpdateBound()
    {
        Bounds = gameObject.Bounds();
    }

    float timer;
    [SerializeField]
    bool onDestination;
    /// <summary>
    /// Each read draws a new wait time in seconds from tiempoEspera.
    /// </summary>
    float TiempoEspera
    {
        get
        {
            return UnityEngine.Random.Range(tiempoEspera.x, tiempoEspera.y);
        }
    }

    /// <summary>
    /// Same list instance as Spawn.PathPatrol, assigned in Init.
    /// </summary>
    internal List<Vector3> PathPatrol = null;
    public int PathIndex = 0;
    /// <summary>
    /// Init sets this to true, but Reset, which Init calls afterwards when reset is true, clears
    /// it. SetIdle needs this flag, being out of scope, or LlegadoalDestino.
    /// </summary>
    bool Activo = false;
    public Spawn SpawnPadre;
    public Vector2 tiempoEspera = new Vector2(1, 1);


    bool Started = false;
    /// <summary>
    /// The Started guard lets Init call this method directly, so setup runs once whichever comes
    /// first. It creates two child anchors from the bounds. For example, with center.y 1 and
    /// extents.y 1, the health anchor sits at local Y 2 and the lifetime anchor at 2.2.
    /// </summary>
    public virtual void Start()
    {

        if (Started)
            return;
        Started = true;

        transform = base.transform;
        timer = TiempoEspera;
        onDestination = false;

        TransformadaVida = new GameObject("TranformadaVida").transform;
        TransformadaVida.SetParent(gameObject.transform);
        UpdateBound();
        TransformadaVida.localPosition = (Vector3.up * (Bounds.center.y + Bounds.extents.y));
        TransformadaTiempoVida = new GameObject("TransformadaTiempoVida").transform;
        TransformadaTiempoVida.SetParent(gameObject.transform);
        TransformadaTiempoVida.localPosition = (Vector3.up * ((Bounds.center.y + Bounds.extents.y) + 0.2f));
        // SetParent keeps the world position by default, so the lifetime anchor stays 0.2 above
        // the health anchor and follows it afterwards.
        TransformadaTiempoVida.SetParent(TransformadaVida);
    }
    bool SeguirAvanzando = false;

    public float PuntosAtaque = 0;

    public delegate void PatrollingBase(Ground_PatrollingBase Patrolling);

    /// <summary>
    /// Raised by the Attack animation event after PuntosAtaque holds the clip's points.
    /// </summary>
    public event PatrollingBase Ataque;
    /// <summary>
    /// Raised at the start of Hit with the damage value, before health changes.
    /// </summary>
    public event Action<int> Golpeado;

    public Bounds Bounds;

    [PTWXML_HideField]
    public bool Editando;
    [PTWXML_HideField]
    public bool RecibiendoGolpe = false;
    internal FilledHealthBarPTWController FilledHealthBar;
    internal FilledHealthBarPTWController TiempodeVidaBar;
    internal WorldSpaceLabelPTWController LabelHit;

    /// <summary>
    /// Any exception thrown while handling an animation event is caught here and dropped.
    /// </summary>
    void Animator_EventoAnimacionDisparado(AnimationClassPTW AnimationClass, AnimacionesPTWController Animacionescontroller, AnimationEvent evento)
    {
        try
        {
            // The spawner is notified first, even while editing.
            SpawnPadre.EventoAnimacionDisparado(AnimationClass, Animacionescontroller, evento, IndexToDuplicate);
            if (Editando)
                return;
            switch (AnimationClass.Tipo)
            {
                case TipoAnimacion.Idle:
                    break;
                case TipoAnimacion.Idle2:
                    break;
                case TipoAnimacion.comer:
                    break;
                case TipoAnimacion.Walk:
                    break;
                case TipoAnimacion.Run:
                    break;
                case TipoAnimacion.Attack:
                    // Set before raising Ataque so listeners can read the attack's points.
                    PuntosAtaque = AnimationClass.ClipActivo.Puntos;
                    Ataque?.Invoke(this);
                    MostarLabelAtttack( AnimationClass.ClipActivo);

                    break;
                case TipoAnimacion.Hit:
                    // When bars are shown only on hits, the health bar is returned once the hit
                    // animation reports its event. The previous animation then resumes and the hit
                    // state clears.
                    if (ComportamientoEnemyData.ShowLiveBarsWhenHit)
                    {
                        ReleaseWorldUIElement(TipoWorldUIElement.Vida);
                    }
                    _animator.EjecutarAnimacionAnterior();
                    RecibiendoGolpe = false;
                    break;
                case TipoAnimacion.Dead:
                    // Chooses the callback by how MandarMorir was called.
                    if (Asesinandome)
                        Asesinado?.Invoke();
                    else
                        MuerteNatural?.Invoke();
                    break;
                case TipoAnimacion.Ataque2:
                    break;
                case TipoAnimacion.Ataque3:
                    break;
                case TipoAnimacion.Salto:
                    break;
                case TipoAnimacion.Custom:
                    break;
                default:
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

   

    /// <summary>
    /// Init calls this too. The Inicializado flag ensures that component lookups and the fallback
    /// CapsuleCollider happen once.
    /// </summary>
    void Awake()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            Rigidbody = GetComponentInChildren<Rigidbody>(true);

            Collider = GetComponentInChildren<Collider>(true);
            if (Collider == null)
            {
                Collider = gameObject.AddComponent<CapsuleCollider>();
            }
        }
    }
    /// <summary>
    /// Wraps the MonoData XML followed by the animation XML in a node named Patrolling.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.XML.Append(MonoData.ToXML());
        xml.XML.Append(animator.Animations.ToXML());
        return xml.CrearNodoFinal("Patrolling", xml.XML);
    }

    

    /// <summary>
    /// Passes the same string to both MonoData and the animation set, so each parses its own part
    /// of it.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML _xml = new PTW_XML();
        MonoData.SetMono(this);
        MonoData.FromXML(xml);
        animator.Animations.FromXMLINT(xml);


    }
    public void SetComportamientoEnemyDataAnimations(int index, AnimacionesPTWController Animations)
    {
        SpawnPadre.ComportamientoEnemyData[index].Animations = _animator;
    }
    /// <summary>
    /// Re-runs setup with the same spawner and ID but keeps health, lifetime and flags.
    /// </summary>
    public void Reinit()
    {
        Init(SpawnPadre, ID, false);
    }
    public void Init(Spawn Spawn, int ID)
    {
        Init(Spawn, ID, true);
    }
    /// <summary>
    /// The order matters. Awake and Start must run before anchors or transform are used, Reset must
    /// refill health and lifetime before the bars are initialised with them, and the attack reach
    /// is read last, after clip variables are refreshed.
    /// </summary>
    public void Init(Spawn Spawn, int ID, bool reset)
    {
        #region Variables
        Awake();
        if (Rigidbody)
        {
            // Kinematic so physics does not move the enemy while it is steered by code or by the
            // agent.
            Rigidbody.isKinematic = true;
        }
        Activo = true;
        SpawnPadre = Spawn;
        PathPatrol = Spawn.PathPatrol;
        #endregion
        Start();

        #region
        UpdateMultiplicadorAvance();
        #endregion
        #region
        offsetCheckPoint.x = Spawn.OffsetCheckPoint.x;
        // Only the spawner's x and y are used: x becomes the upper bound and -y the lower bound on
        // both axes.
        offsetCheckPoint.y = -Spawn.OffsetCheckPoint.y;
        offsetCheckPoint.z = Spawn.OffsetCheckPoint.x;
        offsetCheckPoint.w = -Spawn.OffsetCheckPoint.y;
        #endregion

        if (ID != -1)
            this.ID = ID;
      

        #region
        // Reading animator here performs the lazy lookup and event subscription that later direct
        // uses of _animator rely on.
        animator.IDElemento = ID;


        // Shares the animation set of the spawner's template enemy at IndexToDuplicate.
        _animator.Animations = Spawn.Patrolling[IndexToDuplicate].animator.Animations;
        SetComportamientoEnemyDataAnimations(IndexToDuplicate, _animator);
        if (reset)
            Reset();
        ChooseNewDestination();
        #region ShowUI
        // Bars are taken from the canvas pool only if this enemy does not already hold one, so
        // repeated Init calls do not take extra bars.
        if (ComportamientoEnemyData.ShowLiveBarsAlways)
        {
            if (FilledHealthBar == null)
            {
                FilledHealthBar = CanvasSpacePTW.DameFilledHealthBar();
                FilledHealthBar.Init(0, PuntosdeVidaTotales, PuntosdeVidaActual, TransformadaVida, ColorVida);
            }
        }
        else
        {
            ReleaseWorldUIElement(TipoWorldUIElement.Vida);
        }
        if (ComportamientoEnemyData.CanShowTimeLiveBar)
        {
            if (TiempodeVidaBar == null)
            {
                TiempodeVidaBar = CanvasSpacePTW.DameFilledHealthBar();
                TiempodeVidaBar.Init(0, TiempoVida, PuntosdeVidaActual, TransformadaTiempoVida, ColorTiempo);
            }
        }
        else
        {
            ReleaseWorldUIElement(TipoWorldUIElement.TiempoVida);
        }
        #endregion

        #endregion
        if (Spawn.SiguiendoTransform)
        {
            // Turns to face the followed transform but restores the old X and Z angles, so only
            // the yaw changes.
            Vector3 euler = transform.eulerAngles;

            this.gameObject.transform.LookAt(Spawn.FollowTransform);

            transform.eulerAngles = new Vector3(euler.x, transform.eulerAngles.y, euler.z);
        }
        UpdateVariablesClips();
        DistanciaMaxima = _animator.DameVariableDelTipoAnimacion(TipoVariableClip.Distancia, TipoBusquedaVariableClip.ClipActivo, TipoAnimacion.Attack);
        // A zero reach would make the attack check almost never pass, so it falls back to 0.5.
        DistanciaMaxima = DistanciaMaxima == 0 ? 0.5f : DistanciaMaxima;
    }

    /// <summary>
    /// Re-applies the animation speed range, drawing a new random speed.
    /// </summary>
    internal void UpdateFromEdit()
    {
        SpeedAnimation = _Speed;
    }

    /// <summary>
    /// Hands back both bars. Releasing one that is not held does nothing.
    /// </summary>
    public void Dispose()
    {
        ReleaseWorldUIElement(TipoWorldUIElement.Vida);
        ReleaseWorldUIElement(TipoWorldUIElement.TiempoVida);
    }
    /// <summary>
    /// Each bar is released at most once, because its reference is cleared after release.
    /// </summary>
    public void ReleaseWorldUIElement(TipoWorldUIElement TipoBarra)
    {
        switch (TipoBarra)
        {

            case TipoWorldUIElement.TiempoVida:
                if (TiempodeVidaBar != null)
                {
                    CanvasSpacePTW.Release(TiempodeVidaBar);
                    TiempodeVidaBar = null;
                }
                break;
            case TipoWorldUIElement.Vida:
                if (FilledHealthBar != null)
                {
                    CanvasSpacePTW.Release(FilledHealthBar);
                    FilledHealthBar = null;
                }
                break;
        }
    }
    /// <summary>
    /// Lifetime bar range is 0..TiempoVida, and health bar range is 0..PuntosdeVidaTotales. Both
    /// start from PuntosdeVidaActual; UpdatePTW overwrites the lifetime bar's value with TiempoVida
    /// on its next tick.
    /// </summary>
    public void InitWorldUIElement(TipoWorldUIElement TipoBarra)
    {
        switch (TipoBarra)
        {

            case TipoWorldUIElement.TiempoVida:
                if (TiempodeVidaBar == null)
                {
                    TiempodeVidaBar = CanvasSpacePTW.DameFilledHealthBar();
                    TiempodeVidaBar.Init(0, TiempoVida, PuntosdeVidaActual, TransformadaTiempoVida, ColorTiempo);

                }
                break;
            case TipoWorldUIElement.Vida:
                if (FilledHealthBar == null)
                {
                    FilledHealthBar = CanvasSpacePTW.DameFilledHealthBar();
                    FilledHealthBar.Init(0, PuntosdeVidaTotales, PuntosdeVidaActual, TransformadaVida, ColorVida);
                }
                break;
        }
    }
    /// <summary>
    /// Re-assigns each range to its own setter so all three speeds are redrawn before their product
    /// is taken.
    /// </summary>
    public void UpdateMultiplicadorAvance()
    {
        SpeedAnimation = _Speed;
        speedTranslation = _speedTranslation;
        SpeedGeneralRange = _SpeedGeneral;
        MultiplicadorAvance = SpeedAnimationRandom * SpeedTranslation * SpeedGeneral;
    }

    #region For PTW
    /// <summary>
    /// Lifetime counts down every call, even during hits or death. Movement logic is skipped while
    /// a hit, kill or death is in progress.
    /// </summary>
    public virtual void UpdatePTW()
    {
        try
        {
            TiempoVida -= Time.deltaTime;
            if (TiempodeVidaBar != null)
                TiempodeVidaBar.Vida = TiempoVida;
            if (!RecibiendoGolpe && !Asesinandome && !Muriendo && _animator.TipoAnimacionActiva != TipoAnimacion.Hit)
            {
                UpdateComportamiento();
            }
        }
        catch (Exception ex)
        {
            // Only the exception message is logged, and the frame continues.
            DebugPTW.logError(ex.Message);
        }
    }
    #endregion
    /// <summary>
    /// Follow mode uses the followed transform's exact position, while patrol mode uses the offset,
    /// ground-projected targetPoint. Each axis is checked separately with PracticamenteIgual
    /// against DistanciaMaxima.
    /// </summary>
    public bool SuficientementeCercaparaAtacar(Vector3 Position)
    {
        Vector3 targetPoint;
        #region checkugly
        if (SpawnPadre.SiguiendoTransform)
        {
            targetPoint = SpawnPadre.FollowTransform.position;
        }
        else
        {
            targetPoint = this.targetPoint;
        }
        #endregion
        return Position.x.PracticamenteIgual(targetPoint.x, DistanciaMaxima) && Position.y.PracticamenteIgual(targetPoint.y, DistanciaMaxima) && Position.z.PracticamenteIgual(targetPoint.z, DistanciaMaxima);
    }
    /// <summary>
    /// Stores its result in LlegadoalDestino and records the current position in Position0 for the
    /// next call. Off the NavMesh it always reports false in follow mode.
    /// </summary>
    public bool HeLleadoADestino(Vector3 Position)
    {
        Vector3 targetPoint;
        bool LlegadoalDest = false;

        if (SpawnPadre.SiguiendoTransform)
        {
            if (_agenteNavMesh.isOnNavMesh)
            {
                targetPoint = SpawnPadre.FollowTransform.position;

                // Arrival in follow mode means either a complete path with remaining distance
                // exactly 0, or a transform that has not moved since the previous call.
                LlegadoalDest = (_agenteNavMesh.remainingDistance != Mathf.Infinity && _agenteNavMesh.pathStatus == NavMeshPathStatus.PathComplete && _agenteNavMesh.remainingDistance == 0) || transform.position.EsExatamenteIgual(Position0);
            }
            else LlegadoalDest = false;
        }
        else
        {
            targetPoint = this.targetPoint;
            // Patrol arrival uses 0.5 on X and Z and the attack reach on Y.
            LlegadoalDest = Position.x.PracticamenteIgual(targetPoint.x, 0.5f) && Position.y.PracticamenteIgual(targetPoint.y, DistanciaMaxima) && Position.z.PracticamenteIgual(targetPoint.z, 0.5f);

        }
        LlegadoalDestino = LlegadoalDest;

        Position0 = transform.position;
        return LlegadoalDest;

    }
    private void UpdateComportamiento()
        {
      
        // Must run first, because the calls below read EstoyFureadeScope.
        EstoyFureadeScope = FueraDeScope();
        // Reading targetPoint refreshes _targetPointPegadoAlsuelo before SetDestinationAgent
        // receives it.
        UpdateTargetPoint();
        if (onDestination)
        {
            // While waiting at a point, the enemy stands still until the timer drawn from
            // TiempoEspera runs out.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                ChooseNewDestination();
            }
        }
        else
        {
            if (SeguirAvanzando)
            {
                // Scaled by ManadaPatrol.Controller.PorcentajeSlot and frame time.
                Avance = transform.forward * MultiplicadorAvance * ManadaPatrol.Controller.PorcentajeSlot * Time.deltaTime;

            }
            Vector3 Position = transform.position;
            if (AtacarAlObjetivo)
            {

                if (SpawnPadre.SiguiendoTransform)//Using NavMesh
                {
                    if (SuficientementeCercaparaAtacar(Position))
                    {
                        // Picks an Attack clip using the Distancia variable of the active clip.
                        AnimationClipPTWNew ClipAtaqueMasPoderoso = _animator.DameClip(TipoAnimacion.Attack, TipoBusquedaVariableClip.ClipActivo, TipoVariableClip.Distancia);
                        SeguirAvanzando = false;
                        if (!Muriendo && !RecibiendoGolpe)
                        {

                            if (ClipAtaqueMasPoderoso != null)
                            {
                                _animator.CrossFadeInFixedTime(TipoAnimacion.Attack, .25f, true, ClipAtaqueMasPoderoso);
                                // Disables the agent so the enemy stops while the attack plays.
                                // Without an attack clip it goes idle instead.
                                SetAgentEnabled(false);
                            }
                            else
                                SetIdle();
                        }
                    }
                    else
                    {
                        if (!HeLleadoADestino(Position))
                        {
                            SeguirAvanzando = true;
                            if (_animator.TipoAnimacionActiva != TipoAnimacion.Walk)
                                UpdateWalkAnim();
                            SetDestinationAgent(_targetPointPegadoAlsuelo, true);
                        }
                        else
                        {
                            SetIdle();
                        }
                    }
                }
                else//Trying to reach an exact target point without navMesh
                {
                    // The tolerance grows with speed. For example, SpeedTranslation 2 accepts
                    // anything within 1 unit on X and Z.
                    if (Position.x.PracticamenteIgual(targetPoint.x, 0.5f * SpeedTranslation) && Position.z.PracticamenteIgual(targetPoint.z, 0.5f * SpeedTranslation))
                    {
                        SeguirAvanzando = true;
                        // Starts the wait timer and goes idle at the patrol point.
                        ReachDestination();
                    }
                    else
                    {
                        SeguirAvanzando = true;
                        if (_animator.TipoAnimacionActiva != TipoAnimacion.Walk)
                            UpdateWalkAnim();

                        SetDestinationAgent(_targetPointPegadoAlsuelo, true);

                    }
                }
            }
            else
            {
                if (Position.x.PracticamenteIgual(targetPoint.x, 0.5f * SpeedTranslation) && Position.z.PracticamenteIgual(targetPoint.z, 0.5f * SpeedTranslation))
                {
                    // In follow mode, being close only stops advancing; there is no wait timer.
                    if (!SpawnPadre.SiguiendoTransform)
                    {
                        SeguirAvanzando = true;
                        ReachDestination();
                    }
                    else
                        SeguirAvanzando = false;
                }
                else
                {
                    if (!HeLleadoADestino(Position))
                    {
                        SeguirAvanzando = true;
                        if (_animator.TipoAnimacionActiva != TipoAnimacion.Walk)
                            UpdateWalkAnim();

                        SetDestinationAgent(_targetPointPegadoAlsuelo, true);
                    }
                    else
                    {
                        SetIdle();
                    }
                }
            }
        }
    }

    private void UpdateTargetPoint()
    {
        Vector3 TargetPoint = targetPoint;
    }


    /// <summary>
    /// Always false in patrol mode.
    /// </summary>
    public bool FueraDeScope()
    {
        return (SpawnPadre.SiguiendoTransform && !SpawnPadre.FollowTransfornNavMesh.Dentro(transform.position));
    }

    /// <summary>
    /// Does nothing in patrol mode. Inside scope, when DistanciaFast(Position, 3) holds for the
    /// agent's current destination, it applies Activar and sets the destination if the agent is on
    /// the mesh, otherwise it idles. Out of scope, and while the navmesh is not calculating, it
    /// idles and disables the agent.
    /// </summary>
    public void SetDestinationAgent(Vector3 Position, bool Activar)
    {
        try
        {
            if (SpawnPadre.SiguiendoTransform)
            {
                if (!EstoyFureadeScope)
                {
                    if (AgenteNavMesh.destination.DistanciaFast(Position, 3))
                    {
                        SetAgentEnabled(Activar);
                        if (AgenteNavMesh.isOnNavMesh)
                        {
                            AgenteNavMesh.destination = Position;
                        }
                        else
                        {
                            SetIdle();
                            onDestination = false;
                        }
                    }
                    else
                    {
                        SetAgentEnabled(true);
                    }
                }
                else if (!SpawnPadre.FollowTransfornNavMesh.Calculando)
                {
                    SetIdle();
                    onDestination = false;
                    SetAgentEnabled(false);
                }
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    public void SetAgentEnabled(bool valor)
    {
        SetAgentEnabled(valor, false);
    }
    /// <summary>
    /// Acts only in follow mode and only when valor differs from the cached state. Enabling is
    /// refused while out of scope: that branch disables the agent and, unless CancelCallSetIdle is
    /// set, also idles.
    /// </summary>
    public void SetAgentEnabled(bool valor, bool CancelCallSetIdle)
    {
        if (SpawnPadre.SiguiendoTransform)
        {
            if (_SetAgentEnabled != valor)
            {
                if (valor == true && !EstoyFureadeScope)
                {
                    _SetAgentEnabled = valor;
                    AgenteNavMesh.enabled = valor;
                }
                else
                {
                    if (!CancelCallSetIdle)
                        SetIdle();
                    _SetAgentEnabled = false;
                    AgenteNavMesh.enabled = false;

                }
            }
        }

    }
    /// <summary>
    /// Last state requested through SetAgentEnabled, used to skip repeated requests.
    /// </summary>
    private bool _SetAgentEnabled;

    /// <summary>
    /// Cross-fades to Idle only when Idle is not already active and no hit or death is in progress.
    /// It disables the agent with CancelCallSetIdle set so SetAgentEnabled does not call back into
    /// this method.
    /// </summary>
    public void SetIdle()
    {
        if (_animator.TipoAnimacionActiva != TipoAnimacion.Idle)
        {
            if (Activo || EstoyFureadeScope || LlegadoalDestino)
            {

                if (!RecibiendoGolpe && !Asesinandome && !Muriendo && _animator.TipoAnimacionActiva != TipoAnimacion.Hit)
                {
                    _animator.CrossFadeInFixedTime(TipoAnimacion.Idle, .25f);
                    SetAgentEnabled(false, true);
                }
            }
        }
    }
    /// <summary>
    /// Shows the attack's points as a red "-N" label at the target point, if the canvas can supply
    /// a label. Its tween moves it through ValorCambiado and returns it in Finish.
    /// </summary>
    public void MostarLabelAtttack(AnimationClipPTWNew Attack)
    {
        if (ComportamientoEnemyData.ShowAttacktext && AtacarAlObjetivo)
        {
            Vector3 posicion = targetPoint;
            LabelHit = CanvasSpacePTW.DameLabelSiPuedes(false);
            if (LabelHit)
            {
                LabelHit.Init(posicion, "", Color.red);
                LabelAnimacion = new PTWZoomSync(0, 2, 0.5f, EaseTypeLabelHIT, false, 1, ValorCambiado, Finish, LabelHit);
                LabelHit.text = "-" + Attack.Puntos;
            }
        }
    }
    /// <summary>
    /// Patrol mode only changes PathIndex. For example, a non-continuous path of 3 points goes
    /// 0→1→2→2; at the repeat, PathIndex0 already equals the index, so the enemy idles.
    /// </summary>
    private void ChooseNewDestination()
    {
        if (!ObjetoStatico)
        {
            if (PathPatrol != null && PathPatrol.Count > 0)
            {
                if (PathPatrol_Continous)
                {
                    PathIndex = PathIndex.IndexClampNext(PathPatrol.Count);
                }
                else
                {
                    PathIndex++;
                    if (PathIndex >= PathPatrol.Count)
                        PathIndex = PathPatrol.Count - 1;
                }

                // On a new index, speeds are redrawn, walk or run starts at the drawn animation
                // speed, and the wait ends.
                if (PathIndex0 != PathIndex)
                {
                    PathIndex0 = PathIndex;
                    UpdateMultiplicadorAvance();
                    UpdateWalkAnim();
                    _animator.speed = SpeedAnimationRandom;
                    onDestination = false;
                }
                else
                {
                  
                    SetIdle();
                    // Clearing onDestination without starting a wait lets the next tick resume
                    // movement checks.
                    onDestination = false;
                }
            }
           
        }
        else//Objeto estático
        {
            SetIdle();
            // Cross-fades to Idle directly as well, because SetIdle may skip it under its own
            // conditions.
            _animator.CrossFadeInFixedTime(TipoAnimacion.Idle, .25f);
        }
    }
    private bool Inicializado = false;

    /// <summary>
    /// Does nothing during a Hit clip. In follow mode it idles instead when out of scope with no
    /// path or when the agent has no usable path, and otherwise sets agent speed to
    /// MultiplicadorAvance times 0.75 of the bounds height. For example, 2.2 and height 2 give 3.3.
    /// </summary>
    private void UpdateWalkAnim()
    {
        if (_animator.TipoAnimacionActiva != TipoAnimacion.Hit)
        {
            if (SpawnPadre.SiguiendoTransform)
            {
                if (EstoyFureadeScope)
                {
                    if (!AgenteNavMesh.hasPath)
                        SetIdle();
                    return;
                }

                if (AgenteNavMesh.destination.IsInfinity() || AgenteNavMesh.pathPending || AgenteNavMesh.path?.corners.Length <= 1)
                {
                    SetIdle();
                    return;
                }
                AgenteNavMesh.speed = MultiplicadorAvance * (Bounds.size.y * .75f);
            }

            if (MultiplicadorAvance <= 2)
            {
                _animator.CrossFadeInFixedTime(TipoAnimacion.Walk, .25f);
            }
            else
            {
                // Falls back to Walk when the Run cross-fade reports failure.
                if (!_animator.CrossFadeInFixedTime(TipoAnimacion.Run, .25f))
                {
                    _animator.CrossFadeInFixedTime(TipoAnimacion.Walk, .25f);
                }
            }
        }
    }

    /// <summary>
    /// Clears CancelChangeAnimation so the Dead clip can replace the current one. If that
    /// cross-fade fails, the matching death callback fires immediately; otherwise it waits for the
    /// Dead animation event. Both bars are released either way.
    /// </summary>
    public void MandarMorir(bool Asesinandome)
    {
        this.Asesinandome = Asesinandome;
        _animator.CancelChangeAnimation = false;
        bool BannalizarMuerte =  _animator.CrossFadeInFixedTime(TipoAnimacion.Dead, .2f);
        SetAgentEnabled(false, true);
        if (!BannalizarMuerte)
        {
            if (!Asesinandome)
                MuerteNatural?.Invoke();
            else
                Asesinado?.Invoke();
        }
        ReleaseWorldUIElement(TipoWorldUIElement.Vida);
        ReleaseWorldUIElement(TipoWorldUIElement.TiempoVida);

    }

    private void OnMouseEnter()
    {
        int Damage = 3;
        Hit(Damage);
    }
    /// <summary>
    /// Ignored once a death is in progress. When health drops to 0 or below, no hit clip is played,
    /// and this method does not start a death.
    /// </summary>
    public void Hit(int Damage)
    {

        if (!Asesinandome && !Muriendo)
        {

            Golpeado?.Invoke(Damage);
            RecibiendoGolpe = false;
            PuntosdeVidaActual -= Damage;
            if ((ComportamientoEnemyData.ShowLiveBarsAlways || ComportamientoEnemyData.ShowLiveBarsWhenHit))
            {
                // Creates the health bar if needed before setting its value.
                InitWorldUIElement(TipoWorldUIElement.Vida);
                FilledHealthBar.Vida = PuntosdeVidaActual;
            }

            #region UI
            if (ComportamientoEnemyData.ShowDamageText)
            {
                LabelHit = CanvasSpacePTW.DameLabelSiPuedes(true);
                if (LabelHit != null)
                {
                    LabelHit.Init(TransformadaTiempoVida.position, "", Color.green);
                    LabelAnimacion = new PTWZoomSync(0, 1, 0.5f, EaseTypeLabelHIT, false, 1, ValorCambiado, Finish, LabelHit);
                    LabelHit.text = (Damage > 0 ? "+" + Damage : "" + Damage);
                }
            }
            #endregion
            if (PuntosdeVidaActual > 0)
            {
                // Looks for a Hit clip matching the damage through its Puntos variable and falls
                // back to a null clip.
                AnimationClipPTWNew ClipAtaque = _animator.DameClip(TipoAnimacion.Hit, Damage, TipoVariableClip.Puntos);
                if (ClipAtaque != null)
                {
                    // The flag is true only if the cross-fade succeeded, so a failed fade does not
                    // block UpdatePTW.
                    RecibiendoGolpe = _animator.CrossFadeInFixedTime(TipoAnimacion.Hit, .2f, ClipAtaque);

                }
                else
                {
                    RecibiendoGolpe = _animator.CrossFadeInFixedTime(TipoAnimacion.Hit, .2f, null);

                }
            }
            SetAgentEnabled(false, true);
        }
    }

    /// <summary>
    /// Returns the label to the canvas pool when its tween ends.
    /// </summary>
    private void Finish(PTWZoom pTWZoom)
    {
        CanvasSpacePTW.Release((WorldSpaceLabelPTWController)pTWZoom.ObjectoAsociado);
    }

    /// <summary>
    /// Lifts the label by the tweened value.
    /// </summary>
    void ValorCambiado(float valor, PTWZoom pTWZoom)
    {
        ((WorldSpaceLabelPTWController)pTWZoom.ObjectoAsociado).OffSet = (Vector3.up * valor);
    }

    /// <summary>
    /// Restores per-life state from the spawner settings. It does not change PathIndex or release
    /// bars.
    /// </summary>
    public void Reset()
    {
        if (SpawnPadre.SiguiendoTransform)
        {
            // Forcing the cache to true makes the following call pass its changed-state check and
            // actually disable the agent.
            _SetAgentEnabled = true;
            SetAgentEnabled(false);
        }
        PathIndex0 = -1;
        Asesinandome = false;

        PuntosdeVidaActual = PuntosdeVidaTotales;
        Muriendo = false;
        Editando = false;
        Activo = false;

        RecibiendoGolpe = false;
        if (ComportamientoEnemyData.CanShowTimeLiveBar)
        {
            if (TiempodeVidaBar)
            {
                TiempodeVidaBar.Vida = TiempoVida;
            }
        }
        if (ComportamientoEnemyData.ShowLiveBarsAlways)
        {
            if (FilledHealthBar)
            {
                FilledHealthBar.Vida = PuntosdeVidaActual;

            }
        }

        // Both bounds at 0 mean unlimited life. Otherwise, for example, MaxSecodsofLive 60 with a
        // range of (50, 100) gives 30 to 60 seconds.
        if (ComportamientoEnemyData.PorcentajeSegundosLive.x == ComportamientoEnemyData.PorcentajeSegundosLive.y && ComportamientoEnemyData.PorcentajeSegundosLive.x == 0)
            TiempoVida = float.MaxValue;
        else
            TiempoVida = ComportamientoEnemyData.MaxSecodsofLive * UnityEngine.Random.Range(ComportamientoEnemyData.PorcentajeSegundosLive.x, ComportamientoEnemyData.PorcentajeSegundosLive.y) * 0.01f;

        if (_animator)
        {
            // -1 matches no animation type, so the next cross-fade, including SetIdle's check
            // against Idle, is not skipped as already active.
            _animator.TipoAnimacionActiva = (TipoAnimacion)(-1);
            _animator.CancelChangeAnimation = false;
        }
    }
    /// <summary>
    /// Starts the wait at a patrol point. Animation speed returns to 1 while idle, and
    /// ChooseNewDestination later restores the drawn speed.
    /// </summary>
    private void ReachDestination()
    {
        timer = TiempoEspera;
        onDestination = true;
        SetIdle();
        _animator.speed = 1;
    }
    /// <summary>
    /// Position seen by the previous HeLleadoADestino call, used to detect an agent that has
    /// stopped moving.
    /// </summary>
    Vector3 Position0;
    /// <summary>
    /// Last arrival result, which also allows SetIdle to run.
    /// </summary>
    public bool LlegadoalDestino;

    /// <summary>
    /// Found in Awake and made kinematic in Init.
    /// </summary>
    public Rigidbody Rigidbody;
}
