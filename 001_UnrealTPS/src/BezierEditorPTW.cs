using PorralCore;
using RTEditor_V12;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


#if false // second copy of TipoCurvaBezier; TipoCurvaBezier is built from 001_UnrealTPS/src/Enumeraciones_Estaticos_Interfaces.cs
public enum TipoCurvaBezier
{
    Road,
    CerradayRedonda,
    CerradayRectangular,
    AbiertayRedonda,
    AbiertayRectangular,
}
#endif

public class BezierEditorPTW : MonoBehaviour
{
    public float _gizmoBaseScale = 0.77f;
    public float _axisLength = 5f;
    public float _arrowConeRadius = 0.4f;
    public float _arrowConeLength = 1.19f;
    public List<string> Undo = new List<string>();
    public List<string> Redo = new List<string>();
    // The curve each snapshot in Undo and Redo was taken from, at the same index.
    private List<BezierCurveController> UndoCurvas = new List<BezierCurveController>();
    private List<BezierCurveController> RedoCurvas = new List<BezierCurveController>();
    /// <summary>
    /// Preset curve definitions fed to BezierCurveController.FromXML; each point carries a
    /// position, two control vectors and per-point values.
    /// </summary>
    private string CurvaCerradayRedondaXML = "<Curva><Puntos><point><p>0.3973808,0.3497646,0</p><pc1>2.232437,-0.07728577,0</pc1><pc2>-2.232437,0.07728577,0</pc2><SC>10</SC><TSP>0</TSP></point><point><p>0.6416218,-0.1530547,0</p><pc1>1.98,0.02,0</pc1><pc2>-1.735,-0.01,0</pc2><SC>10</SC><TSP>0</TSP></point><point><p>0.1372101,-0.153547,0</p><pc1>-3.070488,0.009994507,0</pc1><pc2>3.070488,-0.009994507,0</pc2><SC>10</SC><TSP>0</TSP></point><point><p>0.3973808,0.3497646,0</p><pc1>1.80109,-0.04192352,0</pc1><pc2>-1.80109,0.04192352,0</pc2><SC>10</SC><TSP>0</TSP></point></Puntos><Tipo>0</Tipo><XY>1</XY><Nombre>Curve Shape_435</Nombre></Curva>";
    private string CurvaCerradayRectangularXML = "<Curva><Puntos><point><p>0.3973808,0.3497646,0</p><pc1>2.232437,-0.07728577,0</pc1><pc2>-2.232437,0.07728577,0</pc2><SC>10</SC><TSP>1</TSP></point><point><p>0.6416218,-0.1530547,0</p><pc1>1.98,0.02,0</pc1><pc2>-1.735,-0.01,0</pc2><SC>10</SC><TSP>1</TSP></point><point><p>0.1372101,-0.153547,0</p><pc1>-3.070488,0.009994507,0</pc1><pc2>3.070488,-0.009994507,0</pc2><SC>10</SC><TSP>1</TSP></point><point><p>0.3973808,0.3497646,0</p><pc1>1.80109,-0.04192352,0</pc1><pc2>-1.80109,0.04192352,0</pc2><SC>10</SC><TSP>1</TSP></point></Puntos><Tipo>0</Tipo><XY>1</XY><Nombre>Curve Shape_435</Nombre></Curva>";
    private string AbiertayRedondaXML = "<Curva><Puntos><point><p>0.25,0.3497524,0</p><pc1>2.232437,-0.07728577,0</pc1><pc2>-2.232437,0.07728577,0</pc2><SC>10</SC></point><point><p>0.2568483,-0.1535454,0</p><pc1>-3.070488,0.009994507,0</pc1><pc2>3.070488,-0.009994507,0</pc2><SC>10</SC></point></Puntos><Tipo>3</Tipo><XY>1</XY><Nombre>Curve Shape_435</Nombre></Curva>";
    private string AbiertayRectangularXML = "<Curva><Puntos><point><p>0.25,0.3497524,0</p><pc1>2.232437,-0.07728577,0</pc1><pc2>-2.232437,0.07728577,0</pc2><SC>10</SC></point><point><p>0.2568483,-0.1535454,0</p><pc1>-3.070488,0.009994507,0</pc1><pc2>3.070488,-0.009994507,0</pc2><SC>10</SC></point><point><p>0.25,0.3497524,0</p><pc1>1.80109,-0.04192352,0</pc1><pc2>-1.80109,0.04192352,0</pc2><SC>10</SC></point></Puntos><Tipo>0</Tipo><XY>1</XY><Nombre>Curve Shape_435</Nombre></Curva>";
    public Camera _camera;
    public Transform _cameraTransform;
    public GameObject SegmentoSeleccionadoItem;
    public List<SplinePointPTWController> SegmentosSeleccionados = new List<SplinePointPTWController>();
    public List<BezierCurveController> Curvas = new List<BezierCurveController>();
    public PanelCotaBezierController PanelCotaBezier;
    public Button UndoBoton;
    public Button RedoBoton;
    public float AnchoLinea = 0.01f;
    public bool ActualizarXML = false;
    public List<BezierPointDrag> Seleccionados;
    public RuntimeEditorApplicationV12 RuntimeEditor;
    public EditorObjectSelection_V12 EditorObjectSelection;
    public EditorGizmoSystem_V12 EditorGizmoSystem;
    public EditorCamera_V12 EditorCamera_V12;
    public string CurvaXML;
    private Vector3 InitCam;   // Store initial camera position
    [HideInInspector]
    public Camera Camara;
    public MoveCamaraOrtografica MoveCamaraOrtografica;
    public Material MaterialLineRenderer;
    public Material LineRendererSegmentoSeleccionadoMaterial;
    public SplinePointPTWController SplinePointITEM;
    public GameObject CurvaDragITEM;
    public GameObject LabelAreaItem;
    public delegate void BezierModificado(BezierCurveController Curva);
    public event BezierModificado BezierModificadoEvent;
    public delegate void BeziersSeleccionado(BezierCurveController Curva);
    public event BeziersSeleccionado BeziersSeleccionadoEvent;
    public delegate void BeziersPointSeleccionado(List<SplinePointPTWController> PuntosSeleccionados, BezierCurveController Curva);
    public event BeziersPointSeleccionado BeziersPointsSeleccionadoEvent;
    public delegate void BeziersCurvaIniciada(BezierCurveController Curva);
    public event BeziersCurvaIniciada BeziersCurvaIniciadaEvent;
    public delegate void BeziersDrawCurve(BezierCurveController Curva);
    public event BeziersDrawCurve BeziersDrawCurveEvent;


