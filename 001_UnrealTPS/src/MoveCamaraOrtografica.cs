/*
 * Drives an editor-style free camera and its animated moves. Each FixedUpdate reads arrow keys,
 * gamepad axes, the mouse wheel and mouse buttons, then rotates, pans or zooms
 * TransformadaParaMover by how far the mouse moved since mouseOrigin. When the cursor reaches a
 * screen edge during a drag, it is warped to the opposite edge, and the next ticks resample
 * mouseOrigin so the jump is not read as motion. The view presets (TopCam, FrontalCam and the
 * rest) and EncontrarObjeto get their target rotation by briefly placing the camera at the goal,
 * then restore it and start a LeanTween 0-to-1 value whose callback moves the camera each frame.
 * Any wheel, rotate, pan or zoom input calls CancelEncontrarObjeto to stop an object-seeking
 * tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using Aura2API;


public class MoveCamaraOrtografica : MonoBehaviour
{
    /// <summary>
    /// Its GameObject's active state is flipped in Update each time InputPTW.Luces_Down is true.
    /// </summary>
    public Light PointLigth;
    /// <summary>
    /// Used as a Lerp factor on the mouse axes and as a per-second Slerp rate during smoothed
    /// rotation. With 25 and a 0.02 s step, each tick covers half the remaining angle.
    /// </summary>
    public float SmoothRotation = 25f;
    /// <summary>
    /// When true, SetObliqueness rewrites the main camera's projection matrix on every FixedUpdate.
    /// </summary>
    public bool AplicarOblicuasCamara = false;
    public float horizObl = 0.1f;
    public float vertObl = 0.1f;
    /// <summary>
    /// Gates mouse rotation in FixedUpdate, whether or not the camera is orthographic.
    /// </summary>
    public bool PermitirRotarOrtografica = true;
    /// <summary>
    /// Seconds between skipped ticks in UpdatePlaymode's refresh throttle. It only applies while
    /// RefresRateEnabled is set and menus are visible.
    /// </summary>
    public float RefreshRate = 0.16f;

    /// <summary>
    /// Overwritten on every FixedUpdate from turnSpeed_NormalMode, or from that value times the
    /// LeftShift multiplier, so a value set directly lasts one tick at most.
    /// </summary>
    public float turnSpeed = 50.0f;
    public float turnSpeedMultiplicador_LeftControl = 2f;
    public float turnSpeed_NormalMode = 50f;
    public float turnSpeedPlayMode = 100.0f;

    /// <summary>
    /// Backing value for panSpeed. Reads through panSpeed add a Control multiplier on top of it.
    /// </summary>
    public float _panSpeed = 5.0f;
    /// <summary>
    /// Arrow-key movement in units per second, doubled while Shift is held.
    /// </summary>
    private float speed = 2f;
    public float panSpeedPlayMode = 4.0f;
    public float PanSpeedMultiplicador = 1;

    public float PanSpeedMultiplicador_LeftShitMode = 5;
    public float PanSpeed_NormalMode = 1;

    public float zoomSpeedWheel = 0.15f;

    public float _zoomSpeedSmooth = 10f;
    public float zoomSpeedSmoothPlayMode = 10f;

    public LineRenderer lineRendererPathCamara;
    public GameObject gameObjectmirarA;
    public GameObject PivotRotacionCamara;
    /// <summary>
    /// Last sampled mouse position. Every rotate, pan and zoom delta is measured from it.
    /// </summary>
    public Vector3 mouseOrigin = new Vector3(22, 9, 1974);
    public bool AutoSpeed;
    /// <summary>
    /// Holds the 101 sampled points of the last camera spline built by CrearSplineCamara.
    /// </summary>
    public List<Vertex> Vertices = new List<Vertex>();

    public bool Activo = true;

    /// <summary>
    /// Reading returns the stored speed times 10 while Control is held, so 5 reads as 50. Writing
    /// stores the raw value, so the multiplier is never baked in.
    /// </summary>
    public float panSpeed
    {
        get
        {
            int multiplicador = InputPTW.Control ? 10 : 1;
            return _panSpeed * multiplicador;
        }
        set
        {
            this._panSpeed = value;
        }
    }
    /// <summary>
    /// Same pattern as panSpeed with a factor of 100: 10 reads as 1000 while Control is held.
    /// </summary>
    public float zoomSpeedSmooth
    {
        get
        {
            int multiplicador = InputPTW.Control ? 100 : 1;
            return _zoomSpeedSmooth * multiplicador;
        }
        set
        {
            this._zoomSpeedSmooth = value;
        }
    }
    public float PanningSensibilidad = 2;

    public bool MouseWheel = true;
    public bool RefresRateEnabled;
    public float RefreshRateDelta;
    public bool Disabled;
    public bool isPanning;

    public bool _isRotating;
    /// <summary>
    /// True while a right-drag rotation is in progress. FixedUpdate sets it and clears it from the
    /// mouse button state.
    /// </summary>
    public bool isRotating
    {
        get
        {
            return _isRotating;
        }
        set
        {
            _isRotating = value;
        }
    }
    public bool isZooming;
    public float TiempoAnimacionCamara = 0.2f;
    public float TiempoAnimacion = 1.5f;
    public LeanTweenType BuscandoObjeto_TeewnType = LeanTweenType.linear;
    public float DistanciaObjeto = 0.5f;
    public float AltoBuscarObjeto = 0.75f;
    public float AltoLookAtBuscarObjeto = 0.5f;
    public float AlturaMaximaEncontrarCamara = 10f;
    /// <summary>
    /// The transform that input moves. Start falls back to this component's own transform when it
    /// is unassigned.
    /// </summary>
    public Transform TransformadaParaMover;

    /// <summary>
    /// Raised by FinUpdateCamara with the preset that just finished, for example Up after TopCam.
    /// </summary>
    public delegate void FinAnimacionCamaraMoveCamera(GizmoRotacionTipo gizmo);
    public event FinAnimacionCamaraMoveCamera FinAnimacionCamaraMoveCamera_Event;

    private Vector3 mouseOrigin0;
    public Camera Camara;
    /// <summary>
    /// Set after the cursor is warped to another edge. The next FixedUpdate then only resamples
    /// mouseOrigin and returns.
    /// </summary>
    private bool UpdateMouseOriginNextFrame;
    /// <summary>
    /// Set by that resample. The following tick resets mouseOrigin once more and skips movement, so
    /// the warp never turns into a large delta.
    /// </summary>
    private bool DespuesdeUpdateMouseOriginNextFrame;
    private bool Down;

    public LeanTweenType TweenRotacionTopDown;

    /// <summary>
    /// Start and end positions of the preset animation. P0, the two tangents and P1 are the control
    /// points UpdatePosicionCamara evaluates.
    /// </summary>
    private Vector3 PosicionInicialCamara;

    private Vector3 posicionLookAtInicial;
    private Vector3 PosicionFinalCamara;

    /// <summary>
    /// Start and end rotations that UpdatePosicionCamara interpolates while TopDown is true.
    /// </summary>
    private Quaternion posicionLookAtInicialQ;
    private Vector3 PosicionLookAtFinal;
    private Vector3 P0;
    public Vector3 P0_Tangente1;
    private Vector3 P1_Tangente1;
    private Vector3 P1;
    private Vector3 AnguloInicial;

    /// <summary>
    /// Set by every view preset and cleared in FinUpdateCamara. While set, the tween blends
    /// rotations instead of calling LookAt.
    /// </summary>
    private bool TopDown;
    private GizmoRotacionTipo GizmoRotacionSeleccionado;
    private bool RotandoCamara;


    private Quaternion PosicionLookAtFinalQ;

    private Vector3 BuscandoObjeto_FromPosition;
    private Vector3 BuscandoObjeto_ToPosition;
    private float BuscandoObjeto_Distancia;
    private Bounds BuscandoObjeto_bounds;
    private Quaternion BuscandoObjeto_FromRotacion;
    private Quaternion BuscandoObjeto_ToRotacion;
    public bool UpdateRotation;
    private GameObject ObjetoAbuscar;
    /// <summary>
    /// True from EncontrarObjeto until CancelEncontrarObjeto. While true, SetEnabled cannot disable
    /// the component.
    /// </summary>
    private bool BuscandoObjeto;
    /// <summary>
    /// LeanTween unique id of the seek tween, kept so it can be cancelled. It is -1 after a cancel.
    /// </summary>
    private int IDTweenEncontrarObjeto;

    public void OnEnable()
    {
    }

    /// <summary>
    /// A request to disable is ignored while an object seek is running, so the tween keeps a live
    /// component.
    /// </summary>
    public void SetEnabled(bool valor)
    {
        if (!BuscandoObjeto)
            this.enabled = valor;
        else
            this.enabled = true;

    }

    void OnDisable()
    {

    }
    // Use this for initialization
    void Start()
    {
        // Camara falls back to Camera.main when it is not assigned. FixedUpdate repeats this check
        // on every tick.
        if (Camara == null)
            Camara = Camera.main;

        if (TransformadaParaMover == null)
            TransformadaParaMover = transform;

    }
    /// <summary>
    /// Returns the elevation angle in degrees between the two points: the asin of the vertical gap
    /// over the straight distance. The multiply and divide by 2 cancel out. For the object at
    /// (0,0,0) and the camera at (3,4,0), 4/5 gives asin(0.8), about 53.13°. Coincident points give
    /// 0/0, so the result is NaN.
    /// </summary>
    float CalcularAnguloCamaraRespectoCurvaSeleccionada(Vector3 Posobjeto, Vector3 PosCamara)
    {
        var sen = Math.Abs(Posobjeto.y - PosCamara.y);
        var Hip = Vector3.Distance(Posobjeto, PosCamara);
        var Angulo = ((Math.Asin(sen / Hip) * 180 / Math.PI) * 2) / 2;
        return (float)Angulo;
    }
    /// <summary>
    /// Animates to a view straight above position, at the camera's current distance. The final
    /// rotation is found by a real move and LookAt, then the position is put back. For a target at
    /// the origin and the camera at (0,0,10), the end is (0,10,0). The tangents are each endpoint
    /// shifted 10 along +x, so the path bows sideways instead of cutting through the target. The
    /// tween lasts 1.5 × TiempoAnimacionCamara.
    /// </summary>
    public void TopCam(Vector3 position)
    {
        TopDown = true;
        var distancia = Vector3.Distance(position, gameObject.transform.position);
        this.AnguloInicial = this.gameObject.transform.eulerAngles;
        this.PosicionInicialCamara = this.gameObject.transform.position;
        this.PosicionFinalCamara = new Vector3(position.x, position.y + distancia, position.z);
        this.posicionLookAtInicialQ = this.gameObject.transform.rotation;

        this.gameObject.transform.position = this.PosicionFinalCamara;
        this.gameObject.transform.LookAt(position);
        this.PosicionLookAtFinalQ = this.gameObject.transform.rotation;


        this.gameObject.transform.position = this.PosicionInicialCamara;
        this.gameObject.transform.LookAt(position);

        LeanTween.value(this.gameObject, UpdatePosicionCamara, 0, 1, this.TiempoAnimacionCamara * 1.5f).setEase(TweenRotacionTopDown).setOnComplete(FinUpdateCamara);
        CrearSplineCamara(this.PosicionInicialCamara, this.PosicionInicialCamara + Vector3.right * distancia, this.PosicionFinalCamara + Vector3.right * distancia, this.PosicionFinalCamara);
        GizmoRotacionSeleccionado = GizmoRotacionTipo.Up;
    }
    /// <summary>
    /// Same scheme as TopCam, ending on the -z side of position at the same distance and looking
    /// along +z. This one builds the spline before capturing rotations and uses the plain
    /// TiempoAnimacionCamara duration.
    /// </summary>
    public void FrontalCam(Vector3 position)
    {
        TopDown = true;
        var distancia = Vector3.Distance(position, gameObject.transform.position);

        this.PosicionInicialCamara = this.gameObject.transform.position;
        this.posicionLookAtInicial = this.gameObject.transform.position + this.gameObject.transform.forward;
        this.PosicionLookAtFinal = position;
        this.PosicionFinalCamara = new Vector3(position.x, position.y, position.z - distancia);
        CrearSplineCamara(this.PosicionInicialCamara, this.PosicionInicialCamara + Vector3.right * distancia, this.PosicionFinalCamara + Vector3.right * distancia, this.PosicionFinalCamara);


        this.posicionLookAtInicialQ = this.gameObject.transform.rotation;

        this.gameObject.transform.position = this.PosicionFinalCamara;
        this.gameObject.transform.LookAt(position);
        this.PosicionLookAtFinalQ = this.gameObject.transform.rotation;


        this.gameObject.transform.position = this.PosicionInicialCamara;
        this.gameObject.transform.LookAt(position);
        LeanTween.value(this.gameObject, UpdatePosicionCamara, 0, 1, this.TiempoAnimacionCamara).setEase(TweenRotacionTopDown).setOnComplete(FinUpdateCamara);

        GizmoRotacionSeleccionado = GizmoRotacionTipo.Front;


    }

    /// <summary>
    /// Same scheme, ending on the +z side of position and looking back toward -z.
    /// </summary>
    public void RearCam(Vector3 position)
    {
        TopDown = true;
        var distancia = Vector3.Distance(position, gameObject.transform.position);
        this.PosicionInicialCamara = this.gameObject.transform.position;
        this.posicionLookAtInicial = this.gameObject.transform.position + this.gameObject.transform.forward;
        this.PosicionLookAtFinal = position;
        this.PosicionFinalCamara = new Vector3(position.x, position.y, position.z + distancia);
        this.posicionLookAtInicialQ = this.gameObject.transform.rotation;


        this.gameObject.transform.position = this.PosicionFinalCamara;
        this.gameObject.transform.LookAt(position);
        this.PosicionLookAtFinalQ = this.gameObject.transform.rotation;

        this.gameObject.transform.position = this.PosicionInicialCamara;
        this.gameObject.transform.LookAt(position);


        CrearSplineCamara(this.PosicionInicialCamara, this.PosicionInicialCamara + Vector3.right * distancia, this.PosicionFinalCamara + Vector3.right * distancia, this.PosicionFinalCamara);
        LeanTween.value(this.gameObject, UpdatePosicionCamara, 0, 1, this.TiempoAnimacionCamara).setEase(TweenRotacionTopDown).setOnComplete(FinUpdateCamara);

        GizmoRotacionSeleccionado = GizmoRotacionTipo.Back;

    }
    /// <summary>
    /// Mirror of TopCam: it ends directly below position, also with a 1.5× duration.
    /// </summary>
    public void DonwCam(Vector3 position)
    {
        TopDown = true;
        var distancia = Vector3.Distance(position, gameObject.transform.position);
        this.AnguloInicial = this.gameObject.transform.eulerAngles;
        this.PosicionInicialCamara = this.gameObject.transform.position;
        this.PosicionFinalCamara = new Vector3(position.x, position.y - distancia, position.z);
        this.posicionLookAtInicialQ = this.gameObject.transform.rotation;

        this.gameObject.transform.position = this.PosicionFinalCamara;
        this.gameObject.transform.LookAt(position);
        this.PosicionLookAtFinalQ = this.gameObject.transform.rotation;


        this.gameObject.transform.position = this.PosicionInicialCamara;
        this.gameObject.transform.LookAt(position);


        CrearSplineCamara(this.PosicionInicialCamara, this.PosicionInicialCamara + Vector3.right * distancia, this.PosicionFinalCamara + Vector3.right * distancia, this.PosicionFinalCamara);
        LeanTween.value(this.gameObject, UpdatePosicionCamara, 0, 1, this.TiempoAnimacionCamara * 1.5f).setEase(TweenRotacionTopDown).setOnComplete(FinUpdateCamara);
        GizmoRotacionSeleccionado = GizmoRotacionTipo.Down;
    }

    // rotacion 90 grados en y
    public void LeftCam(Vector3 position)
    {
        // Ends on the -x side of position. The tangents are offset along +z rather than +x,
        // because a +x offset would lie on the path's own axis.
        TopDown = true;
        var distancia = Vector3.Distance(position, gameObject.transform.position);
        this.PosicionInicialCamara = this.gameObject.transform.position;
        this.posicionLookAtInicial = this.gameObject.transform.position + this.gameObject.transform.forward;
        this.PosicionLookAtFinal = position;
        this.PosicionFinalCamara = new Vector3(position.x - distancia, position.y, position.z);
        this.posicionLookAtInicialQ = this.gameObject.transform.rotation;

        this.gameObject.transform.position = this.PosicionFinalCamara;
        this.gameObject.transform.LookAt(position);
        this.PosicionLookAtFinalQ = this.gameObject.transform.rotation;


        this.gameObject.transform.position = this.PosicionInicialCamara;
        this.gameObject.transform.LookAt(position);


        CrearSplineCamara(this.PosicionInicialCamara, this.PosicionInicialCamara + Vector3.forward * distancia, this.PosicionFinalCamara + Vector3.forward * distancia, this.PosicionFinalCamara);
        LeanTween.value(this.gameObject, UpdatePosicionCamara, 0, 1, this.TiempoAnimacionCamara).setEase(TweenRotacionTopDown).setOnComplete(FinUpdateCamara);

        GizmoRotacionSeleccionado = GizmoRotacionTipo.Left;

    }

    // rotacion 90 grados en y
    public void RightCam(Vector3 position)
    {
        // Ends on the +x side of position, with tangents offset along +z like LeftCam.
        TopDown = true;
        var distancia = Vector3.Distance(position, gameObject.transform.position);
        this.PosicionInicialCamara = this.gameObject.transform.position;
        this.posicionLookAtInicial = this.gameObject.transform.position + this.gameObject.transform.forward;
        this.PosicionLookAtFinal = position;
        this.PosicionFinalCamara = new Vector3(position.x + distancia, position.y, position.z);
        this.posicionLookAtInicialQ = this.gameObject.transform.rotation;

        this.gameObject.transform.position = this.PosicionFinalCamara;
        this.gameObject.transform.LookAt(position);
        this.PosicionLookAtFinalQ = this.gameObject.transform.rotation;


        this.gameObject.transform.position = this.PosicionInicialCamara;
        this.gameObject.transform.LookAt(position);


        CrearSplineCamara(this.PosicionInicialCamara, this.PosicionInicialCamara + Vector3.forward * distancia, this.PosicionFinalCamara + Vector3.forward * distancia, this.PosicionFinalCamara);

        LeanTween.value(this.gameObject, UpdatePosicionCamara, 0, 1, this.TiempoAnimacionCamara).setEase(TweenRotacionTopDown).setOnComplete(FinUpdateCamara);

        GizmoRotacionSeleccionado = GizmoRotacionTipo.Rigth;
    }

    /// <summary>
    /// Stores the four control points in fields, so UpdatePosicionCamara can evaluate the same
    /// curve later. It also samples 101 points at t = i/100, ends included, into Vertices. Vertices
    /// is cleared first, so each call replaces the previous path.
    /// </summary>
    public void CrearSplineCamara(Vector3 P0, Vector3 P0_Tangente1, Vector3 P1_Tangente1, Vector3 P1)
    {
        this.Vertices.Clear();

        this.P0 = P0;
        this.P0_Tangente1 = P0_Tangente1;
        this.P1_Tangente1 = P1_Tangente1;
        this.P1 = P1;
        for (int i = 0; i <= 100; i++)
        {
            var t = i / 100f;
            var value = CalculateCubicBezierPoint(t, P0, P0_Tangente1, P1_Tangente1, P1);
            var vertice = new Vertex(value, value, Vector2.zero, 0f, Quaternion.identity, P0_Tangente1, Vector2.zero);
            this.Vertices.Add(vertice);
        }

    }

    /// <summary>
    /// Cubic Bézier in Bernstein form: u³p0 + 3u²t·p1 + 3ut²·p2 + t³p3 with u = 1 - t. t = 0
    /// returns p0 and t = 1 returns p3. t = 0.5 returns (p0 + 3p1 + 3p2 + p3) / 8.
    /// </summary>
    private Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0;
        p += 3 * uu * t * p1;
        p += 3 * u * tt * p2;
        p += ttt * p3;

        return p;
    }
    /// <summary>
    /// Tween completion callback. It clears TopDown, nudges the Euler angles by 0.00001 on each
    /// axis for an orthographic camera, then notifies listeners with the preset that was run.
    /// </summary>
    void FinUpdateCamara()
    {
        TopDown = false;
        if (Camara.orthographic)
            gameObject.transform.eulerAngles = gameObject.transform.eulerAngles + new Vector3(0.00001f, 0.00001f, 0.00001f);

        if (FinAnimacionCamaraMoveCamera_Event != null)
            FinAnimacionCamaraMoveCamera_Event(GizmoRotacionSeleccionado);
    }

    public void CamaraOrtografica(bool value)
    {
        // Runs as a coroutine so the angle nudge happens after the projection switch has taken
        // effect at the end of the frame.
        StartCoroutine(CamaraOrtograficaAsync(value));
    }

    IEnumerator CamaraOrtograficaAsync(bool value)
    {
        Camara.orthographic = value;
        yield return new WaitForEndOfFrame();
        if (Camara.orthographic)
            gameObject.transform.eulerAngles = gameObject.transform.eulerAngles + new Vector3(0.00001f, 0.00001f, 0.00001f);
    }
    /// <summary>
    /// LeanTween callback with the eased progress p from 0 to 1. The position follows the stored
    /// Bézier. The rotation blends between the captured start and end rotations while TopDown is
    /// set, and otherwise looks at PosicionLookAtFinal.
    /// </summary>
    public void UpdatePosicionCamara(float p)
    {
        gameObject.transform.position = CalculateCubicBezierPoint(p, P0, P0_Tangente1, P1_Tangente1, P1);

        if (TopDown)
        {
            gameObject.transform.rotation = Quaternion.Lerp(posicionLookAtInicialQ, PosicionLookAtFinalQ, p);
        }

        else
            gameObject.transform.LookAt(PosicionLookAtFinal);
    }
    public void FinRotandoCamara()
    {
        RotandoCamara = false;
    }
    /// <summary>
    /// Sets the Euler angles directly and marks RotandoCamara; FinRotandoCamara clears the mark.
    /// </summary>
    public void UpdateRotacionCamara(Vector3 p)
    {
        RotandoCamara = true;
        gameObject.transform.eulerAngles = p;
    }

    void ActivarMoveCamera(bool Valor)
    {
        this.Activo = Valor;

    }
    /// <summary>
    /// Writes the horizontal and vertical skew terms into column 2 of Camera.main's projection, not
    /// Camara's. Once assigned, Unity keeps this custom matrix until ResetProjectionMatrix is
    /// called.
    /// </summary>
    void SetObliqueness()
    {
        Matrix4x4 mat = Camera.main.projectionMatrix;
        mat[0, 2] = horizObl;
        mat[1, 2] = vertObl;
        Camera.main.projectionMatrix = mat;

    }

    /// <summary>
    /// Toggles the light on each press edge, so holding the key does not flicker it.
    /// </summary>
    private void Update()
    {
        if (InputPTW.Luces_Down)
        {
            PointLigth.gameObject.SetActive(!PointLigth.gameObject.activeSelf);
        }


    }
    /// <summary>
    /// Order matters: arrows and gamepad move first, then speeds are set, then a pending
    /// cursor-warp resample may end the tick. Only after that are gestures classified, the wheel
    /// applied, and the mouse delta used for rotate, pan and zoom.
    /// </summary>
    public void FixedUpdate()
    {
        if (AplicarOblicuasCamara)
            SetObliqueness();

        UpdateCursorKeys();

        float padPanX = InputPTW.GetAxis("Horizontal");
        float padPanZ = InputPTW.GetAxis("Vertical");
        // Gamepad axes move the transform in local space by 0.1 unit per tick at full deflection,
        // or 1 unit while Control is held.
        if (padPanX != 0 || padPanZ != 0)
        {
            Vector3 vamSpeed = new Vector3(padPanX, 0f, padPanZ) * (InputPTW.Control ? 1 : 0.1f);
            TransformadaParaMover.Translate(vamSpeed, Space.Self);
        }

        // LeftShift boosts both speeds. With the defaults, the pan multiplier becomes 1 × 5 = 5
        // and turnSpeed becomes 50 × 2 = 100.
        if (InputPTW.GetKey(KeyCode.LeftShift, name))
        {
            PanSpeedMultiplicador = PanSpeed_NormalMode * PanSpeedMultiplicador_LeftShitMode;
            turnSpeed = turnSpeed_NormalMode * turnSpeedMultiplicador_LeftControl;
        }
        else
        {
            PanSpeedMultiplicador = PanSpeed_NormalMode;
            turnSpeed = turnSpeed_NormalMode;
        }
        // The tick after a cursor warp only records the new position and returns, skipping the
        // wheel and every gesture.
        if (UpdateMouseOriginNextFrame)
        {
            mouseOrigin = Input.mousePosition;
            UpdateMouseOriginNextFrame = false;
            DespuesdeUpdateMouseOriginNextFrame = true;
            return;
        }
        RefreshRateDelta += Time.deltaTime;
        // AutoSpeed resets fixed speeds on every tick. Because these go through the setters, the
        // Control multipliers still apply when the speeds are read.
        if (AutoSpeed)
        {
            turnSpeed = 25;
            panSpeed = 5f;
            zoomSpeedWheel = 0.15f;
            zoomSpeedSmooth = 10f;
        }
        if (Camara == null)
            Camara = Camera.main;

        if (Camara == null)
            return;

        if (Disabled)
            return;

        // Right button alone starts rotation. Right and left together are taken as zoom below,
        // which also cancels rotation.
        if (InputPTW.GetMouseButton(1) && !InputPTW.GetMouseButton(0))
        {
            isRotating = true;
        }
        if (InputPTW.GetMouseButtonUp(0))
        {

        }
        // Middle button pans unless the pointer is over UI or three touches are present.
        if (!OverGUI.NewUIPointerOver_and_BottonDown2 && InputPTW.GetMouseButton(2) && InputPTW.touchCount != 3)
        {
            isPanning = true;
        }
        if ((InputPTW.GetMouseButton(1) && InputPTW.GetMouseButton(0)) || ((InputPTW.GetMouseButton(1) && InputPTW.GetMouseButton(0)) ||
            ((Input.GetMouseButton(1) && Input.GetMouseButton(0)))))
        {
            isZooming = true;
            isRotating = false;
        }

        // Gestures end as soon as their buttons are released. Zoom needs both left and right held.
        if (!Input.GetMouseButton(1))
            isRotating = false;

        if (!Input.GetMouseButton(2))
            isPanning = false;

        if (!Input.GetMouseButton(1) || !Input.GetMouseButton(0))
            isZooming = false;

        // In perspective, the wheel moves along the view direction: Control ×5, Shift ×15, both
        // ×75. A 0.1 notch with both keys moves 0.1 × 75 × 0.15 = 1.125 units. In orthographic,
        // the size shrinks instead: at a 0.02 s step, 0.1 × 0.02 × 1000 × 0.15 × 0.25 = 0.075.
        if (MouseWheel && !OverGUI.NewUIPointerOver)
        {
            float ScrollWheel = InputPTW.GetAxis("Mouse ScrollWheel");
            if (!Camara.orthographic)
            {
                if (ScrollWheel != 0f)
                {
                    CancelEncontrarObjeto();
                    var Multiplicador = Input.GetKey(KeyCode.LeftControl) ? 5 : 1;
                    Multiplicador *= Input.GetKey(KeyCode.LeftShift) ? 15 : 1;

                    TransformadaParaMover.Translate(ScrollWheel * Multiplicador * zoomSpeedWheel * TransformadaParaMover.forward, Space.World);
                }
            }
            else
            {
                if (ScrollWheel != 0f)
                {
                    CancelEncontrarObjeto();
                    Camara.orthographicSize -= ScrollWheel * Time.deltaTime * 1000 * zoomSpeedWheel * 0.25f;
                }
            }
        }

        // The mouse movement since mouseOrigin, turned into viewport units. For a full-screen
        // camera 1920 px wide, a 96 px drag gives x = 0.05, which is a 2.5° yaw at turnSpeed 50.
        Vector3 pos = Camara.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);

        // No movement ends the tick here, so mouseOrigin and the edge-wrap checks are left
        // untouched.
        if (pos == Vector3.zero)
            return;

        // A jump over 10 viewport units, or the tick right after a warp resample, only rebases
        // mouseOrigin, so the teleport is not applied as rotation or pan.
        if (pos.x > 10 || pos.y > 10 || pos.z > 10 || DespuesdeUpdateMouseOriginNextFrame)
        {

            mouseOrigin = Input.mousePosition;

            DespuesdeUpdateMouseOriginNextFrame = false;
            return;
        }

        if (isRotating && PermitirRotarOrtografica)
        {
            CancelEncontrarObjeto();
            // With menus shown, it pitches about the local right axis and yaws about world up,
            // directly by the delta times turnSpeed.
            if (HelperCache.MenusVisibles)
            {
                TransformadaParaMover.RotateAround(TransformadaParaMover.position, TransformadaParaMover.right, -pos.y * turnSpeed);
                TransformadaParaMover.RotateAround(TransformadaParaMover.position, Vector3.up, pos.x * turnSpeed);
            }
            else
            {
                // Mathf.Lerp clamps t to [0,1], so with SmoothRotation at 1 or more both values
                // are 0 and the next line adds nothing.
                var mouse_x = Mathf.Lerp(InputPTW.Mouse_X, 0, SmoothRotation);
                var mouse_y = Mathf.Lerp(InputPTW.Mouse_Y, 0, SmoothRotation);
                TransformadaParaMover.eulerAngles += new Vector3(0, mouse_x, -mouse_y);


                // Computes the full target rotation, restores the old one, then Slerps part of the
                // way toward the target. The roll is zeroed afterwards so the horizon stays level.
                var antigua = TransformadaParaMover.rotation;
                TransformadaParaMover.RotateAround(TransformadaParaMover.position, TransformadaParaMover.right, -pos.y * turnSpeed);
                TransformadaParaMover.RotateAround(TransformadaParaMover.position, Vector3.up, pos.x * turnSpeed);
                var nueva = TransformadaParaMover.rotation;
                TransformadaParaMover.rotation = antigua;
                TransformadaParaMover.rotation = Quaternion.Slerp(TransformadaParaMover.rotation, nueva, SmoothRotation * Time.deltaTime);
                TransformadaParaMover.localEulerAngles = new Vector3(TransformadaParaMover.localEulerAngles.x, TransformadaParaMover.localEulerAngles.y, 0);

            }


        }

        if (isPanning)
        {
            CancelEncontrarObjeto();
            // Translates against the mouse delta in local space. For pos.x = 0.05, panSpeed 5 and
            // multiplier 1, that is 0.25 units, moved as -0.25 along local x. Orthographic views
            // use a quarter of this.
            Vector3 move = new Vector3(pos.x * panSpeed * PanSpeedMultiplicador, pos.y * panSpeed * PanSpeedMultiplicador, 0);
            if (Camara.orthographic)
                move *= 0.25F;

            TransformadaParaMover.Translate(-move, Space.Self);
        }

        if (isZooming)
        {
            CancelEncontrarObjeto();
            // Dragging up moves forward by pos.y × zoomSpeedSmooth. In orthographic, the size
            // instead drops by pos.y × zoomSpeedSmooth × 0.2; for example, 0.05 × 10 × 0.2 = 0.1.
            if (!Camara.orthographic)
            {
                Vector3 move = pos.y * zoomSpeedSmooth * TransformadaParaMover.forward;
                TransformadaParaMover.Translate(move, Space.World);
            }
            else
            {
                Vector3 move = new Vector3(0, 0, 0.2f);
                move = pos.y * zoomSpeedSmooth * move;
                Camara.orthographicSize -= move.z;

            }
        }

        // Rebasing here makes each tick's delta incremental rather than measured from the start of
        // the drag.
        mouseOrigin = Input.mousePosition;
        UpdateMouseOriginNextFrame = false;
        // During a drag, the cursor wraps between opposite edges of the monitor resolution, so the
        // drag can continue without limit. Each warp flags a resample for the next tick.
        if (isZooming || isPanning || isRotating)
        {
            if (mouseOrigin.x <= 0)
            {
                ProMouse.Instance.SetCursorPosition(Screen.currentResolution.width, (int)mouseOrigin.y);
                UpdateMouseOriginNextFrame = true;
            }

            if (mouseOrigin.x >= Screen.currentResolution.width - 1)
            {
                ProMouse.Instance.SetCursorPosition(0, (int)mouseOrigin.y);
                UpdateMouseOriginNextFrame = true;
            }

            if (mouseOrigin.y <= 0)
            {
                ProMouse.Instance.SetCursorPosition((int)mouseOrigin.x, Screen.currentResolution.height);
                UpdateMouseOriginNextFrame = true;
            }

            // The top edge triggers 150 px early, and only while the mouse is not moving down. The
            // warp lands at y = 0.
            Down = pos.y < 0f;
            if (mouseOrigin.y >= (Screen.currentResolution.height - 150) && !Down)
            {

                ProMouse.Instance.SetCursorPosition((int)mouseOrigin.x, 0);
                UpdateMouseOriginNextFrame = true;
            }

        }


    }


    /// <summary>
    /// Skipped while HelperCache.BasixEditorActivo is set. C toggles cursor visibility, but when
    /// menus are shown it only does so while the system cursor is hidden. Arrows move at speed
    /// units per second (2, or 4 with Shift); with Control, Up and Down move along local up instead
    /// of forward.
    /// </summary>
    public void UpdateCursorKeys()
    {
        if (!HelperCache.BasixEditorActivo)
        {

            if ((!HelperCache.MenusVisibles && InputPTW.GetKeyDown(KeyCode.C, "", false, true)) || (HelperCache.MenusVisibles && InputPTW.GetKeyDown(KeyCode.C, "", false, true) && !UnityEngine.Cursor.visible))
            {


                CursorPTW.visible= !CursorPTW.visible;

            }
            var multiplicador = speed;
            if (InputPTW.Shift)
                multiplicador *= 2;

            if (InputPTW.Arrow_Right)
                TransformadaParaMover.position += TransformadaParaMover.right * multiplicador * Time.deltaTime; ;
            if (InputPTW.Arrow_Left)
                TransformadaParaMover.position -= TransformadaParaMover.right * multiplicador * Time.deltaTime;

            if (InputPTW.Arrow_Up && InputPTW.Control)
                TransformadaParaMover.position += TransformadaParaMover.up * multiplicador * Time.deltaTime;
            else if (InputPTW.Arrow_Up)
                TransformadaParaMover.position += TransformadaParaMover.forward * multiplicador * Time.deltaTime;

            if (InputPTW.Arrow_Down && InputPTW.Control)
                TransformadaParaMover.position += TransformadaParaMover.up * -1 * multiplicador * Time.deltaTime;
            else if (InputPTW.Arrow_Down)
                TransformadaParaMover.position -= TransformadaParaMover.forward * multiplicador * Time.deltaTime;
        }
    }
    /// <summary>
    /// Alternative input path that acts only when AutoSpeed is set. Gestures start on button-down
    /// frames, and mouseOrigin is sampled only then. Deltas are therefore measured from where the
    /// drag began, so the speed grows with drag distance. Pan moves in world space and follows the
    /// mouse rather than opposing it.
    /// </summary>
    void UpdatePlaymode()
    {
        RefreshRateDelta += Time.deltaTime;
        if (AutoSpeed)
        {
            UpdateCursorKeys();
            turnSpeed = 5f;
            panSpeed = 1f;
            zoomSpeedWheel = 0.15f;
            zoomSpeedSmooth = 1f;

            if (Camara == null)
                Camara = Camera.main;

            if (Disabled)
                return;
            if (Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(0))
            {
                mouseOrigin = Input.mousePosition;
                isRotating = true;
            }
            if (Input.GetMouseButtonUp(0))
            {

            }
            if (Input.GetMouseButtonDown(2) && Input.touchCount != 3)
            {
                mouseOrigin = Input.mousePosition;
                isPanning = true;
            }
            if ((Input.GetMouseButtonDown(1) && Input.GetMouseButtonDown(0)) || ((Input.GetMouseButton(1) && Input.GetMouseButtonDown(0)) ||
                (Input.GetMouseButtonDown(1) && Input.GetMouseButton(0))))
            {
                mouseOrigin = Input.mousePosition;
                isZooming = true;
            }

            if (!Input.GetMouseButton(1) || Input.GetMouseButton(0))
                isRotating = false;

            if (!Input.GetMouseButton(2))
                isPanning = false;

            if (!Input.GetMouseButton(1) || !Input.GetMouseButton(0))
                isZooming = false;
            // With menus visible and throttling enabled, a tick is dropped and the counter reset
            // whenever more than RefreshRate seconds have built up.
            if (HelperCache.MenusVisibles)
            {
                if (RefreshRateDelta > RefreshRate && RefresRateEnabled)
                {

                    RefreshRateDelta = 0;
                    return;
                }
            }


            if (isRotating)
            { // orbit camera around 
                Vector3 pos = Camara.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
                TransformadaParaMover.RotateAround(TransformadaParaMover.position, TransformadaParaMover.right, -pos.y * turnSpeedPlayMode);
                TransformadaParaMover.RotateAround(TransformadaParaMover.position, Vector3.up, pos.x * turnSpeedPlayMode);

            }
            if (isPanning)
            {
                // translate position (truck and pedestal camera) 
                Vector3 pos = Camara.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
                Vector3 move = new Vector3(pos.x * panSpeed * PanSpeedMultiplicador, pos.y * panSpeed * PanSpeedMultiplicador, 0);
                TransformadaParaMover.Translate(move, Space.World);
            }

            if (isZooming)
            {
                // push position ( zoom in / zoom out camera ) 
                Vector3 pos = Camara.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
                Vector3 move = pos.y * zoomSpeedSmoothPlayMode * TransformadaParaMover.forward;
                TransformadaParaMover.Translate(move, Space.World);
            }


        }
    }

    /// <summary>
    /// Toggles the GameObject, this component and the camera together. Camara must already be
    /// assigned.
    /// </summary>
    public void SetActive(bool valor)
    {
        gameObject.SetActive(valor);
        enabled = valor;
        Camara.enabled = valor;
    }

    /// <summary>
    /// Plans a seek toward Objeto. The goal point comes from PuntoMasCercano, given the object
    /// position, the camera position and bounds. The object is lifted by bounds.extents.y so LookAt
    /// aims at its mid-height, the rotation is captured, then the object and camera are restored.
    /// The duration is TiempoAnimacion × 1.5 + (distance mod 10) × 0.15: with 1.5 and 23 units,
    /// that is 2.25 + 0.45 = 2.7 s.
    /// </summary>
    public void EncontrarObjeto(Bounds bounds, GameObject Objeto)
    {
        BuscandoObjeto_FromPosition = Camara.transform.position;
        var objetoPosition = Objeto.transform.position;
        ObjetoAbuscar = Objeto;
        var PuntoainspeccionaralejadodelSuelo = Objeto.transform.position;

        BuscandoObjeto_ToPosition = PuntoainspeccionaralejadodelSuelo.PuntoMasCercano(Camara.transform.position, bounds);

        Objeto.transform.position = PuntoainspeccionaralejadodelSuelo + Vector3.up * bounds.extents.y;

        BuscandoObjeto_FromRotacion = Camara.transform.rotation;

        Camara.transform.position = BuscandoObjeto_ToPosition;
        Camara.transform.LookAt(Objeto.transform);
        BuscandoObjeto_ToRotacion = Camara.transform.rotation;
        Objeto.transform.position = objetoPosition;

        Camara.transform.position = BuscandoObjeto_FromPosition;
        Camara.transform.rotation = BuscandoObjeto_FromRotacion;

        BuscandoObjeto_Distancia = Vector3.Distance(BuscandoObjeto_FromPosition, BuscandoObjeto_ToPosition);
        BuscandoObjeto_bounds = bounds;
        // The modulo makes the extra time repeat every 10 units, so 30 units adds nothing and 29
        // adds 1.35 s.
        var distanciatotal = TiempoAnimacion * 1.5f + BuscandoObjeto_Distancia % 10 * 0.15f;

        BuscandoObjeto = true;
        SetEnabled(true);
        // BuscandoObjeto is set before SetEnabled, so the component is forced on. The tween's
        // uniqueId is kept for CancelEncontrarObjeto.
        IDTweenEncontrarObjeto = LeanTween.value(this.gameObject, BuscandoObjeto_Update, 0, 1, distanciatotal).setEase(BuscandoObjeto_TeewnType).setOnComplete(BuscandoObjeto_Fin).uniqueId;

    }

    /// <summary>
    /// Older seek planner. The goal comes from ColliderExtensions.ProyectarenlaLinea, given a point
    /// two bounds-magnitudes behind the object, a point raised by bounds.center.y, and the camera
    /// position. It uses the same duration formula and does not store the tween id.
    /// </summary>
    public void EncontrarObjeto_OLD(Bounds bounds, GameObject Objeto)
    {

        BuscandoObjeto_FromPosition = Camara.transform.position;
        var objetoPosition = Objeto.transform.position;
        ObjetoAbuscar = Objeto;
        var PuntoainspeccionarPrefijado = Objeto.transform.position - Objeto.transform.forward * bounds.extents.magnitude * 2;

        var PuntoainspeccionaralejadodelSuelo = Objeto.transform.position + Vector3.up * bounds.center.y;

        BuscandoObjeto_ToPosition = ColliderExtensions.ProyectarenlaLinea(PuntoainspeccionarPrefijado, PuntoainspeccionaralejadodelSuelo, Camara.transform.position);

        Objeto.transform.position = objetoPosition + Vector3.up * bounds.center.y;

        BuscandoObjeto_FromRotacion = Camara.transform.rotation;

        Camara.transform.position = BuscandoObjeto_ToPosition;
        Camara.transform.LookAt(Objeto.transform);
        BuscandoObjeto_ToRotacion = Camara.transform.rotation;

        Camara.transform.position = BuscandoObjeto_FromPosition;
        Camara.transform.rotation = BuscandoObjeto_FromRotacion;

        BuscandoObjeto_Distancia = Vector3.Distance(BuscandoObjeto_FromPosition, BuscandoObjeto_ToPosition);
        BuscandoObjeto_bounds = bounds;
        var distanciatotal = TiempoAnimacion * 1.5f + BuscandoObjeto_Distancia % 10 * 0.15f;

        BuscandoObjeto = true;
        SetEnabled(true);
        LeanTween.value(this.gameObject, BuscandoObjeto_Update, 0, 1, distanciatotal).setEase(BuscandoObjeto_TeewnType).setOnComplete(BuscandoObjeto_Fin);

    }

    /// <summary>
    /// Acts only while a seek is running, so repeated calls during normal input cost nothing.
    /// </summary>
    public void CancelEncontrarObjeto()
    {
        if (BuscandoObjeto)
        {
            BuscandoObjeto = false;
            LeanTween.cancel(this.gameObject, IDTweenEncontrarObjeto);
            IDTweenEncontrarObjeto = -1;
        }

    }

    /// <summary>
    /// Empty completion callback. Nothing here clears BuscandoObjeto, so SetEnabled(false) keeps
    /// being overridden until CancelEncontrarObjeto runs.
    /// </summary>
    void BuscandoObjeto_Fin()
    {

    }
    void BuscandoObjeto_Fin1()
    {
    }
    /// <summary>
    /// Moves along a lifted arc. The height offset (1 - t) × AlturaMaximaEncontrarCamara ×
    /// distance, capped at 50, shrinks to 0 at t = 1, so the camera lands exactly on the goal. With
    /// 10, distance 3 and t = 0.5, the offset is 15, and the camera sits halfway to a point 15
    /// above the goal.
    /// </summary>
    void BuscandoObjeto_Update(float t)
    {
        float Mt = (1f - t) * AlturaMaximaEncontrarCamara * BuscandoObjeto_Distancia;
        var AlturaEncontrarObjeto = BuscandoObjeto_ToPosition + Vector3.up * (Mt > 50 ? 50 : Mt);

        Camara.transform.position = Vector3.Lerp(BuscandoObjeto_FromPosition, AlturaEncontrarObjeto, t);
        if (UpdateRotation)
        {



            // Rotation is blended only while UpdateRotation is set; otherwise the camera keeps its
            // current orientation.
            Camara.transform.rotation = Quaternion.Lerp(BuscandoObjeto_FromRotacion, BuscandoObjeto_ToRotacion, t);
        }
    }


    /// <summary>
    /// Copies the position and only the yaw, so pitch and roll are zeroed.
    /// </summary>
    public void SetPosition(Transform position)
    {
        gameObject.transform.position = position.position;
        gameObject.transform.eulerAngles = new Vector3(0, position.eulerAngles.y, 0);
    }

    /// <summary>
    /// Reactivates everything and detaches from any parent, placing the camera at the scene root.
    /// </summary>
    public void ExitPlayMode()
    {
        SetActive(true);
        gameObject.transform.SetParent(null);
    }

    /// <summary>
    /// Assumes an AuraCamera component on the same GameObject.
    /// </summary>
    public void EnterPlayMode()
    {
        GetComponent<AuraCamera>().enabled =true;
    }
}