    private BezierCurveController _curva;
    public delegate void FinAnimacionCamaraMoveCamera(GizmoRotacionTipo gizmo);
    public event FinAnimacionCamaraMoveCamera FinAnimacionCamaraMoveCamera_Event;
    private GameObjectDragAndDrop GameObjectDragAndDrop;
    public float AnguloCamaraRespectoCurvaSeleccionada = 0;
    public float opp, hyp, prop;
    private Vector3 InicioCurvaOffset;
    private bool RuntimeEditorUseUnityColliders;
    private bool EditorObjectSelectionObjectSelectionSettingsCanClickSelect;
    /// <summary>
    /// Moves the runtime gizmo back onto the current selection after points or curves have been
    /// moved from code.
    /// </summary>
    public void UpdatePositionRuntimeGizmos()
    {
        EditorGizmoSystem.EstablishActiveGizmoPosition();
    }

    /// <summary>
    /// The active curve. Setting a different curve hides the previous one's active state, shows the
    /// new one, raises BeziersSeleccionadoEvent and forces the editor camera to recompute object
    /// visibility.
    /// </summary>
    public BezierCurveController Curva
    {
        get
        {
            return _curva;
        }
        set
        {
            if (_curva != value && _curva != null)
            {
                _curva.SetActive(false);
            }
            _curva = value;
            _curva.SetActive(true);
            if (BeziersSeleccionadoEvent != null)
                BeziersSeleccionadoEvent(_curva);
            SetObjectVisibilityDirty();
        }
    }
    public bool Activo { get { return gameObject.activeInHierarchy; } }
    /// <summary>
    /// Takes the camera from the drag-and-drop component and remembers its starting position, which
    /// ResetCamPosition goes back to.
    /// </summary>
    void Awake()
    {
        GameObjectDragAndDrop = GetComponent<GameObjectDragAndDrop>();
        Camara = GameObjectDragAndDrop.Camera;
        MoveCamaraOrtografica = Camara.GetComponent<MoveCamaraOrtografica>();
        GameObjectDragAndDrop.GizmoArrastradoEvent += GameObjectDragAndDrop_GizmoArrastradoEvent;
        GameObjectDragAndDrop.GizmoSeleccionadoEvent += GameObjectDragAndDrop_GizmoSeleccionadoEvent;
        MoveCamaraOrtografica.FinAnimacionCamaraMoveCamera_Event += MoveCamaraOrtografica_FinAnimacionCamaraMoveCamera_Event;
        InitCam = GameObjectDragAndDrop.Camera.transform.position;
    }
    /// <summary>
    /// Turning the object off also runs OnDisable, which clears the undo and redo history.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        RegistrarEventos(false);
    }
    void OnDestroy()
    {
        GameObjectDragAndDrop.GizmoArrastradoEvent -= GameObjectDragAndDrop_GizmoArrastradoEvent;
        GameObjectDragAndDrop.GizmoSeleccionadoEvent -= GameObjectDragAndDrop_GizmoSeleccionadoEvent;
        MoveCamaraOrtografica.FinAnimacionCamaraMoveCamera_Event -= MoveCamaraOrtografica_FinAnimacionCamaraMoveCamera_Event;

    }

    private void MoveCamaraOrtografica_FinAnimacionCamaraMoveCamera_Event(GizmoRotacionTipo gizmo)
    {
        if (FinAnimacionCamaraMoveCamera_Event != null)
        {
            FinAnimacionCamaraMoveCamera_Event(gizmo);
        }
    }

    /// <summary>
    /// A click on a curve drag handle clears the selected point, while a click on a point records
    /// it as selected, before Curva switches. The undo snapshot is taken right after the switch, so
    /// it holds the state from before the drag that follows.
    /// </summary>
    private void GameObjectDragAndDrop_GizmoSeleccionadoEvent(MonoBehaviour Gizmo)
    {
        if (Gizmo.GetType() == typeof(BezierCurveController))
        {
            Curva.PuntoSeleccionado = null;
            Curva = (BezierCurveController)Gizmo;
        }
        else
        {
            Curva.PuntoSeleccionado = (SplinePointPTWController)Gizmo;
            Curva = ((SplinePointPTWController)Gizmo).Curva;
        }
        AddUndo(Curva);
        LineaActualizada(true, true);
    }

    /// <summary>
    /// Runs while a handle is dragged. The curve is redrawn and the modified event raised on every
    /// call, so listeners see the live shape.
    /// </summary>
    private void GameObjectDragAndDrop_GizmoArrastradoEvent(MonoBehaviour Gizmo)
    {
        if (Gizmo.GetType() == typeof(BezierCurveController))
        {
            Curva = (BezierCurveController)Gizmo;
        }
        else
        {
            Curva = ((SplinePointPTWController)Gizmo).Curva;
        }
        LineaActualizada(true, true);
        EditorGizmoSystem.EstablishActiveGizmoPosition();
        // When the button was not pressed this frame, the next selection update is cancelled so
        // that releasing the drag does not change what is selected.
        if (!Input.GetMouseButtonDown(0))
        {
            EditorObjectSelection.CancelNextUpdate = true;
        }
    }

    /// <summary>
    /// The camera view buttons centre on the active curve's drag handle. With no curve they pass
    /// the camera's own forward vector instead.
    /// </summary>
    public void RearCam_Click()
    {
        if (Curva != null)
        {
            MoveCamaraOrtografica.RearCam(Curva.DragCurve.gameObject.transform.position);
        }
        else
        {
            MoveCamaraOrtografica.RearCam(MoveCamaraOrtografica.transform.forward);
        }
    }
    public void DownCam_Click()
    {
        if (Curva != null)
        {
            MoveCamaraOrtografica.DonwCam(Curva.DragCurve.gameObject.transform.position);
        }
        else
        {
            MoveCamaraOrtografica.DonwCam(MoveCamaraOrtografica.transform.forward);
        }
    }
    public void LeftCam_Click()
    {
        if (Curva != null)
        {
            MoveCamaraOrtografica.LeftCam(Curva.DragCurve.gameObject.transform.position);
        }
        else
        {
            MoveCamaraOrtografica.LeftCam(MoveCamaraOrtografica.transform.forward);
        }
    }
    public void TopCam_Click()
    {
        if (Curva != null)
        {
            MoveCamaraOrtografica.TopCam(Curva.DragCurve.gameObject.transform.position);
        }
        else
        {
            MoveCamaraOrtografica.TopCam(MoveCamaraOrtografica.transform.forward);
        }

    }
    public void RigthCam_Click()
    {
        if (Curva != null)
        {
            MoveCamaraOrtografica.RightCam(Curva.DragCurve.gameObject.transform.position);
        }
        else
        {
            MoveCamaraOrtografica.RightCam(MoveCamaraOrtografica.transform.forward);
        }
    }
    public void FinAnimacion(GizmoRotacionTipo GizmoSeleccionadoTipoOver)
    {

    }
    public void FrontalCam_Click()
    {
        if (Curva != null)
        {
            MoveCamaraOrtografica.FrontalCam(Curva.DragCurve.gameObject.transform.position);
        }
        else
        {
            MoveCamaraOrtografica.FrontalCam(MoveCamaraOrtografica.transform.forward);
        }
    }

    /// <summary>
    /// Editor and gizmo events are only listened to while this editor is active.
    /// </summary>
    void OnEnable()
    {
        RegistrarEventos(true);
    }
    /// <summary>
    /// Undo and redo snapshots belong to one editing session and are dropped whenever the editor is
    /// turned off.
    /// </summary>
    void OnDisable()
    {
        RegistrarEventos(false);
        Undo.Clear();
        Redo.Clear();
        UndoCurvas.Clear();
        RedoCurvas.Clear();
        UndoBoton.interactable = false;
        RedoBoton.interactable = false;
    }
    /// <summary>
    /// With true, it subscribes to selection and gizmo events, stores the runtime editor's collider
    /// and click-select settings, then forces both on so points can be picked by their colliders.
    /// With false, it restores the stored settings, shows all three translation axes again and
    /// unsubscribes.
    /// </summary>
    public void RegistrarEventos(bool valor)
    {
        if (valor)
        {
            RuntimeEditor.gameObject.SetActive(true);
            EditorObjectSelection.SelectionChanged += EditorObjectSelection_SelectionChanged;
            EditorObjectSelection.SelectionDeleted += EditorObjectSelection_SelectionDeleted;
            EditorObjectSelection.SelectionDeleted_Before += EditorObjectSelection_SelectionDeleted_Before;
            EditorObjectSelection.MultiSelectionStartPTWEvent += EditorObjectSelection_MultiSelectionStartPTWEvent;
            EditorObjectSelection.MultiSelectionEndPTW_Event += EditorObjectSelection_MultiSelectionEndPTW_Event;

            EditorGizmoSystem.OnEnableGizmoEvent += EditorGizmoSystem_OnEnableGizmoEvent;
            EditorGizmoSystem.OnDisableGizmoEvent += EditorGizmoSystem_OnDisableGizmoEvent;
            EditorGizmoSystem.PostselectionChangeEvent += EditorGizmoSystem_PostselectionChangeEvent;

            EditorGizmoSystem.TranslationGizmo.GizmoDragUpdate += Gizmo_Translation_DragUpdate;
            EditorGizmoSystem.TranslationGizmo.GizmoDragEnd += Gizmo_Translation_DragEnd;
            EditorGizmoSystem.TranslationGizmo.GizmoDragStart += Gizmo_Translation_DragStart;
            EditorGizmoSystem.TranslationGizmo.GizmoUndoEvent += Gizmo_Translation_UndoEvent;
            EditorGizmoSystem.TranslationGizmo.TraslacionModificada += Gizmo_Translation_TraslacionModificada;

            EditorGizmoSystem.RotationGizmo.RotacionModificadaEvent += Gizmo_Rotation_RotacionModificadaEvent;
            EditorGizmoSystem.RotationGizmo.GizmoUndoEvent += Gizmo_Rotation_GizmoUndoEvent;
            EditorGizmoSystem.RotationGizmo.GizmoDragStart += Gizmo_Rotation_GizmoDragStart;
            EditorGizmoSystem.RotationGizmo.GizmoDragEnd += Gizmo_Rotation_GizmoDragEnd;

            EditorGizmoSystem.ScaleGizmo.EscalaModificadaEvent += Gizmo_Scale_EscalaModificadaEvent;
            EditorGizmoSystem.ScaleGizmo.GizmoDragEnd += Gizmo_Scale_GizmoDragEnd;
            EditorGizmoSystem.ScaleGizmo.GizmoDragStart += Gizmo_Scale_GizmoDragStart;
            EditorGizmoSystem.ScaleGizmo.GizmoUndoEvent += Gizmo_Scale_GizmoUndoEvent;

            EditorGizmoSystem.VolumeScaleGizmo.HandleSeleccionadoEvent += VolumeScaleGizmo_HandleSeleccionadoEvent;
            EditorGizmoSystem.VolumeScaleGizmo.SizeModificadaEvent += VolumeScaleGizmo_SizeModificadaEvent;
            EditorGizmoSystem.ActiveGizmoTypeChanged += EditorGizmoSystem_ActiveGizmoTypeChanged;


            // The settings must be stored before they are overwritten, or the false branch would
            // restore the forced values.
            RuntimeEditorUseUnityColliders = RuntimeEditor.UseUnityColliders;
            EditorObjectSelectionObjectSelectionSettingsCanClickSelect = EditorObjectSelection.ObjectSelectionSettings.CanClickSelect;


            RuntimeEditor.UseUnityColliders = true;
            EditorObjectSelection.ObjectSelectionSettings.CanClickSelect = true;
        }
        else
        {
            RuntimeEditor.UseUnityColliders = RuntimeEditorUseUnityColliders;
            EditorObjectSelection.ObjectSelectionSettings.CanClickSelect = EditorObjectSelectionObjectSelectionSettingsCanClickSelect;


            // An axis may have been hidden for XY-only curves, so all three are shown again before
            // the gizmo is handed back.
            EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(true, 0);
            EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(true, 1);
            EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(true, 2);

            EditorObjectSelection.SelectionChanged -= EditorObjectSelection_SelectionChanged;
            EditorObjectSelection.SelectionDeleted -= EditorObjectSelection_SelectionDeleted;
            EditorObjectSelection.SelectionDeleted_Before -= EditorObjectSelection_SelectionDeleted_Before;
            EditorObjectSelection.MultiSelectionStartPTWEvent -= EditorObjectSelection_MultiSelectionStartPTWEvent;
            EditorObjectSelection.MultiSelectionEndPTW_Event -= EditorObjectSelection_MultiSelectionEndPTW_Event;

            EditorGizmoSystem.OnEnableGizmoEvent -= EditorGizmoSystem_OnEnableGizmoEvent;
            EditorGizmoSystem.OnDisableGizmoEvent -= EditorGizmoSystem_OnDisableGizmoEvent;
            EditorGizmoSystem.PostselectionChangeEvent -= EditorGizmoSystem_PostselectionChangeEvent;

            EditorGizmoSystem.TranslationGizmo.GizmoDragUpdate -= Gizmo_Translation_DragUpdate;
            EditorGizmoSystem.TranslationGizmo.GizmoDragEnd -= Gizmo_Translation_DragEnd;
            EditorGizmoSystem.TranslationGizmo.GizmoDragStart -= Gizmo_Translation_DragStart;
            EditorGizmoSystem.TranslationGizmo.GizmoUndoEvent -= Gizmo_Translation_UndoEvent;
            EditorGizmoSystem.TranslationGizmo.TraslacionModificada -= Gizmo_Translation_TraslacionModificada;


            EditorGizmoSystem.RotationGizmo.RotacionModificadaEvent -= Gizmo_Rotation_RotacionModificadaEvent;
            EditorGizmoSystem.RotationGizmo.GizmoUndoEvent -= Gizmo_Rotation_GizmoUndoEvent;
            EditorGizmoSystem.RotationGizmo.GizmoDragStart -= Gizmo_Rotation_GizmoDragStart;
            EditorGizmoSystem.RotationGizmo.GizmoDragEnd -= Gizmo_Rotation_GizmoDragEnd;

            EditorGizmoSystem.ScaleGizmo.EscalaModificadaEvent -= Gizmo_Scale_EscalaModificadaEvent;
            EditorGizmoSystem.ScaleGizmo.GizmoDragEnd -= Gizmo_Scale_GizmoDragEnd;
            EditorGizmoSystem.ScaleGizmo.GizmoDragStart -= Gizmo_Scale_GizmoDragStart;
            EditorGizmoSystem.ScaleGizmo.GizmoUndoEvent -= Gizmo_Scale_GizmoUndoEvent;


            EditorGizmoSystem.VolumeScaleGizmo.HandleSeleccionadoEvent -= VolumeScaleGizmo_HandleSeleccionadoEvent;
            EditorGizmoSystem.VolumeScaleGizmo.SizeModificadaEvent -= VolumeScaleGizmo_SizeModificadaEvent;
            EditorGizmoSystem.ActiveGizmoTypeChanged -= EditorGizmoSystem_ActiveGizmoTypeChanged;
        }
    }

    /// <summary>
    /// Replaces the whole selection with this one point.
    /// </summary>
    public void SeleccionarPunto(SplinePointPTWController point)
    {
        List<GameObject> objects = new List<GameObject>();
        objects.Add(point.gameObject);
        EditorObjectSelection.SetSelectedObjects(objects, true, false);
    }

    private void EditorGizmoSystem_ActiveGizmoTypeChanged(GizmoType newGizmoType)
    {
    }

    private void VolumeScaleGizmo_HandleSeleccionadoEvent(VolumeScaleGizmo_V12.DragStartData DragStartData)
    {

    }

    private void VolumeScaleGizmo_SizeModificadaEvent(Vector3 LocalPosition_Old, Vector3 LocalPosition_new, Vector3 LocalScale_Old, Vector3 LocalScale_new, VolumeScaleGizmo_V12.DragStartData DragStartData)
    {

    }

    private void Gizmo_Scale_GizmoUndoEvent(Transform Transform, List<GameObject> ObjetosControlados)
    {

    }

    /// <summary>
    /// A snapshot of every curve touched by the selection is taken before the drag changes
    /// anything.
    /// </summary>
    private void Gizmo_Scale_GizmoDragStart(Gizmo gizmo)
    {
        CrearUndoCurvasSeleccionadas();
    }

    /// <summary>
    /// The scale gizmo scales the handle objects themselves. Their scale is reset to OriginalScale
    /// afterwards, so the markers keep their size while the curve keeps the new shape.
    /// </summary>
    private void Gizmo_Scale_GizmoDragEnd(Gizmo gizmo)
    {
        for (int i = 0, length = Seleccionados.Count; i < length; i++)
        {
            Seleccionados[i].transform.localScale = Seleccionados[i].OriginalScale;
        }

        DrawCurvas(true);
        UpdateCurva(true);
    }

    private void Gizmo_Scale_EscalaModificadaEvent(List<EscalaModificadaArgumentos> Modificados)
    {
        DrawCurvas(true);
        UpdateCurva(true);
    }

    private void Gizmo_Rotation_GizmoDragEnd(Gizmo gizmo)
    {
    }

    private void Gizmo_Rotation_GizmoDragStart(Gizmo gizmo)
    {
        CrearUndoCurvasSeleccionadas();
    }

    private void Gizmo_Rotation_GizmoUndoEvent(Transform Transform, List<GameObject> ObjetosControlados)
    {

    }

    private void Gizmo_Rotation_RotacionModificadaEvent(List<RotacionmodificadaArgumentos> Rotaciones)
    {
        DrawCurvas(true);
        UpdateCurva(true);
    }

    private void Gizmo_Translation_TraslacionModificada(List<TraslacionmodificadaArgumentos> Traslaciones)
    {
    }

    private void Gizmo_Translation_UndoEvent(Transform Transform, List<GameObject> ObjetosControlados)
    {

    }

    /// <summary>
    /// When the only selection is a curve drag handle, the handle is unparented so that moving it
    /// does not move itself through the curve. Its start position is kept for the drag deltas.
    /// </summary>
    private void Gizmo_Translation_DragStart(Gizmo gizmo)
    {
        if (Seleccionados.Count == 1)
        {
            BezierCurveDrag BezierCurveDrag = Seleccionados[0].GetComponent<BezierCurveDrag>();
            if (BezierCurveDrag != null)
            {
                BezierCurveDrag.transform.SetParent(null);
                InicioCurvaOffset = BezierCurveDrag.transform.position;
            }
        }


        CrearUndoCurvasSeleccionadas();
    }

    /// <summary>
    /// Takes one undo snapshot per distinct curve, even when several of its points are selected.
    /// </summary>
    public void CrearUndoCurvasSeleccionadas()
    {
        List<BezierCurveController> CurvasSeleccionadas = new List<BezierCurveController>();
        int length = SegmentosSeleccionados.Count;
        for (int i = 0; i < length; i++)
        {
            CurvasSeleccionadas.AddIfnoExist(SegmentosSeleccionados[i].Curva);
        }
        length = CurvasSeleccionadas.Count;
        for (int i = 0; i < length; i++)
        {
            AddUndo(CurvasSeleccionadas[i]);
        }
    }

    /// <summary>
    /// The handle goes back under its curve after the drag, so later curve moves carry it along
    /// again.
    /// </summary>
    private void Gizmo_Translation_DragEnd(Gizmo gizmo)
    {
        if (Seleccionados.Count == 1)
        {
            BezierCurveDrag BezierCurveDrag = Seleccionados[0].GetComponent<BezierCurveDrag>();
            if (BezierCurveDrag != null)
            {
                BezierCurveDrag.transform.SetParent(BezierCurveDrag.Curva.transform);
            }
        }
        DrawCurvas(true);
        UpdateCurva(true);
    }

    /// <summary>
    /// Moves the curve by the same amount the detached handle moved since the last update. For
    /// example, with the last position at (1,0,0) and the handle now at (1.5,0,0), the curve moves
    /// by -((1,0,0)-(1.5,0,0)) = (+0.5,0,0) and the stored position becomes (1.5,0,0).
    /// </summary>
    private void Gizmo_Translation_DragUpdate(Gizmo gizmo)
    {
        if (Seleccionados.Count == 1)
        {
            BezierCurveDrag BezierCurveDrag = Seleccionados[0].GetComponent<BezierCurveDrag>();
            if (BezierCurveDrag != null)
            {
                BezierCurveDrag.Curva.transform.position -= InicioCurvaOffset - BezierCurveDrag.transform.position;
                InicioCurvaOffset = BezierCurveDrag.transform.position;
            }
        }
        // Redraws without updating the rotation axis while dragging. The axis is updated at drag
        // end.
        DrawCurvas(false);
    }

    public void Refresh()
    {
        DrawCurvas(false);
    }

    /// <summary>
    /// Redraws every curve, not only the active one.
    /// </summary>
    public void DrawCurvas(bool UpdateEjeRotacion)
    {
        int length = Curvas.Count;
        for (int i = 0; i < length; i++)
        {
            Curvas[i].DrawCurve(UpdateEjeRotacion);
        }
    }
    public void CurvaDibujada(BezierCurveController curva)
    {
        if (BeziersDrawCurveEvent != null)
            BeziersDrawCurveEvent(curva);
    }

    private void EditorGizmoSystem_PostselectionChangeEvent()
    {

    }

    /// <summary>
    /// The selection is only dropped when the gizmo was turned off by something other than a
    /// cancelled selection update.
    /// </summary>
    private void EditorGizmoSystem_OnDisableGizmoEvent()
    {
        if (!EditorObjectSelection.CancelNextUpdate)
        {
            DesseleccionarTodos(false);
        }
    }

    private void DesseleccionarTodos(bool v)
    {
    }

    private void EditorGizmoSystem_OnEnableGizmoEvent()
    {
        if (Seleccionados != null)
        {
            int count = Seleccionados.Count;
        }
    }

    private void EditorObjectSelection_MultiSelectionEndPTW_Event(List<GameObject> Seleccionados)
    {

    }

    private void EditorObjectSelection_MultiSelectionStartPTWEvent()
    {

    }

    private void EditorObjectSelection_SelectionDeleted(List<GameObject> deletedObjects, out bool Cancel)
    {
        Cancel = false;
    }

    /// <summary>
    /// Rejects the new object if it is not a point handle, or if it is a whole-object handle while
    /// other items are already selected. Whole-object handles are also removed from a
    /// multi-selection, so the gizmo only ever drives points in that case.
    /// </summary>
    private void EditorObjectSelection_SelectionChanged_Before(GameObject Objeto, out bool Cancel, ref List<GameObject> ElementosSeleccionados)
    {

        Cancel = false;
        if (Curva != null)
        {
            BezierPointDrag bezierPointDrag = Objeto.GetComponent<BezierPointDrag>();

            if (bezierPointDrag == null || (bezierPointDrag.VerticeObjetoEntero && ElementosSeleccionados.Count > 0))
            {
                Cancel = true;
                EditorGizmoSystem.EstablishActiveGizmoPosition();

            }
            // For XY-only curves, the axis named by EjeDesaparecido is hidden while single points
            // are moved, which keeps them in their plane. A whole-object handle keeps that axis.
            if (Curva.SoloXY && bezierPointDrag != null && !bezierPointDrag.VerticeObjetoEntero)
            {
                EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(false, Curva.EjeDesaparecido);
            }
            else
            {
                EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(true, Curva.EjeDesaparecido);
            }

            int count = ElementosSeleccionados.Count;
            if (count > 1)
            {

                List<GameObject> RemoveItems = new List<GameObject>();
                for (int i = 0; i < count; i++)
                {
                    var d = ElementosSeleccionados[i].GetComponent<BezierPointDrag>();
                    if (d != null && d.VerticeObjetoEntero)
                    {
                        RemoveItems.Add(ElementosSeleccionados[i]);
                        d.Seleccionado = false;
                    }
                }
                count = RemoveItems.Count;
                for (int i = 0; i < count; i++)
                {
                    ElementosSeleccionados.Remove(RemoveItems[i]);
                }
            }
            else if (count == 0 && bezierPointDrag != null && bezierPointDrag.VerticeObjetoEntero)
            {
                EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(true, 0);
                EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(true, 1);
                EditorGizmoSystem.TranslationGizmo.SetAxisVisibility(true, 2);
            }
        }
    }

    /// <summary>
    /// Only spline points go on to the editor's own delete. All other objects are taken out of the
    /// list so they survive, and each point removes itself from its curve through Delete.
    /// </summary>
    private void EditorObjectSelection_SelectionDeleted_Before(ref List<GameObject> deletedObjects, out bool Cancel)
    {
        List<GameObject> OtrosObjetos = new List<GameObject>();
        List<SplinePointPTWController> Delete = new List<SplinePointPTWController>();
        int count = deletedObjects.Count;
        for (int i = 0; i < count; i++)
        {
            var d = deletedObjects[i].GetComponent<SplinePointPTWController>();
            if (d == null)
            {
                OtrosObjetos.Add(deletedObjects[i]);
                continue;
            }
            Delete.Add(d);
        }
        count = OtrosObjetos.Count;
        for (int i = 0; i < count; i++)
        {
            deletedObjects.Remove(OtrosObjetos[i]);
        }
        count = Delete.Count;
        for (int i = 0; i < count; i++)
        {
            Delete[i].Delete();
        }
        Cancel = false;
    }
    /// <summary>
    /// Keeps only point handles in the selection and marks them as selected. The selection is
    /// written back with CancelSelectionChangeUntilNextUpdate set, so writing it back does not run
    /// this handler again.
    /// </summary>
    private void EditorObjectSelection_SelectionChanged(ObjectSelectionChangedEventArgs selectionChangedEventArgs)
    {
        if (EditorObjectSelection.CancelSelectionChangeUntilNextUpdate)
        {
            return;
        }
        List<GameObject> DeselectedObjects = selectionChangedEventArgs.DeselectedObjects;
        // Deselected handles are cleared before the early return, so emptying the selection still
        // removes their highlight.
        for (int i = 0; i < DeselectedObjects.Count; i++)
        {
            BezierPointDrag d1 = DeselectedObjects[i].GetComponent<BezierPointDrag>();
            if (d1 != null)
            {
                d1.Seleccionado = false;
            }
        }
        if (selectionChangedEventArgs.SelectedObjects.Count == 0)
        {
            return;
        }

        List<GameObject> list;


        list = selectionChangedEventArgs.SelectedObjects;

        //Ahora Seleccinamos los puntos
        Seleccionados = new List<BezierPointDrag>();
        SegmentosSeleccionados = new List<SplinePointPTWController>();
        int count2 = list.Count;
        for (int i = 0; i < count2; i++)
        {
            BezierPointDrag d2 = list[i].GetComponent<BezierPointDrag>();
            if (d2 != null)
            {
                d2.Seleccionado = true;
                Seleccionados.Add(d2);
                // After the loop, this holds the last handle in selection order, and AlingVertices
                // uses it as the reference.
                UltimoVerticeSeleccionado = d2;
            }
        }
        count2 = Seleccionados.Count;
        // Handles that hang under a spline point are reported as that point, counted once each.
        VerticesSeleccionados = new List<SplinePointPTWController>();
        for (int i = 0; i < count2; i++)
        {
            if (Seleccionados[i].Padre != null && Seleccionados[i].Padre.GetComponent<SplinePointPTWController>())
            {
                VerticesSeleccionados.AddIfnoExist(Seleccionados[i].Padre.GetComponent<SplinePointPTWController>());
            }
        }

        count2 = Seleccionados.Count;
        List<GameObject> objetosSeleccionados = new List<GameObject>();
        for (int i = 0; i < count2; i++)
        {
            objetosSeleccionados.Add(Seleccionados[i].gameObject);
            if (Seleccionados[i].GetComponent<SplinePointPTWController>())
            {
                SegmentosSeleccionados.Add(Seleccionados[i].GetComponent<SplinePointPTWController>());
            }
        }

        EditorObjectSelection.CancelSelectionChangeUntilNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(objetosSeleccionados, true, true);
        if (BeziersPointsSeleccionadoEvent != null)
        {
            BeziersPointsSeleccionadoEvent(VerticesSeleccionados, Curva);
        }
    }
    /// <summary>
    /// Restores the starting position with no rotation and switches back to orthographic.
    /// </summary>
    public void ResetCam()
    {
        ResetCamPosition();
        ResetCamRotation();
        GameObjectDragAndDrop.Camera.orthographic = true;
    }

    public void ResetCamPosition()
    {
        GameObjectDragAndDrop.Camera.transform.position = InitCam;

    }
    /// <summary>
    /// A projection change alters what is visible, so visibility is recomputed.
    /// </summary>
    public void Ortografica(bool value)
    {
        MoveCamaraOrtografica.CamaraOrtografica(value);
        SetObjectVisibilityDirty();
    }
    public void SetObjectVisibilityDirty()
    {
        EditorCamera_V12.SetObjectVisibilityDirty();
    }

    public void ResetCamRotation()
    {
        GameObjectDragAndDrop.Camera.transform.rotation = Quaternion.identity;
    }
    /// <summary>
    /// Recomputed every frame while a curve is active. With ActualizarXML set, CurvaXML is also
    /// rebuilt every frame.
    /// </summary>
    private void Update()
    {
        if (Curva != null)
        {
            AnguloCamaraRespectoCurvaSeleccionada = CalcularAnguloCamaraRespectoCurvaSeleccionada(Curva.DragCurve.gameObject.transform.position, MoveCamaraOrtografica.transform.position);
            if (ActualizarXML)
            {
                CurvaSeleccionada_ToXML();
            }
        }
    }
    /// <summary>
    /// Gives the elevation of the camera above or below the curve in degrees, from 0 to 90, sign
    /// dropped. Multiplying by (360/π)*0.5 is the radian-to-degree factor 180/π. Example: height
    /// difference 1 at distance 2 gives asin(0.5) = 0.5236 rad, which is 30°. If the camera sits
    /// exactly on the handle position, hyp is 0 and the result is NaN.
    /// </summary>
    float CalcularAnguloCamaraRespectoCurvaSeleccionada(Vector3 Posobjeto, Vector3 PosCamara)
    {
        opp = System.Math.Abs(Posobjeto.y - PosCamara.y);
        hyp = Vector3.Distance(Posobjeto, PosCamara);
        prop = opp / hyp;

        return (float)((float)System.Math.Asin(prop) * (360 / System.Math.PI) * 0.5);
    }

    /// <summary>
    /// Builds a curve from the preset that matches the type. Road and the default case reuse the
    /// closed round preset but are set as open. The closed types pass true, which turns on line
    /// renderer looping.
    /// </summary>
    public BezierCurveController CrearCurva(bool RaiseEventCurvaModificada, TipoCurvaBezier TipoCurvaBezier, TipoSpline TipoSpline)
    {
        BezierCurveController result = null;
        switch (TipoCurvaBezier)
        {
            case TipoCurvaBezier.Road:
                result = CrearCurva(RaiseEventCurvaModificada, CurvaCerradayRedondaXML, true);
                result.TipoSpline = TipoSpline;
                result.TipoCurva = TipoCurvaBezier;
                result.Closed = false;
                break;
            case TipoCurvaBezier.CerradayRedonda:
                result = CrearCurva(RaiseEventCurvaModificada, CurvaCerradayRedondaXML, true);
                result.TipoSpline = TipoSpline;
                result.TipoCurva = TipoCurvaBezier;
                result.Closed = true;
                break;
            case TipoCurvaBezier.CerradayRectangular:
                result = CrearCurva(RaiseEventCurvaModificada, CurvaCerradayRectangularXML, true);
                result.TipoSpline = TipoSpline;
                result.TipoCurva = TipoCurvaBezier;
                result.Closed = true;
                break;
            case TipoCurvaBezier.AbiertayRedonda:
                result = CrearCurva(RaiseEventCurvaModificada, AbiertayRedondaXML, false);
                result.TipoSpline = TipoSpline;
                result.TipoCurva = TipoCurvaBezier;
                result.Closed = false;
                break;
            case TipoCurvaBezier.AbiertayRectangular:
                result = CrearCurva(RaiseEventCurvaModificada, AbiertayRectangularXML, false);
                result.TipoSpline = TipoSpline;
                result.TipoCurva = TipoCurvaBezier;
                result.Closed = false;
                break;
            default:
                result = CrearCurva(RaiseEventCurvaModificada, CurvaCerradayRedondaXML, false);
                result.TipoSpline = TipoSpline;
                result.TipoCurva = TipoCurvaBezier;
                result.Closed = false;
                break;
        }
        return result;        
    }
    /// <summary>
    /// The parent is kept in a field and applied only on the XML path. It stays set for later calls
    /// that do not pass one.
    /// </summary>
    public BezierCurveController CrearCurva(bool RaiseEventCurvaModificada, string XML, Transform Padre, TipoCurvaBezier TipoCurva)
    {
        this.Padre = Padre;
        return CrearCurva(RaiseEventCurvaModificada, XML, false, TipoCurva);
    }
    public BezierCurveController CrearCurva(bool RaiseEventCurvaModificada, string XML, Transform Padre)
    {
        this.Padre = Padre;
        return CrearCurva(RaiseEventCurvaModificada, XML, false);
    }
    public BezierCurveController CrearCurva(bool RaiseEventCurvaModificada, string XML, bool Cerrada = false)
    {
        return CrearCurva(RaiseEventCurvaModificada, XML, Cerrada, TipoCurvaBezier.CerradayRedonda);
    }
    Transform Padre;
    /// <summary>
    /// Creates the curve object under this editor, registers it in Curvas, makes it the active
    /// curve and adds its drag handle and area label. The points come either from XML or, when XML
    /// is empty, from three default points.
    /// </summary>
    public BezierCurveController CrearCurva(bool RaiseEventCurvaModificada, string XML, bool Cerrada, TipoCurvaBezier TipoCurva)
    {
        BezierCurveController result;
        // The editor is turned on first, which also subscribes its events through OnEnable.
        gameObject.SetActive(true);
        {
            GameObject gameObject = new GameObject();
            {
                gameObject.transform.parent = this.gameObject.transform;
            }

            result = gameObject.AddComponent<BezierCurveController>();
        }
        result.TipoCurva = TipoCurva;
        Curvas.Add(result);
        result.Init(MaterialLineRenderer, LineRendererSegmentoSeleccionadoMaterial, AnchoLinea, this, TipoSpline.Spline);

        // Cerrada only sets line renderer looping here. The callers that take a type set Closed
        // separately.
        result.lineRenderer.loop = Cerrada;
        Curva = result;

        GameObject Drag = Instantiate(CurvaDragITEM, Curva.transform);
        Drag.SetActive(true);
        Drag.GetComponent<BezierCurveDrag>().Init(Curva);
        result.DragCurve = Drag.GetComponent<CurvaDragController>();

        var Label = Instantiate(LabelAreaItem, Curva.transform);
        Label.SetActive(true);
        result.LabelArea = Label.GetComponent<TextMeshPro>();

        Vector3 desplazamiento;
        if (XML == "")
        {            
            // Each point is cloned next to the template, then moved under the curve. Local
            // positions place the three points as an L with sides 0.25 long.
            SplinePointPTWController PuntoBezierControlPointITEM = Instantiate(SplinePointITEM, SplinePointITEM.transform.parent).GetComponentInChildren<SplinePointPTWController>(true);
            PuntoBezierControlPointITEM.gameObject.SetActive(true);
            PuntoBezierControlPointITEM.transform.SetParent(Curva.transform);
            PuntoBezierControlPointITEM.transform.localPosition = new Vector3(0.25f, 0.25f, 0);
            PuntoBezierControlPointITEM.PadreBezierEditor = this;
            Curva.AddPunto(PuntoBezierControlPointITEM, false);

            PuntoBezierControlPointITEM = Instantiate(SplinePointITEM, SplinePointITEM.transform.parent).GetComponentInChildren<SplinePointPTWController>(true);
            PuntoBezierControlPointITEM.gameObject.SetActive(true);
            PuntoBezierControlPointITEM.transform.SetParent(Curva.transform);
            PuntoBezierControlPointITEM.transform.localPosition = new Vector3(0.25f, 0, 0);
            PuntoBezierControlPointITEM.PadreBezierEditor = this;
            Curva.AddPunto(PuntoBezierControlPointITEM, false);

            PuntoBezierControlPointITEM = Instantiate(SplinePointITEM, SplinePointITEM.transform.parent).GetComponentInChildren<SplinePointPTWController>(true);
            PuntoBezierControlPointITEM.gameObject.SetActive(true);
            PuntoBezierControlPointITEM.transform.SetParent(Curva.transform);
            PuntoBezierControlPointITEM.transform.localPosition = new Vector3(-0.25f, 0, 0);
            PuntoBezierControlPointITEM.PadreBezierEditor = this;
            Curva.AddPunto(PuntoBezierControlPointITEM, false);
        }
        else
        {
            result.SplinePointITEM = SplinePointITEM;
            result.FromXML(XML);
            // With a null parent the curve is left at scene root.
            result.transform.SetParent(Padre);
        }

        //palante delante de la camara
        desplazamiento = GameObjectDragAndDrop.Camera.orthographic ? GameObjectDragAndDrop.Camera.transform.forward * 2 : GameObjectDragAndDrop.Camera.transform.forward * 1;
        Vector3 posicion = GameObjectDragAndDrop.Camera.transform.position + desplazamiento;
        Curva.transform.position = new Vector3(posicion.x, posicion.y, posicion.z);
        LineaActualizada(RaiseEventCurvaModificada, true);
        if (BeziersCurvaIniciadaEvent != null)
        {
            BeziersCurvaIniciadaEvent(Curva);
        }
        return result;
    }

    public void UpdateCurva(bool UpdateEjeRotacion)
    {
        LineaActualizada(true, UpdateEjeRotacion);
    }
    /// <summary>
    /// Nothing happens unless the caller asks for the modified event.
    /// </summary>
    private void LineaActualizada(bool RaiseEventCurvaModificada, bool UpdateEjeRotacion)
    {
        if (RaiseEventCurvaModificada)
        {
            CurvaModificada(UpdateEjeRotacion);
        }

    }
    /// <summary>
    /// Lets other components record a curve's state just before they change it.
    /// </summary>
    public void Before_CurvarModificada(BezierCurveController Curva)
    {
        AddUndo(Curva);
    }
    /// <summary>
    /// The active curve is only redrawn here when something listens to BezierModificadoEvent.
    /// </summary>
    public void CurvaModificada(bool UpdateEjeRotacion)
    {
        if (BezierModificadoEvent != null)
        {
            Curva.DrawCurve(UpdateEjeRotacion);

            BezierModificadoEvent(Curva);
        }
    }
    public void CurvaSeleccionada_ToXML()
    {

        if (Curva != null)
        {
            CurvaXML = Curva.ToXML().ToString();
        }
    }
    public void CurvaFromXML_Click(string curvaXML)
    {
        CrearCurva(true, curvaXML, (Transform)null);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The curve leaves Curvas before it is destroyed, so DrawCurvas never reaches the destroyed
    /// object.
    /// </summary>
    public void DeleteCurve(BezierCurveController CurvaActiva)
    {
        Curvas.Remove(CurvaActiva);
        DestroyImmediate(CurvaActiva.gameObject);
    }

    /// <summary>
    /// Copies one coordinate, picked by X, Y or Z, from the last selected handle onto every
    /// selected point of the active curve. Points of other curves are left alone. One undo snapshot
    /// covers the whole alignment, and other keys only redraw.
    /// </summary>
    public void AlingVertices(KeyCode keyCode)
    {
        if (Curva != null && UltimoVerticeSeleccionado != null)
        {
            AddUndo(Curva);
            int count = SegmentosSeleccionados.Count;
            Vector3 Pos = UltimoVerticeSeleccionado.gameObject.transform.position;
            if (keyCode == KeyCode.X)
            {
                for (int i = 0; i < count; i++)
                {
                    if (SegmentosSeleccionados[i].Curva == Curva)
                        SegmentosSeleccionados[i].SetPosition_X(Pos);
                }
            }
            if (keyCode == KeyCode.Y)
            {
                for (int i = 0; i < count; i++)
                {
                    if (SegmentosSeleccionados[i].Curva == Curva)
                        SegmentosSeleccionados[i].SetPosition_Y(Pos);
                }
            }
            if (keyCode == KeyCode.Z)
            {
                for (int i = 0; i < count; i++)
                {
                    if (SegmentosSeleccionados[i].Curva == Curva)
                        SegmentosSeleccionados[i].SetPosition_Z(Pos);
                }
            }
            Curva.DrawCurve(true);
        }
    }

    private List<SplinePointPTWController> VerticesSeleccionados;
    private BezierPointDrag UltimoVerticeSeleccionado;

    /// <summary>
    /// Undo holds whole XML snapshots, newest last. Nothing is recorded when Curva is null.
    /// </summary>
    public void AddUndo(BezierCurveController Curva)
    {
        if (Curva != null)
        {
            Undo.Add(Curva.ToXML().ToString());
            UndoCurvas.Add(Curva);
            UndoBoton.interactable = true;
        }
    }
    /// <summary>
    /// The newest snapshot is applied to the curve it was taken from, which becomes the current
    /// Curva, and the shape it replaces is kept in Redo. The selection is dropped afterwards even
    /// when there was nothing to undo.
    /// </summary>
    public void MakeUndo()
    {
        if (Undo.Count > 0)
        {
            if (Curva != UndoCurvas[UndoCurvas.Count - 1]) Curva = UndoCurvas[UndoCurvas.Count - 1];
            Redo.Add(Curva.ToXML().ToString());
            RedoCurvas.Add(Curva);
            Curva.FromXML(Undo[Undo.Count - 1]);
            RedoBoton.interactable = true;
            Undo.RemoveAt(Undo.Count - 1);
            UndoCurvas.RemoveAt(UndoCurvas.Count - 1);
            CurvaModificada(true);
        }
        DesseleccionarTodos();
        UndoBoton.interactable = Undo.Count > 0;
    }

    /// <summary>
    /// Clears the selection without running this editor's selection handler.
    /// </summary>
    public void DesseleccionarTodos()
    {
        EditorObjectSelection.CancelSelectionChangeUntilNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(null, true, true);
    }

    /// <summary>
    /// The newest redo snapshot is applied to the curve it was taken from, which becomes the current
    /// Curva, and the shape it replaces is kept in Undo. The selection is dropped afterwards.
    /// </summary>
    public void MakeRedo()
    {
        if (Redo.Count > 0)
        {
            if (Curva != RedoCurvas[RedoCurvas.Count - 1]) Curva = RedoCurvas[RedoCurvas.Count - 1];
            Undo.Add(Curva.ToXML().ToString());
            UndoCurvas.Add(Curva);
            Curva.FromXML(Redo[Redo.Count - 1]);
            Redo.RemoveAt(Redo.Count - 1);
            RedoCurvas.RemoveAt(RedoCurvas.Count - 1);
            CurvaModificada(true);
        }
        DesseleccionarTodos();
        RedoBoton.interactable = Redo.Count > 0;
    }
}
