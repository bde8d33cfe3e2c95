/*
 * Runs an interactive tool in which the user clicks points on scene geometry to outline a polygon.
 * The tool turns that outline into a ProBuilder slab and, for each edge, a wall, door or window
 * piece. Init hooks the tool into the runtime editor's selection, gizmo and spinner events, and
 * Update sends each frame to point placement, to point insertion on an edge or to deletion of the
 * selected points. Adding, inserting or removing points and starting a translation drag each push
 * a PoligonoData XML snapshot onto Undos; ToPb_Object then deletes and rebuilds the slab and every
 * wall piece. OnRenderObject and DrawRectasSegmentos draw the outline, dimension labels and guide
 * lines each frame. TerminarPoligono turns the generated pieces into assets and reverses what Init
 * set up, so it must follow a matching Init.
 */
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using RTEditor_V12;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the state of one drawing session between Init and TerminarPoligono. PadreTodo is created
/// on the first Init and kept for later sessions as the parent of the labels and of the point data.
/// </summary>
public class PoligonGeneratorController : MonoBehaviour
{

    /// <summary>
    /// Passed through to PoligonoData when a point is added and when an undo or redo snapshot is
    /// restored.
    /// </summary>
    public bool AdaptarAterreno=true;
    /// <summary>
    /// Recomputed by MakeMuro from the whole vertex list before each wall. The Interior property
    /// combines it with the MuroExterior toggle to choose the side toward which walls are offset.
    /// </summary>
    public bool ClockWise=true;
    /// <summary>
    /// Index of the last clicked wall piece in PoligonoData. The MuroSeleccionado setter resets it
    /// to -1 on any non-null assignment, and the click handler sets it again afterwards.
    /// </summary>
    int MuroSeleccionadoIndex = -1;
    /// <summary>
    /// Marker lines collected by PuntosMuro for each wall. Both lists are cleared at the start of
    /// every CrearMuros rebuild, and DrawRectasSegmentos draws LineasInterseccion each frame.
    /// </summary>
    public List<LinePTW> LineasGizmo = new List<LinePTW>();
    public List<LinePTW> LineasInterseccion = new List<LinePTW>();
    /// <summary>
    /// Stacks of PoligonoData.ToXML snapshots. Undo pushes the current state onto Redos before it
    /// pops Undos, Redo does the reverse, and UndoRedoReset empties both at the start of each
    /// session.
    /// </summary>
    public Stack<StringBuilder> Undos = new Stack<StringBuilder>();
    public Stack<StringBuilder> Redos = new Stack<StringBuilder>();
    /// <summary>
    /// Holds the placed point objects, the per-edge data (piece type, wall objects, heights) and
    /// the dimension labels that every rebuild reads.
    /// </summary>
    public PoligonoData PoligonoData = new PoligonoData();

    public bool _interior;
    /// <summary>
    /// ToPb_Object returns at once while this is true. Init sets it to true before resetting the
    /// depth spinner and clears it only after the tool's GameObject is active.
    /// </summary>
    private bool Cancel = true;
    public SegmentWallController SegmentWall;
    /// <summary>
    /// Backing field for MuroSeleccionado. Assign through the property so the red highlight and the
    /// SegmentWall panel follow the selection.
    /// </summary>
    [SerializeField]
    PuntoDataPoligono _MuroSeleccionado;

    /// <summary>
    /// Multipliers applied to the camera distance times the PuntaLaser scale, so labels (0.1) and
    /// point markers (0.25) keep a steady size on screen. Example: a marker 8 units away with a
    /// laser scale of 1 gets scale 8 × 0.25 = 2.
    /// </summary>
    public float RatioDistanciaCamara = 0.1f;
    public float RatioDistanciaCamaraPuntos = 0.25f;

    /// <summary>
    /// Folder asset that groups the generated walls. CrearPrimitivasMuros resets it to null and
    /// sets it only when the walls get their own folder.
    /// </summary>
    public AssetMesh CarpetaMuros;
    /// <summary>
    /// Wall, door and window GameObjects from the latest rebuild, in creation order. A window edge
    /// adds two entries. EliminarMuros destroys and clears them, and CrearPrimitivasMuros turns
    /// them into assets.
    /// </summary>
    public List<GameObject> Muros=new List<GameObject>();

    public Button UndoBoton;
    public Button RedoBoton;

    public GameObject PanelDrawPoligono;
    
    /// <summary>
    /// Marker shown at the projected insertion point in insert mode. It is scaled to the wall
    /// section and turned toward the start of the edge.
    /// </summary>
    public GameObject PuntoCortePoligono;
    public TextMeshPro Label;
    public Transform LabelTransform;
    /// <summary>
    /// End corner computed by the previous PuntosMuro call. The next wall reuses it as its start
    /// corner, so adjacent walls meet at the same mitred point. CrearMuros resets it to zero before
    /// each rebuild.
    /// </summary>
    private Vector3 Interseccion0;

    /// <summary>
    /// In insert mode these two labels show the distances from the insertion point to the start and
    /// the end of the hovered edge.
    /// </summary>
    public TextMeshPro LabelCorte_0;
    public Transform LabelTransform_0;
    public TextMeshPro LabelCorte_1;
    public Transform LabelTransform_1;
    /// <summary>
    /// Area label for the slab. It lies flat above the slab and does not turn toward the camera.
    /// </summary>
    public TextMeshPro LabelSuperficie;
    public Transform LabelSuperficie_Transform;

    /// <summary>
    /// Angle dimension made of three vertices: last point, previous point and laser tip.
    /// CrearCotasData rebuilds it and RenderCotaAngulos draws it.
    /// </summary>
    public CotaData CotaData;

    public Transform _cameraTransform;
    /// <summary>
    /// Area returned by the slab build. The area label is hidden when this is exactly zero.
    /// </summary>
    public float Area;

    /// <summary>
    /// Line-lock mode set with the A key in DrawRectasSegmentos. Any value other than Ninguna and
    /// SeleccionandoLineaActual makes UpdateNearestFace project the cursor onto Line.
    /// </summary>
    public TipoFijarlinea FijaraLinea = TipoFijarlinea.Ninguna;

    public LayerMask layer;
    /// <summary>
    /// depth is the slab thickness passed to the slab build, AltoMuros is the extrusion height of
    /// the walls and AnchoMuros is the offset that sets wall thickness. A change to any of the
    /// three rebuilds all geometry.
    /// </summary>
    public SpinnerFloatPTW depth;
    public SpinnerFloatPTW AltoMuros;
    public SpinnerFloatPTW AnchoMuros;
    public Toggle GenerarMuros;
    public Toggle MuroExterior;
    /// <summary>
    /// True when MuroExterior is on and the outline is clockwise, or when it is off and the outline
    /// is not. PuntosMuro maps true to +1 and subtracts the offset, while DrawRectasSegmentos maps
    /// true to -1 and adds it, so both move toward the same side.
    /// </summary>
    public bool Interior { get {
            _interior = MuroExterior.isOn ? ClockWise : !ClockWise;
            return _interior;
        } }

    public Toggle GenerarSuelo;
    public Toggle GenerarCotas;
    public TextMeshPro ItemTexto;

    /// <summary>
    /// Destroyed and cleared together with the walls in EliminarMuros.
    /// </summary>
    public List<GameObject> VerticesGizmo = new List<GameObject>();
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    private Camera Camara;
    public Toggle CrearPuntos;
    public Toggle AddPoints;
    public Toggle LocalGizmo;
    private GameObject PuntaLaser;
    /// <summary>
    /// Shared material color of PuntaLaser, saved by Init before it tints that shared material red.
    /// The tint affects every renderer that shares the material until TerminarPoligono restores
    /// this value.
    /// </summary>
    private Color Color0;
    /// <summary>
    /// Created once, on the first Init. Its SeleccionableRuntimeTransformController children become
    /// the runtime editor's selectable scene objects.
    /// </summary>
    private GameObject PadreTodo;
    private RuntimeEditorApplicationV12 RuntimeEditor;
    private EditorObjectSelection_V12 EditorObjectSelection;
    private EditorGizmoSystem_V12 EditorGizmoSystem;
    /// <summary>
    /// Editor click-select setting saved by Init, which then turns click-select off.
    /// TerminarPoligono restores it.
    /// </summary>
    private bool CanClickSelect;
    private EditorCamera_V12 EditorCamera_V12;
    /// <summary>
    /// Latest editor selection. The Delete key, label visibility and gizmo orientation all read it.
    /// </summary>
    private List<GameObject> ElementosSeleccionados;
    /// <summary>
    /// Locked guide line captured on the frame the A key is pressed. It is drawn in red while a
    /// lock is active.
    /// </summary>
    public LinePTW Line;
    /// <summary>
    /// Optional parent controller. When it is set, the produced assets are parented to its
    /// AssetMesh.
    /// </summary>
    public DrawPoligonPTW_Controller Padre;
    private Button BotonTemrinar;
    public GameObject PanelNextPrevio;
    public Toggle Next;

    /// <summary>
    /// The setter turns the previous wall, and its lower window piece, white, then tints the new
    /// one translucent red and opens SegmentWall on it. Assigning null hides SegmentWall. Assigning
    /// the same value again skips the reset and reapplies the highlight, which CrearMuros relies on
    /// after it recreates the wall objects.
    /// </summary>
    public PuntoDataPoligono MuroSeleccionado { get {
            return _MuroSeleccionado;
        }
        set
        {
            if (_MuroSeleccionado!=null)
            {
                if (_MuroSeleccionado.Muro!=null)
                {
                    // The reset is skipped when the same point data is assigned again, so the
                    // fresh highlight below is not undone.
                    if (_MuroSeleccionado != value)
                    {
                        _MuroSeleccionado.Muro.GetComponent<MeshRenderer>().material.color = Color.white;
                        if (_MuroSeleccionado.MuroInferior != null)
                            _MuroSeleccionado.MuroInferior.GetComponent<MeshRenderer>().material.color = Color.white;
                    }
                }
            }

            
            _MuroSeleccionado = value;
            


            if (_MuroSeleccionado != null)
            {
                if (_MuroSeleccionado.Muro != null)
                {

                    _MuroSeleccionado.Muro.GetComponent<MeshRenderer>().material.color = new Color(1,0,0,0.5f);

                    if (_MuroSeleccionado.MuroInferior != null)
                        _MuroSeleccionado.MuroInferior.GetComponent<MeshRenderer>().material.color = new Color(1, 0, 0, 0.5f);

                    
                    SegmentWall.Init(_MuroSeleccionado);
                }

            }
            else
            {
                SegmentWall.Hide();
            }

            // Any non-null assignment clears the index, so a caller that knows the index must set
            // it after assigning the property.
            if (_MuroSeleccionado != null)
            {
                MuroSeleccionadoIndex = -1;
            }

        }
    }

    /// <summary>
    /// Starts a drawing session. It clears undo history, shows the panel, creates PadreTodo and the
    /// labels only if they are missing, tints the laser tip, turns off editor click-select and
    /// finally subscribes to editor events. BotonTemrinar stays disabled until enough points exist,
    /// and TerminarPoligono must later reverse the event subscription and the click-select change.
    /// </summary>
    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller, Button BotonTemrinar, DrawPoligonPTW_Controller Padre)
    {
        this.Padre = Padre;
        SegmentWall.Hide();

        UndoRedoReset();
        helperPTW.CintaMain_MeshEditor.DebugLogScreenPTW.AddLog("Poligon Generator", "A = Aling with Rect :: Shift + A = Aling with previous segment. :: Crtl + A = Aling whit next segment. :: Crtl = 0.10 snap :: Shitf = 1 snap", TipodeLog.Normal, 5);

        PanelDrawPoligono.SetActive(true);
        CrearPuntos.isOn = true;
        FijaraLinea = TipoFijarlinea.Ninguna;

        AddPoints.isOn = false;

        BotonTemrinar.interactable = false;
        // PadreTodo and PoligonoData are set up only on the first session and reused by later
        // ones.
        if (PadreTodo == null)
        {

            PadreTodo = new GameObject("PadreTodo");
            PuntaLaser = helperPTW.CintaMain_MeshEditor.ObjetoVacio;

            PoligonoData.Init(PuntaLaser, PadreTodo, ItemTexto);
        }

        this.BotonTemrinar = BotonTemrinar;
        // Cancel stays true while depth is reset to 0.05, so ToPb_Object ignores that change; it
        // is cleared once the panel and GameObject are active.
        Cancel = true;

        depth.Value = 0.05f;
        this.DrawPoligonPTW_Controller = drawPoligonPTW_Controller;


        gameObject.SetActive(true);
        Cancel = false;

        _cameraTransform = helperPTW.CintaMain_MeshEditor.Camara.transform;
        // InitPbOnbject reads DrawPoligonPTW_Controller and depth, which are both assigned just
        // above.
        InitPbOnbject();

        ItemTexto.text = "";
        // Each label is cloned from ItemTexto under PadreTodo only when it does not exist yet, so
        // repeated sessions reuse the same labels.
        if (Label == null)
        {
            TextMeshPro item1 = ObjectPTW.Instantiate(ItemTexto, PadreTodo.transform).GetComponentInChildren<TextMeshPro>();
            item1.gameObject.SetActive(true);
            item1.gameObject.transform.localScale = Vector3.one;
            item1.GetComponent<LookatCamera>().Init(helperPTW.CintaMain_MeshEditor.Camara.transform);
            item1.text = "";
            item1.name = "Label_0";
            Label = item1;
            LabelTransform = Label.transform;
        }
        if (LabelCorte_0 == null)
        {
            TextMeshPro item2 = ObjectPTW.Instantiate(ItemTexto, PadreTodo.transform).GetComponentInChildren<TextMeshPro>();
            item2.gameObject.SetActive(true);
            item2.gameObject.transform.localScale = Vector3.one;
            item2.GetComponent<LookatCamera>().Init(helperPTW.CintaMain_MeshEditor.Camara.transform);
            item2.name = "Label_0";
            item2.text = "";
            LabelCorte_0 = item2;
            LabelTransform_0 = LabelCorte_0.transform;
            LabelCorte_0.gameObject.SetActive(false);
        }

        if (LabelSuperficie == null)
        {
            TextMeshPro LabelSuperficie_temp = ObjectPTW.Instantiate(ItemTexto, PadreTodo.transform).GetComponentInChildren<TextMeshPro>();
            LabelSuperficie_temp.gameObject.SetActive(true);
            LabelSuperficie_temp.gameObject.transform.localScale = Vector3.one;
            // The area label's LookatCamera is turned off and the label is rotated 90° about X, so
            // it lies flat on the slab.
            LabelSuperficie_temp.GetComponent<LookatCamera>().enabled = false;

            LabelSuperficie_temp.name = "Label_Superficie";
            LabelSuperficie_temp.text = "";
            LabelSuperficie = LabelSuperficie_temp;
            LabelSuperficie_Transform = LabelSuperficie.transform;
            LabelSuperficie_Transform.localEulerAngles = new Vector3(90, 0, 0);
            

            LabelSuperficie.gameObject.SetActive(false);
        }

        if (LabelCorte_1 == null)
        {
         
            TextMeshPro LabelCorte_1_temp = ObjectPTW.Instantiate(ItemTexto, PadreTodo.transform).GetComponentInChildren<TextMeshPro>();
            LabelCorte_1_temp.gameObject.SetActive(true);
            LabelCorte_1_temp.gameObject.transform.localScale = Vector3.one;
            LabelCorte_1_temp.GetComponent<LookatCamera>().Init(helperPTW.CintaMain_MeshEditor.Camara.transform);
            LabelCorte_1_temp.name = "Label_0";
            LabelCorte_1_temp.text = "";
            LabelCorte_1 = LabelCorte_1_temp;

            LabelTransform_1 = LabelCorte_1.transform;

            LabelCorte_1.gameObject.SetActive(false);
        }


        Camara = helperPTW.CintaMain_MeshEditor.Camara;
        
        // The color must be saved before the shared material is tinted below; TerminarPoligono
        // writes it back.
        Color0 = PuntaLaser.GetComponent<Renderer>().sharedMaterial.color;
        PuntaLaser.SetActive(true);
        PuntaLaser.GetComponent<Renderer>().sharedMaterial.color = new Color(1, 0, 0, 2);
        // Sets this object's name as the active input module; every GetKeyDown call in this class
        // passes the same name.
        InputPTW.SetModuloActivo(name);

        CrearPuntos.isOn = true;

        RuntimeEditor = helperPTW.CintaMain_MeshEditor.RuntimeEditor;

        EditorObjectSelection = helperPTW.CintaMain_MeshEditor.EditorObjectSelection;

        EditorGizmoSystem = helperPTW.CintaMain_MeshEditor.EditorGizmoSystem;

        

        CanClickSelect = EditorObjectSelection.ObjectSelectionSettings.CanClickSelect;
        // With click-select off, a left click places a point without also changing the editor
        // selection.
        EditorObjectSelection.ObjectSelectionSettings.CanClickSelect = false;

        helperPTW.CintaMain_MeshEditor.TipoEdicionActiva = TipodeEdicion.DrawPoligono;

        // Subscribing comes last, after every field the handlers use has been assigned.
        RegistrarEventos(true);
    }

    /// <summary>
    /// Empties both history stacks and disables both buttons. Undo_Click and Redo_Click check those
    /// button states before acting.
    /// </summary>
    private void UndoRedoReset()
    {
        Undos.Clear();
        Redos.Clear();
        UndoBoton.interactable = false;
        RedoBoton.interactable = false;
    }

    /// <summary>
    /// Builds a 0.1 × 0.1 × depth ProBuilder cube, raises every vertex by 0.05 and shifts it by
    /// half the depth along -Z, then loads the cube into DrawPoligonPTW_Controller. Example: with
    /// depth 0.05 the Z shift is -0.025.
    /// </summary>
    public void InitPbOnbject()
    {
        pb_Object go1 = pb_ShapeGenerator.CubeGenerator(new Vector3(0.1f, 0.1f, depth.Value));

        int length1 = go1.msh.vertices.Length;
        UnityEngine.Vector3[] vertices1 = go1.msh.vertices;
        for (int Axis0 = 0; Axis0 < length1; ++Axis0)
            vertices1[Axis0] = new UnityEngine.Vector3(vertices1[Axis0].x, vertices1[Axis0].y + 0.05f, vertices1[Axis0].z - depth.Value * 0.5f);
        go1.SetVertices(vertices1);
        DrawPoligonPTW_Controller.fromPb_objet(go1, true, true);
        // Detaches the mesh from the generator cube's own MeshFilter after the load.
        go1.GetComponent<MeshFilter>().sharedMesh = null;

    }
    /// <summary>
    /// Subscribes (true) or unsubscribes (false) the same set of handlers, so calls must alternate
    /// to avoid attaching a handler twice. The three spinners share a single rebuild handler.
    /// </summary>
    public void RegistrarEventos(bool valor)
    {

        if (valor)
        {
            EditorObjectSelection.SelectionChanged += EditorObjectSelection_SelectionChanged;
            EditorObjectSelection.SelectionDeleted_Before += EditorObjectSelection_SelectionDeleted_Before;
            EditorObjectSelection.SelectionDeleted += EditorObjectSelection_SelectionDeleted;
            EditorObjectSelection.MultiSelectionStartPTWEvent += EditorObjectSelection_MultiSelectionStartPTWEvent;
            EditorObjectSelection.MultiSelectionEndPTW_Event += EditorObjectSelection_MultiSelectionEndPTW_Event;


            EditorGizmoSystem.ScaleGizmo.EscalaModificadaEvent += Gizmo_Scale_EscalaModificadaEvent;
            EditorGizmoSystem.TranslationGizmo.TraslacionModificada += Gizmo_Translation_TraslacionModificada;
            EditorGizmoSystem.RotationGizmo.RotacionModificadaEvent += Gizmo_Rotation_RotacionModificadaEvent;
            EditorGizmoSystem.RotationGizmo.AntesdeRotarObjetos += Gizmo_Rotation_AntesdeRotarObjetos;
            EditorGizmoSystem.TranslationGizmo.GizmoDragEnd += GizmoDragEnd;
            EditorGizmoSystem.TranslationGizmo.GizmoDragStart += TranslationGizmo_GizmoDragStart;

            AltoMuros.ValorModificadoEvent += AltoMuros_ValorModificadoEvent;
            AnchoMuros.ValorModificadoEvent += AltoMuros_ValorModificadoEvent;
            depth.ValorModificadoEvent += AltoMuros_ValorModificadoEvent;
        }
        else
        {
            EditorObjectSelection.SelectionChanged -= EditorObjectSelection_SelectionChanged;
            EditorObjectSelection.SelectionDeleted_Before -= EditorObjectSelection_SelectionDeleted_Before;
            EditorObjectSelection.SelectionDeleted -= EditorObjectSelection_SelectionDeleted;
            EditorObjectSelection.MultiSelectionStartPTWEvent -= EditorObjectSelection_MultiSelectionStartPTWEvent;
            EditorObjectSelection.MultiSelectionEndPTW_Event -= EditorObjectSelection_MultiSelectionEndPTW_Event;


            EditorGizmoSystem.ScaleGizmo.EscalaModificadaEvent -= Gizmo_Scale_EscalaModificadaEvent;
            EditorGizmoSystem.TranslationGizmo.TraslacionModificada -= Gizmo_Translation_TraslacionModificada;
            EditorGizmoSystem.RotationGizmo.RotacionModificadaEvent -= Gizmo_Rotation_RotacionModificadaEvent;
            EditorGizmoSystem.RotationGizmo.AntesdeRotarObjetos -= Gizmo_Rotation_AntesdeRotarObjetos;
            EditorGizmoSystem.TranslationGizmo.GizmoDragEnd -= GizmoDragEnd;
            EditorGizmoSystem.TranslationGizmo.GizmoDragStart -= TranslationGizmo_GizmoDragStart;

            AltoMuros.ValorModificadoEvent -= AltoMuros_ValorModificadoEvent;
            AnchoMuros.ValorModificadoEvent -= AltoMuros_ValorModificadoEvent;
            depth.ValorModificadoEvent -= AltoMuros_ValorModificadoEvent;
        }

        if (!valor)
        {
            // When unsubscribing, it also hands the selectable children of PadreTodo to the
            // runtime editor's scene object list.
            RuntimeEditor.SceneObjects = new List<SeleccionableRuntimeTransformController>(PadreTodo.GetComponentsInChildren<SeleccionableRuntimeTransformController>());
        }
    }

    /// <summary>
    /// Rotation is never cancelled here.
    /// </summary>
    private void Gizmo_Rotation_AntesdeRotarObjetos(Quaternion AntiguaRotacion, Quaternion NuevaRotacion, Vector3 PositionGizmo, Vector3 RotationAxis, float Rotationangle, out bool CancelRotacionGizmo)
    {
        CancelRotacionGizmo = false;
    }

    /// <summary>
    /// Shared by the height, thickness and depth spinners; any change rebuilds the slab and all
    /// walls. This path pushes no undo snapshot.
    /// </summary>
    private void AltoMuros_ValorModificadoEvent(float Valor, float step, SpinnerModificadoType SpinnerModificadoType)
    {
        ToPb_Object();
    }

    /// <summary>
    /// The snapshot is taken once at the start of the drag, so a single undo reverts the whole
    /// drag.
    /// </summary>
    private void TranslationGizmo_GizmoDragStart(Gizmo gizmo)
    {
        AddUndo();
        var TranslationGizmo = ((TranslationGizmo_V12)gizmo);
        // Snap step: Control gives 0.1, Shift gives 1, and with neither key snapping is off.
        // Example: holding Shift moves the point in whole units.
        TranslationGizmo.SnapSettings.StepValueInWorldUnits = InputPTW.Control ? 0.1f : (InputPTW.Shift ? 1 : 0);
        TranslationGizmo.SnappingEnabled = InputPTW.Control || InputPTW.Shift;
    }

    /// <summary>
    /// Turns snapping off and reorients the gizmo, because the moved point's direction to its
    /// neighbour may have changed.
    /// </summary>
    private void GizmoDragEnd(Gizmo gizmo)
    {
        ((TranslationGizmo_V12)EditorGizmoSystem.ActiveGizmo).SnappingEnabled = false;
        UpdateRotacionGizmo();
    }

    private void Gizmo_Rotation_RotacionModificadaEvent(List<RotacionmodificadaArgumentos> Rotaciones)
    {
        ToPb_Object();
    }

    /// <summary>
    /// Rebuilds on every translation step and reads the modifier keys again, so the snap step can
    /// change during a drag.
    /// </summary>
    private void Gizmo_Translation_TraslacionModificada(List<TraslacionmodificadaArgumentos> Traslaciones)
    {
        ToPb_Object();
        var TranslationGizmo = ((TranslationGizmo_V12)EditorGizmoSystem.ActiveGizmo);
        TranslationGizmo.SnapSettings.StepValueInWorldUnits = InputPTW.Control ? 0.1f : (InputPTW.Shift ? 1 : 0);
        TranslationGizmo.SnappingEnabled = InputPTW.Control || InputPTW.Shift;
    }

    private void Gizmo_Scale_EscalaModificadaEvent(List<EscalaModificadaArgumentos> Modificados)
    {

        ToPb_Object();
    }

    /// <summary>
    /// // Modifica el PbObjet con los puntos del PoligonoData y genera muros si es necesario.
    /// </summary> 
    public void ToPb_Object()
    {
        // Ignored until Init has cleared Cancel.
        if (Cancel) return;

        UpdateBotonTermminar();

        DrawPoligonPTW_Controller.m_Mesh.msh = null;

        Vector3 p0 = Vector3.zero;
        // CrearPuntos.isOn is passed to Vertices. When Vertices returns null the slab is skipped,
        // but CrearMuros still runs and removes the old walls.
        List<Vector3> vertices = PoligonoData.Vertices(CrearPuntos.isOn);
        if (vertices != null)
            if (GenerarSuelo.isOn)
            {
                DrawPoligonPTW_Controller.CrearFromPoligonoGeneratorController(vertices, depth.Value, out Area, out p0);

                // A zero area hides the label. Otherwise the area is shown with two decimals at
                // p0, e.g. 12.5 becomes "12.50 U<sup>2</sup>", with the 2 rendered as a
                // superscript.
                if (Area != 0)
                {
                    LabelSuperficie.text = Area.ToString("0.00") + " U<sup>2</sup>";
                    LabelSuperficie_Transform.position = p0;
                    LabelSuperficie_Transform.gameObject.SetActive(true);
                }
                else
                {
                    LabelSuperficie_Transform.gameObject.SetActive(false);
                }
            }
            else
            {
                DrawPoligonPTW_Controller.m_Mesh.msh = null;
            }

        // Walls are rebuilt even when the slab is not generated.
        CrearMuros(vertices, PoligonoData.AlturaNivel);

    }

    /// <summary>
    /// Builds the piece for edge i, from vertex i to i1, with i2 as the vertex after it. The piece
    /// kind comes from PuntosData[i].Tipo. A piece that ProBuilder builds gets a click handler and
    /// a MeshCollider, is added to Muros and is stored on the point data. Any object that did not
    /// make it into Muros is destroyed after the switch.
    /// </summary>
    public void MakeMuro(List<Vector3> vertices, int i, int i1, int i2, float AlturaNivel)
    {

        List<Vector3> vertices0 = null;

        GameObject gameObject = new GameObject("Wall_" + i.ToString("000"));


        pb_Object pb_Object = gameObject.AddComponent<pb_Object>();

        // Recomputed from the full vertex list before each wall, because Interior, which
        // PuntosMuro reads, depends on it.
        ClockWise = CalcularClockWise(vertices);

        switch (PoligonoData.PuntosData[i].Tipo)
        {
            case TipoPuntoPoligono.Muro:
                vertices0 = PuntosMuro(vertices[i], vertices[i1], vertices[i2], i, i1, AlturaNivel);

                if (pb_AppendPolygon.CreateShapeFromPolygon(pb_Object, vertices0, AltoMuros.Value, false).status == Status.Success)
                {
                    gameObject.AddComponent<ColliderControllerPTW>().MouseUp_EventThis += PoligonGeneratorController_MouseUp_EventThis;
                    gameObject.AddComponent<MeshCollider>().sharedMesh = pb_Object.msh;
                    Muros.Add(gameObject);
                    PoligonoData.PuntosData[i].Muro = gameObject;
                }
                break;
            case TipoPuntoPoligono.Puerta:
                // A door fills only the part above the opening. Example: AltoMuros 2.5,
                // ZonaSuperior 0.5 and AlturaNivel 0 put the footprint at y = 2.0, and the 0.5
                // extrusion fills y = 2.0 to 2.5.
                var YPos = new Vector3(0, (AltoMuros.Value - PoligonoData.PuntosData[i].ZonaSuperior) + AlturaNivel, 0);

                vertices0 = PuntosMuro(vertices[i], vertices[i1], vertices[i2], i, i1, AlturaNivel);

                // PuntosMuro always returns four points, so this moves the whole footprint to the
                // raised height.
                for (int j = 0; j < 4; j++)
                    vertices0[j] = new Vector3(vertices0[j].x, YPos.y, vertices0[j].z);

                var Altura = PoligonoData.PuntosData[i].ZonaSuperior;

                pb_ActionResult status0 = pb_AppendPolygon.CreateShapeFromPolygon(pb_Object, vertices0, Altura, false);

                gameObject.name = "Door_" + i.ToString("000");
                if (status0.status == Status.Success)
                {
                    gameObject.AddComponent<ColliderControllerPTW>().MouseUp_EventThis += PoligonGeneratorController_MouseUp_EventThis;
                    gameObject.AddComponent<MeshCollider>().sharedMesh = pb_Object.msh;
                    Muros.Add(gameObject);
                    PoligonoData.PuntosData[i].Muro = gameObject;
                }

                break;
            case TipoPuntoPoligono.Ventana:
                YPos = new Vector3(0, (AltoMuros.Value - PoligonoData.PuntosData[i].ZonaSuperior) + AlturaNivel, 0);

                vertices0 = PuntosMuro(vertices[i], vertices[i1], vertices[i2], i, i1, AlturaNivel);

                for (int j = 0; j < 4; j++)
                    vertices0[j] = new Vector3(vertices0[j].x, YPos.y, vertices0[j].z);

                Altura = PoligonoData.PuntosData[i].ZonaSuperior;

                status0 = pb_AppendPolygon.CreateShapeFromPolygon(pb_Object, vertices0, Altura, false);
                gameObject.name = "Window_" + i.ToString("000");
                if (status0.status == Status.Success)
                {
                    gameObject.AddComponent<ColliderControllerPTW>().MouseUp_EventThis += PoligonGeneratorController_MouseUp_EventThis;
                    gameObject.AddComponent<MeshCollider>().sharedMesh = pb_Object.msh;
                    Muros.Add(gameObject);
                    PoligonoData.PuntosData[i].Muro = gameObject;
                }
                else
                {
                    // A failed top piece is destroyed at once; the lower piece below is built on a
                    // new GameObject.
                    DestroyImmediate(gameObject);
                }
                // From here gameObject and pb_Object refer to the lower piece, so the Muros check
                // and the material pass after the switch apply to it rather than to the top piece.
                gameObject = new GameObject("Window_" + i.ToString("000"));
                pb_Object = gameObject.AddComponent<pb_Object>();
                // The lower piece starts at floor level and rises AlturaInferior. Example:
                // AlturaNivel 0 and AlturaInferior 0.9 fill y = 0 to 0.9 under the window.
                for (int j = 0; j < 4; j++)
                    vertices0[j] = new Vector3(vertices0[j].x, AlturaNivel, vertices0[j].z);

                Altura = PoligonoData.PuntosData[i].AlturaInferior;

                status0 = pb_AppendPolygon.CreateShapeFromPolygon(pb_Object, vertices0, Altura, false);

                if (status0.status == Status.Success)
                {
                    gameObject.AddComponent<ColliderControllerPTW>().MouseUp_EventThis += PoligonGeneratorController_MouseUp_EventThis;
                    gameObject.AddComponent<MeshCollider>().sharedMesh = pb_Object.msh;
                    Muros.Add(gameObject);
                    PoligonoData.PuntosData[i].MuroInferior = gameObject;
                }

                break;
            // Vacio builds nothing, so the empty GameObject is destroyed by the check below.
            case TipoPuntoPoligono.Vacio:
                break;
            default:
                break;
        }

        // Any piece that failed or was not built is missing from Muros and is destroyed here
        // before a material is assigned.
        if (!Muros.Contains(gameObject))
        {
            DestroyImmediate(gameObject);
            return;
        }



        if (gameObject != null)
        {



            // Every face and the renderer get the default material.
            Material Material0 = helperPTW.MaterialesyShaders.MaterialDefault.Material;

            
            int NumeroTrianulosyVertices = pb_Object.faces.Length;
            for (int i3 = 0; i3 < NumeroTrianulosyVertices; i3++)
            {
                pb_Object.faces[i3].material = Material0;
            }

            gameObject.GetComponent<MeshRenderer>().sharedMaterial = Material0;

        }
    }

    /// <summary>
    /// Rebuilds every wall piece. It removes the previous ones, then calls MakeMuro for each edge i
    /// → i+1 with i+2 as the following vertex (wrapping to 0), and last builds the closing edge
    /// last → 0 with 1 as the following vertex. Example with 4 vertices: (0,1,2), (1,2,3), (2,3,0),
    /// then (3,0,1). PuntosMuro chains corners through Interseccion0, so this order matters.
    /// </summary>
    public void CrearMuros(List<Vector3> vertices, float AlturaNivel)
    {
        EliminarMuros();
        LineasGizmo.Clear();
        LineasInterseccion.Clear();


        // Cleared so the first wall starts from its plain offset point instead of a corner left
        // from the previous rebuild.
        Interseccion0 = Vector3.zero;

        // The exterior toggle can be used only when walls are generated.
        MuroExterior.interactable = GenerarMuros.isOn;
        if (GenerarMuros.isOn)
            if (vertices != null)
            {

                int count = vertices.Count;

                // Edges are built in ascending order so that each wall can take its start corner
                // from the wall before it.
                for (int i = 0; i < count - 1; i++)
                {
                    if (i + 2 < count)
                    {
                        MakeMuro(vertices, i, i + 1, i + 2, AlturaNivel);
                    }
                    else
                    {
                        MakeMuro(vertices, i, i + 1, 0, AlturaNivel);
                    }
                }
                // The closing edge is built only with three or more vertices, and it takes its
                // edge index from PuntosData.Count - 1.
                if (vertices.Count > 2)
                {
                    MakeMuro(vertices, PoligonoData.PuntosData.Count - 1, 0, 1, AlturaNivel);

                    // The piece created last gets the transparent material; any exception here,
                    // for example from an empty Muros, is ignored.
                    try
                    {
                        Muros[Muros.Count - 1].GetComponent<MeshRenderer>().sharedMaterial = helperPTW.CintaMain_MeshEditor.MaterialTransparente;
                    }
                    catch (Exception)
                    {

                    }
                }


                // Assigning the current value again reapplies the highlight and SegmentWall to the
                // wall objects just recreated for the selected point.
                MuroSeleccionado = _MuroSeleccionado;
            }
    }
    /// <summary>
    /// Click handler attached to every piece. When enabled is false only a warning is logged.
    /// Otherwise the clicked object is mapped back to its point data and index, and that point is
    /// selected in the editor with its gizmo.
    /// </summary>
    private void PoligonGeneratorController_MouseUp_EventThis(ColliderControllerPTW MuroSeleccionado, bool enabled)
    {

        if (enabled)
        {
            this.MuroSeleccionado = PoligonoData.DamePuntoDataFromMuro(MuroSeleccionado.gameObject);
            // The index is set after the property, because the setter resets it to -1.
            MuroSeleccionadoIndex = PoligonoData.DameIndexFromMuro(MuroSeleccionado.gameObject);
           
            EditorObjectSelection.SetSelectedObjects(new List<GameObject> { this.MuroSeleccionado.Punto }, true, false);
        }
        else
        {

            helperPTW.CintaMain_MeshEditor.AddLog("Object can´t be selected!!!. It´s blocked by the user...", TipodeLog.Warning);
        }

    }

    /// <summary>
    /// Builds a four-point footprint from p1 and p2 and both points offset by AnchoMuros along
    /// point i's right axis, with p2 pushed 0.035 along point i's forward axis. Corners are not
    /// mitred and OffsetY is added to each point.
    /// </summary>
    List<Vector3> PuntosMuro_OLD(List<Vector3> Puntos0, Vector3 p1, Vector3 p2, int i, Vector3 OffsetY)
    {
        var norma = AnchoMuros.Value * PoligonoData.Puntos[i].transform.right.normalized;
        List<Vector3> vertices0 = new List<Vector3>();
        Vector3 dir = PoligonoData.Puntos[i].transform.forward.normalized;
        p2 += dir * 0.035f;
        vertices0.Add(p1 - norma + OffsetY);
        vertices0.Add(p1 + OffsetY);
        vertices0.Add(p2 + OffsetY);
        vertices0.Add(p2 - norma + OffsetY);

        return vertices0;
    }

    public bool CalcularClockWise (List<Vector3> Puntos0)
    {
       return IsClockwise( Puntos0);
    }
    /// <summary>
    /// Sums (x2 − x1)(z2 + z1) over every edge on the XZ plane, wrapping from the last vertex to
    /// the first. A positive sum means clockwise when seen from +Y with X to the right and Z up.
    /// Example: (0,0),(0,1),(1,1),(1,0) give the terms 0, 2, 0 and 0, so the result is true. An
    /// empty list gives 0, so the result is false.
    /// </summary>
    public bool IsClockwise(List<Vector3> vertices)
    {
        double sum = 0.0;
        for (int i = 0; i < vertices.Count; i++)
        {
            Vector3 v1 = vertices[i];
            Vector3 v2 = vertices[(i + 1) % vertices.Count];
            sum += (v2.x - v1.x) * (v2.z + v1.z);
        }
        return sum > 0.0;
    }
    /// <summary>
    /// Drops Y and intersects the two lines on the XZ plane. The result has y = 0, so callers set
    /// the height themselves.
    /// </summary>
    public static bool LineIntersection(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, ref Vector3 intersection)
    {
        Vector2 intersection0 = new Vector2(0, 0);
        bool value = LineIntersection(new Vector2(p1.x, p1.z), new Vector2(p2.x, p2.z), new Vector2(p3.x, p3.z), new Vector2(p4.x, p4.z), ref intersection0);
        intersection = new Vector3(intersection0.x, 0, intersection0.y);
        return value;
    }
    /// <summary>
    /// Intersects the infinite lines A1–A2 and B1–B2 and does not check segment bounds. tmp is the
    /// 2D cross product of the two directions and mu is the parameter along B. Example: A from
    /// (0,0) to (2,0) and B from (1,-1) to (1,1) give tmp = -4 and mu = 0.5, so the result is
    /// (1,0).
    /// </summary>
    public static bool LineIntersection(Vector2 A1, Vector2 A2, Vector2 B1, Vector2 B2, ref Vector2 intersection)
    {
        float tmp = (B2.x - B1.x) * (A2.y - A1.y) - (B2.y - B1.y) * (A2.x - A1.x);

        // When floatExtensions.Round(tmp, 2) gives zero, the lines are treated as parallel, the
        // point is set to zero and false is returned.
        if (floatExtensions.Round(tmp, 2) == 0)
        {
            // No solution!
            intersection = Vector2.zero;
            return false;
        }

        float mu = ((A1.x - B1.x) * (A2.y - A1.y) - (A1.y - B1.y) * (A2.x - A1.x)) / tmp;
        intersection = new Vector2(B1.x + (B2.x - B1.x) * mu, B1.y + (B2.y - B1.y) * mu);
        return true;
    }

    /// <summary>
    /// Segment test for p1–p2 against p3–p4. The X and Y range checks and the checks of n1 and m1
    /// against n2 clear result, but the intersection point is still written whenever n2 is
    /// non-zero. Callers must therefore check the return value before using the point.
    /// </summary>
    public static bool LineIntersection_OLD(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 intersection)
    {
        bool result = true;

        float d1_x = p2.x - p1.x;
        float d2_x = p3.x - p4.x;
        float mind1_x, maxd1_x;
        if (d1_x < 0)
        {
            maxd1_x = p2.x;
            mind1_x = p1.x;
        }
        else
        {
            mind1_x = p2.x;
            maxd1_x = p1.x;
        }
        if (d2_x > 0)
        {
            if ((mind1_x < p4.x) || (p3.x < maxd1_x))
                result = false;
        }
        else
        {
            if ((mind1_x < p3.x) || (p4.x < maxd1_x))
                result = false;
        }

        float d1_y = p2.y - p1.y;
        float d2_y = p3.y - p4.y;
        float mind1_y, maxd1_y;
        if (d1_y < 0)
        {
            maxd1_y = p2.y;
            mind1_y = p1.y;
        }
        else
        {
            mind1_y = p2.y;
            maxd1_y = p1.y;
        }
        if (d2_y > 0)
        {
            if ((mind1_y < p4.y) || (p3.y < maxd1_y))
                result = false;
        }
        else
        {
            if ((mind1_y < p3.y) || (p4.y < maxd1_y))
                result = false;
        }

        float nd_x = p1.x - p3.x;
        float nd_y = p1.y - p3.y;
        float n1 = d2_y * nd_x - d2_x * nd_y;
        float n2 = d1_y * d2_x - d1_x * d2_y;
        if (n2 > 0)
        {
            if ((n1 < 0) || (n1 > n2))
                result = false;
        }
        else
        {
            if ((n1 > 0) || (n1 < n2))
                result = false;
        }

        float m1 = d1_x * nd_y - d1_y * nd_x;
        if (n2 > 0)
        {
            if ((m1 < 0) || (m1 > n2))
                result = false;
        }
        else
        {
            if ((m1 > 0) || (m1 < n2))
                result = false;
        }
        // n2 is the directions' cross product; zero means the segments are parallel and no point
        // is written.
        if (n2 == 0)
        {
            return false;
        }
        float nary = n1 * d1_x;
        intersection.x = p1.x + nary / n2;

        nary = n1 * d1_y;
        intersection.y = p1.y + nary / n2;

        return result;
    }

    /// <summary>
    /// Returns one wall's four-point footprint: start offset corner, p1, p2 and end offset corner.
    /// The start corner comes from Interseccion0. The end corner is the intersection of this edge's
    /// offset line with the next edge's offset line. Offsets and extensions use each point's
    /// transform right and forward axes, so they depend on how DrawRectasSegmentos last aimed those
    /// transforms.
    /// </summary>
    List<Vector3> PuntosMuro(Vector3 p1, Vector3 p2, Vector3 P3, int i, int i1, float AlturaNivel)
    {


        var int_clockwise = Interior ? 1 : -1; ;
        var AnchoPared = AnchoMuros.Value;


        // Offset across the edge along point i's right axis, with length AnchoMuros and sign from
        // Interior. Example: thickness 0.2, right = (1,0,0) and Interior true give offset points
        // at p − (0.2,0,0).
        var Norma = int_clockwise * (AnchoPared * PoligonoData.Puntos[i].transform.right.normalized);


        var vertices0 = new List<Vector3>();
        Vector3 dir = PoligonoData.Puntos[i].transform.forward.normalized;

        Vector3 p2Original = p2;

        // Pushes the far end 0.035 along the edge; p2Original keeps the unextended corner as the
        // start of the next edge's offset line.
        p2 += dir * 0.035f;

        var P0 = p1 - Norma;
        var P1 = p2 - Norma;

        var Linea1 = new LinePTW(P0, P1, Color.red);
        LineasInterseccion.Add(Linea1);

        Vector3 dir1 = PoligonoData.Puntos[i1].transform.forward.normalized;

        P3 += dir1 * 0.035f;



        var int_clockwise1 = Interior ? 1 : -1; ;
        var AnchoPared1 = AnchoMuros.Value;


        var Norma1 = int_clockwise1 * (AnchoPared1 * PoligonoData.Puntos[i1].transform.right.normalized);



        // The next edge's offset line runs from the shared corner to the next vertex, pushed 0.035
        // along that vertex's forward axis.
        var P3_1 = p2Original - Norma1;
        var P4 = P3 - Norma1;

        var Linea2 = new LinePTW(P3_1, P4, Color.green);
        LineasInterseccion.Add(Linea2);

        var Intersection = Vector3.zero;

        // The intersection is taken on the XZ plane and its height is forced to AlturaNivel. When
        // the two offset lines are parallel, hayInterseccion is false and the plain offset end p2 - Norma is
        // used instead.
        var hayInterseccion = LineIntersection(P0, P1, P3_1, P4, ref Intersection);
        Intersection = new Vector3(Intersection.x, AlturaNivel, Intersection.z);
        // The vertical magenta marker is added only when the two offset lines meet.
        if (hayInterseccion)
        {
            LineasInterseccion.Add(new LinePTW(Intersection, Intersection + new Vector3(0, 20, 0), Color.magenta));
        }



        // Even-indexed edges use their points as they are. Odd-indexed edges shift all four points
        // by a = 1% of Norma, e.g. Norma (0.2,0,0) gives a = (0.002,0,0).
        if (i % 2 == 0)
        {

            // A stored corner equal to zero, or to (0, AlturaNivel, 0) which is stored after a
            // parallel pair, counts as no previous corner. The plain offset start is then used.
            if (Interseccion0.EsExatamenteIgual(Vector3.zero,true, 0.001f) || Interseccion0.EsExatamenteIgual(new Vector3(0, AlturaNivel, 0), true, 0.001f))
            {
                vertices0.Add(p1 - Norma);
            }
            else
            {
                vertices0.Add(Interseccion0);
            }
            // Marker colors: red is the start corner, green p1, blue p2 and black the end corner,
            // each drawn as a 10-unit vertical line.
            LineasGizmo.Add(new LinePTW(vertices0[vertices0.Count - 1], vertices0[vertices0.Count - 1] + new Vector3(0, 10, 0), Color.red));
            vertices0.Add(p1);
            LineasGizmo.Add(new LinePTW(vertices0[vertices0.Count - 1], vertices0[vertices0.Count - 1] + new Vector3(0, 10, 0), Color.green));
            vertices0.Add(p2);
            LineasGizmo.Add(new LinePTW(vertices0[vertices0.Count - 1], vertices0[vertices0.Count - 1] + new Vector3(0, 10, 0), Color.blue));


            if (!hayInterseccion)
            {
                vertices0.Add(p2 - Norma);
            }
            else
            {

                vertices0.Add(Intersection);
            }

            LineasGizmo.Add(new LinePTW(vertices0[vertices0.Count - 1], vertices0[vertices0.Count - 1] + new Vector3(0, 10, 0), Color.black));




        }
        else
        {

            // The same footprint as the even branch, shifted by a.
            Vector3 a = Norma * 0.01f;


            if (Interseccion0.EsExatamenteIgual(Vector3.zero, true, 0.001f) || Interseccion0.EsExatamenteIgual(new Vector3(0, AlturaNivel, 0), true, 0.001f))
            {
                vertices0.Add(p1 - Norma + a);
            }
            else
            {
                vertices0.Add(Interseccion0);
            }
            LineasGizmo.Add(new LinePTW(vertices0[vertices0.Count - 1], vertices0[vertices0.Count - 1] + new Vector3(0, 10, 0), Color.red));
            vertices0.Add(p1 + a);
            LineasGizmo.Add(new LinePTW(vertices0[vertices0.Count - 1], vertices0[vertices0.Count - 1] + new Vector3(0, 10, 0), Color.green));
            vertices0.Add(p2 + a);
            LineasGizmo.Add(new LinePTW(vertices0[vertices0.Count - 1], vertices0[vertices0.Count - 1] + new Vector3(0, 10, 0), Color.blue));


            if (!hayInterseccion)
            {
                vertices0.Add(p2 - Norma + a);
            }
            else
            {

                vertices0.Add(Intersection);
            }
            LineasGizmo.Add(new LinePTW(vertices0[vertices0.Count - 1], vertices0[vertices0.Count - 1] + new Vector3(0, 10, 0), Color.black));
        }

        // Kept for the next wall's start corner. After a parallel pair it holds (0, AlturaNivel,
        // 0), which the next call reads as no corner.
        Interseccion0 = Intersection;

        return vertices0;
    }

    public void InteriorExterior_Click()
    {
      
    }

    /// <summary>
    /// Unsubscribes each piece's click handler before destroying the piece, then destroys the gizmo
    /// vertices and clears both lists.
    /// </summary>
    public void EliminarMuros()
    {
        int count = Muros.Count;

        for (int i = 0; i < count; i++)
        {
            ColliderControllerPTW ColliderMuro = Muros[i].GetComponent<ColliderControllerPTW>();
            if (ColliderMuro != null)
            {
                ColliderMuro.MouseUp_EventThis -= PoligonGeneratorController_MouseUp_EventThis;
            }
            // DestroyImmediate removes the objects within this call, before CrearMuros creates
            // their replacements.
            DestroyImmediate(Muros[i]);
        }
        count = VerticesGizmo.Count;

        for (int i = 0; i < count; i++)
        {
            DestroyImmediate(VerticesGizmo[i]);

        }

        VerticesGizmo.Clear();
        Muros.Clear();
    }

    /// <summary>
    /// Runs every frame. Placement mode runs when CrearPuntos is on, edge insertion when AddPoints
    /// is on, and otherwise the Delete key removes the selected points. Escape clears an active
    /// line lock first, and only when no lock is set does it turn both modes off. Ctrl+Z and Ctrl+Y
    /// run undo and redo when the matching stack is not empty.
    /// </summary>
    private void Update()
    {
        if (InputPTW.GetMouseButtonDown(MouseButtonPTW.LeftButton))
        {
            
            // Each left press refreshes the editor's selectable objects from PadreTodo's children,
            // so points created since the last click can be picked.
            RuntimeEditor.SceneObjects = new List<SeleccionableRuntimeTransformController>(PadreTodo.GetComponentsInChildren<SeleccionableRuntimeTransformController>());
        }

        if (CrearPuntos.isOn)
        {
            UpdateNearestFace();
        }
        else if (AddPoints.isOn)
        {
            CalcularProyeccionRecta();

        }
        else
        {
            if (InputPTW.GetKeyDown(KeyCode.Delete, name, false, true))
            {

                // With CancelNextUpdate set, EditorObjectSelection_SelectionChanged leaves
                // ElementosSeleccionados unchanged, so the loop below still sees the points to
                // delete after the editor selection is cleared.
                EditorObjectSelection.CancelNextUpdate = true;
                EditorObjectSelection.SetSelectedObjects(null, true, true);
                // Each RemovePunto pushes its own snapshot, so deleting three points at once takes
                // three undos to restore.
                int count = ElementosSeleccionados != null ? ElementosSeleccionados.Count : 0;
                for (int i = 0; i < count; i++)
                {
                    RemovePunto(ElementosSeleccionados[i]);

                }


            }
        }

        // Escape first releases a line lock; with no lock set, it leaves both drawing modes.
        if (InputPTW.GetKeyDown(KeyCode.Escape, name, false, true))
        {
            if (FijaraLinea == TipoFijarlinea.Ninguna)
            {
                CrearPuntos.isOn = false;
                AddPoints.isOn = false;

            }
            else
            {

                FijaraLinea = TipoFijarlinea.Ninguna;

            }
        }

        DrawRectasSegmentos();

        // Control must be held and the stack must not be empty before Z is checked; Undo_Click
        // also checks the button state.
        if (Undos.Count > 0 && InputPTW.Control)
        {
            if (InputPTW.GetKeyDown(KeyCode.Z, name, false, true))
            {
                Undo_Click();
            }
        }

        if (Redos.Count > 0 && InputPTW.Control)
        {
            if (InputPTW.GetKeyDown(KeyCode.Y, name, false, true))
            {
                Redo_Click();
            }
        }

    }

    /// <summary>
    /// Moves the laser tip to the physics raycast hit under the mouse. With Control the hit point
    /// is passed through TruncarVector(1), with Shift through TruncarVector(0), and an active line
    /// lock projects it onto Line. A left click outside UI then adds a point at the tip.
    /// </summary>
    private void UpdateNearestFace()
    {
        PuntoCortePoligono.SetActive(false);
        Vector3 MousePosition = Input.mousePosition;
        Ray ray = Camara.ScreenPointToRay(MousePosition);
        // Negative mouse coordinates end the frame early, so no click is processed.
        if (MousePosition.x < 0 || MousePosition.y < 0) return;
        // When the ray hits nothing the tip keeps its previous position, and a click still adds a
        // point there.
        if (Physics.Raycast(ray, out RaycastHit hit))
        {
            Vector3 PuntoRaycast = Vector3.zero;
            if (InputPTW.Control)
            {
                PuntoRaycast = hit.point.TruncarVector(1);
            }
            else if (InputPTW.Shift)
            {
                PuntoRaycast = hit.point.TruncarVector(0);
            }
            else
            {
                PuntoRaycast = hit.point;
            }
            // SeleccionandoLineaActual follows the cursor freely, like Ninguna.
            if (FijaraLinea == TipoFijarlinea.Ninguna || FijaraLinea == TipoFijarlinea.SeleccionandoLineaActual)
            {
                PuntaLaser.transform.position = PuntoRaycast;
            }
            else
            {
                var puntoproyeccion = Line.ProyeccionLinea(PuntoRaycast);

                PuntaLaser.transform.position = puntoproyeccion;
            }
        }

        // Clicks over UI never add points.
        if (!OverGUI.NewUIPointerOver)
            if (InputPTW.GetMouseButtonDown(MouseButtonPTW.LeftButton))
            {
                AddPunto();

            }
    }

    /// <summary>
    /// When CotaData has three vertices, draws the angle disc at the last point, the previous point
    /// and the laser tip, and labels the angle in whole degrees. It indexes Puntos.Count - 2, so
    /// the caller must ensure there are at least two points; OnRenderObject checks Count &gt; 1
    /// before calling.
    /// </summary>
    public void RenderCotaAngulos(PTWGizmos PTWGizmosLineasCotas, PTWGizmos PTWGizmosLineasCotas_Offset)
    {
        var Puntos = PoligonoData.Puntos;

        Vector3 Pos0;
        if (CotaData.Vertices.Count == 3)
        {
            gameObject.SetActive(true);

            Vector3 PA0 = CotaData.Vertices[0].PosicionVertice;
            Vector3 PB1 = CotaData.Vertices[1].PosicionVertice;
            Vector3 PC2 = CotaData.Vertices[2].PosicionVertice;

            var ValueA = Vector3.Distance(PA0, PB1);
            var ValueB = Vector3.Distance(PB1, PC2);
            // The disc radius is 20% of the shorter leg, e.g. legs of 3 and 5 give a radius of
            // 0.6.
            var R = ValueA < ValueB ? ValueA * 0.2f : ValueB * 0.2f;
            Vector3 NormalPLane = default;

            Vector3 p0 = CotaData.Vertices[0].PosicionLocal;
            Vector3 p1 = CotaData.Vertices[1].PosicionLocal;
            Vector3 p2 = CotaData.Vertices[2].PosicionLocal;
            Vector3 temp = Vector3.Cross(p1 - p0, p2 - p0);

            // Each local position moves 0.005 toward the point given by the cross product of the
            // two edge vectors before it is converted to world space.
            Vector3 PA1 = Vector3.MoveTowards(p0, temp, 0.005f);
            Vector3 PB2 = Vector3.MoveTowards(p1, temp, 0.005f);
            Vector3 PC3 = Vector3.MoveTowards(p2, temp, 0.005f);

            Vector3 PA = CotaData.Vertices[0].WorldPosition(PA1);
            Vector3 PB = CotaData.Vertices[1].WorldPosition(PB2);
            Vector3 PC = CotaData.Vertices[2].WorldPosition(PC3);

            PTWGizmosLineasCotas.Draw3DFilledDisc(PA, PB, PC, CotaData.color, new Color(0, 0, 0, 1), R, false, out NormalPLane);

            Pos0 = CotaData.Vertices[0].WorldPosition(p0 + CotaData.OffsetCota);

            // The angle is measured with vectorA, the last point, as the first argument, vectorB
            // the previous point and vectorC the tip.
            Vector3 vectorB = Puntos[Puntos.Count - 2].transform.position;
            Vector3 vectorA = Puntos[Puntos.Count - 1].transform.position;
            Vector3 vectorC = PuntaLaser.transform.position;
            CotaData.Angulo = ColliderExtensions.Angulo( vectorA, vectorB, vectorC);

            IMDraw.Line3D(vectorA, vectorA + Vector3.up * 1f, Color.red);
            IMDraw.Line3D(vectorC, vectorC + Vector3.up * 1f, Color.green);

            Label.text = CotaData.Angulo.ToString("0")+"º" ;         
            Label.gameObject.SetActive(true);

            Vector3 P1 = Pos0;


            LabelTransform.position = P1;
            // The label scales with its distance to the main camera, times CotaData.ScalaOffset.
            LabelTransform.localScale = CotaData.ScalaOffset * Vector3.Distance(P1, Camera.main.transform.position);
        }
    }
    /// <summary>
    /// Hides the angle label and the insertion marker. When a gizmo is active, it also clears the
    /// selection and hides the gizmo. Undo, redo and both mode toggles call this first.
    /// </summary>
    public void OcutarGizmo()
    {
        Label.gameObject.SetActive(false);
        PuntoCortePoligono.gameObject.SetActive(false);

        if (EditorGizmoSystem.ActiveGizmo != null)
        {
            EditorObjectSelection.SetSelectedObjects(null, false, false);
            EditorGizmoSystem.ActiveGizmo.Hide();
        }

    }

    /// <summary>
    /// Button state controls this path, which is also what Ctrl+Z calls.
    /// </summary>
    public void Undo_Click()
    {
        if (UndoBoton.interactable)
        {
            OcutarGizmo();
            // The current state goes onto Redos before Undos is popped, so Redo returns to it.
            AddRedo();
            PoligonoData.FromXML(Undos.Pop().ToString(), AdaptarAterreno);
            UndoBoton.interactable = Undos.Count > 0;

            ToPb_Object();
            UpdateBotonTermminar();
        }
    }

    /// <summary>
    /// Mirror of Undo_Click: the current state goes onto Undos before Redos is popped.
    /// </summary>
    public void Redo_Click()
    {
        if (RedoBoton.interactable)
        {
            OcutarGizmo();
            AddUndo();
            PoligonoData.FromXML(Redos.Pop().ToString(), AdaptarAterreno);
            RedoBoton.interactable = Redos.Count > 0;
            ToPb_Object();
            UpdateBotonTermminar();
        }
    }

    /// <summary>
    /// Runs per camera render. For each edge it draws the base line (green) and two black lines at
    /// wall height + 0.01 and at half of that, writes the edge length at its midpoint, and scales
    /// points and labels with camera distance. Example: points (0,0,0) and (3,0,4) give the label
    /// "5.00". Cotas is indexed in step with Puntos.
    /// </summary>
    void OnRenderObject()
    {



        var Puntos = PoligonoData.Puntos;
        var Cotas = PoligonoData.Cotas;
        int Count = PoligonoData.Puntos.Count;

        if (Count > 0)
        {
            for (int i = 0; i < Count - 1; i++)
            {

                IMDraw.Line3D(Puntos[i].transform.position, Puntos[i + 1].transform.position, new Color(0, 1, 0, 2), 0);

                // Example: AltoMuros 2.5 puts the top line at 2.51 and the middle line at 1.255
                // above each point.
                Vector3 PosiciónYMuro = new Vector3(0, AltoMuros.Value + 0.01f, 0);
                IMDraw.Line3D(Puntos[i].transform.position + PosiciónYMuro, Puntos[i + 1].transform.position + PosiciónYMuro, new Color(0, 0, 0, 2), 0);
                PosiciónYMuro = new Vector3(0, AltoMuros.Value + 0.01f, 0) * 0.5f;
                IMDraw.Line3D(Puntos[i].transform.position + PosiciónYMuro, Puntos[i + 1].transform.position + PosiciónYMuro, new Color(0, 0, 0, 2), 0);

                Cotas[i].text = Vector3.Distance(Puntos[i].transform.position, Puntos[i + 1].transform.position).ToString("0.00");

                Cotas[i].gameObject.transform.position = (Puntos[i].transform.position + Puntos[i + 1].transform.position) * 0.5f;
                var DistanceToCamaraPunto = Vector3.Distance(Camara.transform.position, Puntos[i].transform.position);


                Puntos[i].transform.localScale = PuntaLaser.transform.localScale * DistanceToCamaraPunto * RatioDistanciaCamaraPuntos;
                Cotas[i].gameObject.transform.localScale = PuntaLaser.transform.localScale * DistanceToCamaraPunto * RatioDistanciaCamara;
                // VisibleCota also shows or hides the area label as a side effect.
                Cotas[i].gameObject.SetActive(VisibleCota(i));
                

                // Labels of door and window edges are raised by the point's Altura.
                if (PoligonoData.PuntosData[i].Tipo == TipoPuntoPoligono.Puerta || PoligonoData.PuntosData[i].Tipo == TipoPuntoPoligono.Ventana)
                {

                    Cotas[i].gameObject.transform.position = new Vector3(Cotas[i].gameObject.transform.position.x, Cotas[i].gameObject.transform.position.y + PoligonoData.PuntosData[i].Altura, Cotas[i].gameObject.transform.position.z);
                }
            }

            // The last point's label and marker are handled after the loop, because its edge goes
            // either to the laser tip or back to the first point.
            int index_0 = Count - 1;

            var DistanceToCamaraPunto_0 = Vector3.Distance(Camara.transform.position, Puntos[index_0].transform.position);
            Puntos[index_0].transform.localScale = PuntaLaser.transform.localScale * DistanceToCamaraPunto_0 * RatioDistanciaCamaraPuntos;
            LabelSuperficie_Transform.localScale = PuntaLaser.transform.localScale * Vector3.Distance(Camara.transform.position, LabelSuperficie_Transform.position) * RatioDistanciaCamaraPuntos;
            Cotas[index_0].gameObject.transform.localScale = PuntaLaser.transform.localScale * DistanceToCamaraPunto_0 * RatioDistanciaCamara;


            // While placing points, the last edge runs to the laser tip and its label is always
            // shown; otherwise the outline closes back to point 0.
            if (CrearPuntos.isOn)
            {
                IMDraw.Line3D(Puntos[Count - 1].transform.position, PuntaLaser.transform.position, new Color(1, 1, 0, 2), 0);

                Cotas[index_0].text = Vector3.Distance(Puntos[index_0].transform.position, PuntaLaser.transform.position).ToString("0.00");

                Cotas[index_0].gameObject.transform.position = (Puntos[index_0].transform.position + PuntaLaser.transform.position) * 0.5f;

                PuntaLaser.gameObject.SetActive(true);
                Cotas[index_0].gameObject.SetActive(true);



             
                // The angle needs two placed points plus the laser tip.
                if (Count > 1)
                {
                    RenderCotaAngulos(helperPTW.CintaMain_MeshEditor.PTWGizmos, helperPTW.CintaMain_MeshEditor.PTWGizmos);
                }
            }
            else
            {
                IMDraw.Line3D(Puntos[Count - 1].transform.position, Puntos[0].transform.position, new Color(1, 1, 0, 2), 0);
                Cotas[index_0].text = Vector3.Distance(Puntos[index_0].transform.position, Puntos[0].transform.position).ToString("0.00");
                Cotas[index_0].gameObject.transform.position = (Puntos[index_0].transform.position + Puntos[0].transform.position) * 0.5f;
                Cotas[index_0].gameObject.SetActive(VisibleCota(index_0));
            }
        }
    }

    /// <summary>
    /// Decides whether the label of edge index is shown. It is hidden in insert mode. With a
    /// selection, it is shown only when the edge touches a selected point, and the last edge wraps
    /// to point 0. With no selection it is shown. The insert-mode and no-selection branches also
    /// hide or show the area label.
    /// </summary>
    private bool VisibleCota (int index)
    {
        if (AddPoints.isOn)
        {
            LabelSuperficie_Transform.gameObject.SetActive(false);
            return false;
        }
        else if (ElementosSeleccionados != null && ElementosSeleccionados.Count != 0)
        {
            GameObject Punto1;
            // The edge after the last point closes back to point 0.
            if (index+1 < PoligonoData.Puntos.Count)
                Punto1 = PoligonoData.Puntos[index + 1];
            else
                Punto1 = PoligonoData.Puntos[0];

            var Numero = ElementosSeleccionados.Count;
            for (int i = 0; i < Numero; i++)
            {
                if (ElementosSeleccionados[i] == PoligonoData.Puntos[index] || ElementosSeleccionados[i] == Punto1)
                {
                    return true;
                }
            }

            return false;
        }
        else
        {

            LabelSuperficie_Transform.gameObject.SetActive(true);
            return true;
        }
    }

    /// <summary>
    /// Insert mode, active only with at least two points. It snaps the laser tip to the nearest
    /// point on any edge, including the closing edge last → 0. It shows the cut marker facing the
    /// edge start, labels the distances to both edge ends and inserts a point after the edge start
    /// on click. Example: edge (0,0,0)–(4,0,0) and tip (1,0,2) project to (1,0,0), with labels 1.00
    /// and 3.00.
    /// </summary>
    private void CalcularProyeccionRecta()
    {
        var Puntos = PoligonoData.Puntos;
        if (Puntos.Count > 1)
        {
            Vector3 MousePosition = Input.mousePosition;
            Ray ray = Camara.ScreenPointToRay(MousePosition);
            if (MousePosition.x < 0 || MousePosition.y < 0) return;
            if (Physics.Raycast(ray, out RaycastHit hit))
            {
                if (InputPTW.Control)
                {
                    PuntaLaser.transform.position = hit.point.TruncarVector(1);
                }
                else if (InputPTW.Shift)
                {
                    PuntaLaser.transform.position = hit.point.TruncarVector(0);
                }
                else
                {
                    PuntaLaser.transform.position = hit.point;
                }
            }

            float minDistance = float.MaxValue;
            Vector3 minPoint = Vector3.zero;
            int pe = Puntos.Count;
            int indexPunto = -1;
            // The last index pairs with point 0 so the closing edge is also tested.
            for (int i = 0; i < pe; i++)
            {
                Vector3 projectedPoint = (i >= pe - 1) ? PuntaLaser.transform.position.ProyectarenSegmento(Puntos[i].transform.position, Puntos[0].transform.position) : PuntaLaser.transform.position.ProyectarenSegmento(Puntos[i].transform.position, Puntos[i + 1].transform.position);
                float distance = Vector3.Distance(PuntaLaser.transform.position, projectedPoint);
                // The strict comparison keeps the first edge when two distances tie.
                if (minDistance > distance)
                {
                    minDistance = distance;
                    minPoint = projectedPoint;
                    indexPunto = i;
                }
            }

            if (indexPunto != -1)
            {
                PuntaLaser.gameObject.SetActive(true);
                PuntaLaser.transform.position = minPoint;
                PuntoCortePoligono.transform.position = minPoint;
                PuntoCortePoligono.transform.LookAt(Puntos[indexPunto].transform);
                // The marker is twice the wall thickness plus 0.1 wide and twice the height plus
                // 0.1 tall. Example: thickness 0.2 and height 2.5 give 0.6 × 5.2.
                PuntoCortePoligono.transform.localScale = new Vector3((AnchoMuros.Value + 0.1f) * 2, (AltoMuros.Value + 0.1f) * 2, 0.01f);
                PuntoCortePoligono.SetActive(true);
                LabelCorte_0.text = Vector3.Distance(Puntos[indexPunto].transform.position, minPoint).ToString("0.00");
                LabelTransform_0.position = (Puntos[indexPunto].transform.position + minPoint) * 0.5f;
                LabelTransform_0.localScale = PuntaLaser.transform.localScale * Vector3.Distance(Camara.transform.position, LabelTransform_0.transform.position) * RatioDistanciaCamara;
                // On the closing edge the far end is point 0.
                if (indexPunto + 1 >= Puntos.Count)
                {
                    LabelCorte_1.text = Vector3.Distance(Puntos[0].transform.position, minPoint).ToString("0.00");
                    LabelTransform_1.position = (Puntos[0].transform.position + minPoint) * 0.5f;
                }
                else
                {
                    LabelCorte_1.text = Vector3.Distance(Puntos[indexPunto + 1].transform.position, minPoint).ToString("0.00");
                    LabelTransform_1.position = (Puntos[indexPunto + 1].transform.position + minPoint) * 0.5f;
                }
                LabelTransform_1.localScale = PuntaLaser.transform.localScale * Vector3.Distance(Camara.transform.position, LabelTransform_1.transform.position) * RatioDistanciaCamara;

                if (!OverGUI.NewUIPointerOver)
                    if (InputPTW.GetMouseButtonDown(MouseButtonPTW.LeftButton))
                    {
                        // On the closing edge, index + 1 equals the point count, so the new point
                        // goes after the last one.
                        InserPunto(indexPunto + 1);
                    }
            }
            else
            {
                PuntoCortePoligono.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the two cut labels only in insert mode, hides the angle label and turns the per-edge
    /// labels off while inserting.
    /// </summary>
    public void AddPoints_Change()
    {
        OcutarGizmo();
        LabelCorte_0.gameObject.SetActive(AddPoints.isOn);
        LabelCorte_1.gameObject.SetActive(AddPoints.isOn);
        Label.gameObject.SetActive(false);
        PoligonoData.CotasActivas(!AddPoints.isOn);
    }

    /// <summary>
    /// The laser tip is shown only while placing points.
    /// </summary>
    public void CrearPuntos_Change()
    {
        OcutarGizmo();
        PuntaLaser.SetActive(CrearPuntos.isOn);
    }

    /// <summary>
    /// Adds the fixed points (0,0,5) and (5,0,0) through the normal placement path, each with its
    /// own undo snapshot.
    /// </summary>
    public void Prueba_clic()
    {
        PuntaLaser.transform.position = new Vector3(0, 0, 5);
        AddPunto();
        PuntaLaser.transform.position = new Vector3(5, 0, 0);
        AddPunto();

    }

    /// <summary>
    /// Adds a point at the laser tip, pushing a snapshot first, then rebuilds the angle dimension
    /// and all geometry.
    /// </summary>
    private void AddPunto()
    {

        // A position that PoligonoData.ExistePunto already reports is ignored, and no undo entry
        // is pushed.
        if (!PoligonoData.ExistePunto(PuntaLaser.transform.position))
        {
            AddUndo();

            PoligonoData.AddPunto(PuntaLaser.transform.position, AdaptarAterreno);
            CrearCotasData();
            ToPb_Object();
            UpdateBotonTermminar();
        }
    }

    /// <summary>
    /// Finishing needs three points when a slab is generated and two otherwise, enough for a single
    /// wall.
    /// </summary>
    public void UpdateBotonTermminar()
    {
        if (GenerarSuelo.isOn)
        {
            BotonTemrinar.interactable = PoligonoData.Puntos.Count > 2;
        }
        else
        {
            BotonTemrinar.interactable = PoligonoData.Puntos.Count >= 2;

        }
    }

    /// <summary>
    /// Pushes the current PoligonoData XML and enables the undo button.
    /// </summary>
    public void AddUndo()
    {
        Undos.Push(PoligonoData.ToXML());

        UndoBoton.interactable = Undos.Count != 0;
    }

    private void AddRedo()
    {
        Redos.Push(PoligonoData.ToXML());

        RedoBoton.interactable = Redos.Count != 0;

    }

    /// <summary>
    /// Inserts a point at index after pushing a snapshot, then rebuilds the angle dimension and
    /// geometry.
    /// </summary>
    private void InserPunto(int index)
    {
        AddUndo();
        PoligonoData.InserPunto(index);

        CrearCotasData();
        ToPb_Object();
        // Needs more than two points whatever the GenerarSuelo setting.
        BotonTemrinar.interactable = PoligonoData.Puntos.Count > 2;
    }

    /// <summary>
    /// With two or more points, rebuilds CotaData as last point (0), previous point (1) and laser
    /// tip (2), tints the last point green, the previous point yellow and the tip magenta. With
    /// fewer than two points nothing changes.
    /// </summary>
    private void CrearCotasData()
    {
        var Puntos = PoligonoData.Puntos;
        int numero = Puntos.Count;
        if (numero > 1)
        {
            int count = Puntos.Count;
            for (int i = 0; i < count; i++)
            {
                Puntos[Puntos.Count - 1].GetComponent<Renderer>().material.color = new Color(0, 1, 0, 2);
            }

            if (CotaData == null) CotaData = new CotaData();
            CotaData.Clear();

            CotaData.color = new Color(0, 1, 0, 0.25f);
            // The local variable named Vector3 hides the type name inside this method.
            CotaverticeData Vector3 = new CotaverticeData(Puntos[Puntos.Count - 1].GetComponent<MeshFilter>(), 0, null, 0, null, TipoCotaPTW.Angulo);
            CotaData.AddVertice(Vector3);
            Vector3 = new CotaverticeData(Puntos[Puntos.Count - 2].GetComponent<MeshFilter>(), 1, null, 0, null, TipoCotaPTW.Angulo);
            CotaData.AddVertice(Vector3);
            Vector3 = new CotaverticeData(PuntaLaser.GetComponent<MeshFilter>(), 2, null, 0, null, TipoCotaPTW.Angulo);
            CotaData.AddVertice(Vector3);

            Puntos[Puntos.Count - 2].GetComponent<Renderer>().material.color = new Color(1, 1, 0, 2);
            PuntaLaser.GetComponent<Renderer>().material.color = new Color(1, 0, 1, 2);
        }
    }
    /// <summary>
    /// Pushes a snapshot, removes the point and rebuilds; the finish button is then updated for the
    /// smaller point count.
    /// </summary>
    private void RemovePunto(GameObject Punto)
    {
        AddUndo();
        PoligonoData.RemovePunto(Punto);
        ToPb_Object();

        UpdateBotonTermminar();
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Ends the session and returns the top asset, or null when neither walls nor a slab were
    /// generated. It hides the UI and builds assets from the current pieces. It then clears the
    /// selection, restores the laser color, disposes PoligonoData, clears the active input module,
    /// unsubscribes events and restores click-select.
    /// </summary>
    public AssetMesh TerminarPoligono()
    {

        // Returns null with no other effect when Init has never assigned the editor selection.
        if (EditorObjectSelection == null) return null;

        PuntoCortePoligono.SetActive(false);

        PanelDrawPoligono.SetActive(false);

        if (GenerarSuelo.isOn)
        {
            DrawPoligonPTW_Controller.PonerDefaultMaterialToPb_Object();
        }

        CotaData.Clear();

        // Assets are built while the wall objects and the slab controller are still set up, before
        // PoligonoData is disposed.
        AssetMesh ASSETPLANTILLA = CrearPrimitivasMuros();

        Label.gameObject.SetActive(false);

        LabelSuperficie.gameObject.SetActive(false);
      

        EditorObjectSelection.CancelNextUpdate = true;
        EditorObjectSelection.SetSelectedObjects(null, true, true);

        PuntaLaser.SetActive(false);
        PuntaLaser.GetComponent<Renderer>().sharedMaterial.color = Color0;

        PoligonoData.Dispose();

        InputPTW.SetModuloActivo("");

        // Unsubscribing also gives the editor PadreTodo's selectable children again.
        RegistrarEventos(false);

        EditorObjectSelection.ObjectSelectionSettings.CanClickSelect = CanClickSelect;
    

        return ASSETPLANTILLA;
    }

    /// <summary>
    /// Turns each wall piece into its own primitive asset, named "Wall 000", "Wall 001" and so on,
    /// then groups the assets by the GenerarSuelo and Padre settings and returns the top asset. Any
    /// exception is logged, and the method returns whatever had been assigned so far, possibly
    /// null.
    /// </summary>
    public AssetMesh CrearPrimitivasMuros()
    {
        AssetMesh ASSETPLANTILLA = null;
        try
        {

            List<AssetMesh> item2 = new List<AssetMesh>();

          

            // Reset, so CarpetaMuros is non-null below only when a walls folder is created in this
            // call.
            CarpetaMuros = null;
            if (GenerarMuros.isOn)
            {
                int count = Muros.Count;

                for (int i = 0; i < count; i++)
                {
                    DrawPoligonPTW_Controller CrearPrimitivaVacia = DrawPoligonPTW_Controller.CrearPrimitivaVacia(false);
                    CrearPrimitivaVacia.Asset.Creandose = true;
                    CrearPrimitivaVacia.AssetMesh.Nombre = "Wall " + i.ToString("000");
                    pb_Object componenteObjetoPlanatilla = Muros[i].GetComponent<pb_Object>();
                    // The click handler component is removed before conversion, so converted walls
                    // no longer respond to the wall click handler.
                    DestroyImmediate(componenteObjetoPlanatilla.GetComponent<ColliderControllerPTW>());
                    CrearPrimitivaVacia.fromPb_objet(componenteObjetoPlanatilla, true, true);
                    CrearPrimitivaVacia.RecolocarTransformadadePB_Object(AlingType.button);
                    CrearPrimitivaVacia.Asset.Creandose = false;

                    item2.Add(CrearPrimitivaVacia.AssetMesh);
                }




                // Muros is cleared without destroying its objects, so a later EliminarMuros does
                // not touch the converted walls.
                Muros.Clear();
                // With a slab, or with no Padre, the walls go into a "Walls" folder whose pivot is
                // moved to the center of mass. Without a slab but with Padre, each wall asset is
                // parented to Padre directly.
                if (GenerarSuelo.isOn || Padre == null)
                {
                    CarpetaMuros = helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew.AddCarpetayMeterAssets("Walls", item2, !GenerarSuelo.isOn, !GenerarSuelo.isOn, false);
                    CarpetaMuros.Controller.SetPivotToCenterofMass(AlingType.button);
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        item2[i].PadreAsset = Padre.AssetMesh;
                    }
                }
            }
            List<AssetMesh> listaAssetMesh = new List<AssetMesh>();
            if (GenerarSuelo.isOn)
            {
                DrawPoligonPTW_Controller.AssetMesh.Nombre = "Roof";
                DrawPoligonPTW_Controller.RecolocarTransformadadePB_Object(AlingType.button);
                listaAssetMesh.Add(DrawPoligonPTW_Controller.AssetMesh);
            }

            if (GenerarMuros.isOn)
            {
                listaAssetMesh.Add(CarpetaMuros);

            }

            // With a slab, the slab (named "Roof") and the walls folder go into a "New Building"
            // folder, which is parented to Padre when one is set and returned.
            if (GenerarSuelo.isOn)
            {

                AssetMesh item = helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew.AddCarpetayMeterAssets("New Building", listaAssetMesh, true, false, false);

                if(Padre!=null)
                    item.PadreAsset = Padre.AssetMesh;
                item.Controller.SetPivotToCenterofMass(AlingType.button);

                ASSETPLANTILLA = item;
            }
            else
            {
                // Without a slab, the walls folder is returned when it exists, after being
                // parented to Padre. Otherwise every wall is parented to Padre and the first wall
                // is returned; with no walls that lookup throws and is caught above.
                if (GenerarMuros.isOn)
                {
                    if (CarpetaMuros != null)
                    {
                        if (Padre != null)
                        {
                            CarpetaMuros.PadreAsset = Padre.AssetMesh;
                        }
                        ASSETPLANTILLA = CarpetaMuros;
                    }
                    else
                    {
                        // This branch is reached only when Padre was set, because with no Padre
                        // the folder above is always created.
                        if (Padre != null)
                            for (int i = 0, m = item2.Count; i < m; i++)
                            {
                                item2[i].PadreAsset = Padre.AssetMesh;
                            }
                        ASSETPLANTILLA = item2[0];
                    }
                }
                else
                {
                    ASSETPLANTILLA = null;
                }
            }


        }
        catch (Exception ex)
        {
            DebugPTW.logError("Error en CrearPrimitivas Muros:", ex);

        }

        return ASSETPLANTILLA;
    }

    /// <summary>
    /// Runs every frame from Update. It draws a vertical black post at each point and at its
    /// wall-thickness offset. It handles the A-key line lock, aims the last two points' transforms,
    /// draws long grey guide lines through them, then draws the locked line and the intersection
    /// marker lines.
    /// </summary>
    private void DrawRectasSegmentos()
    {
        var Puntos = PoligonoData.Puntos;
        Vector3 a = Vector3.zero;
        int count = Puntos.Count;
        // Only the last two points, or the single one, are aimed this frame.
        int inicio = count > 1 ? count - 2 : 0;

        Color color1 = new Color(0, 0, 0, 0.2f);


        int ie = 0;
        while (ie < count)
        {
            IMDraw.Line3D(Puntos[ie].transform.position, Puntos[ie].transform.position + Vector3.up * (AltoMuros.Value + 0.5f), Color.black);

          
            // The offset post uses AnchoMuros + 0.025 on the same side as the walls built by
            // PuntosMuro.
            int int_clockwise = Interior ? -1 : 1; ;
            var AnchoPared = AnchoMuros.Value + 0.025f;
            var Norma = int_clockwise * (AnchoPared * PoligonoData.Puntos[ie].transform.right.normalized);


            IMDraw.Line3D(Puntos[ie].transform.position + Norma, Puntos[ie].transform.position + Norma + Vector3.up * (AltoMuros.Value + 0.5f), Color.black);
            ie++;
        }





        // The key is read once here and used again after the aiming loop, so the line is captured
        // from the directions set this frame.
        bool GetKeyDown3 = InputPTW.GetKeyDown(KeyCode.A, name, false, true);
        if (GetKeyDown3)
        {
            // Plain A with a lock already set releases it. Otherwise Shift locks the previous
            // line, and Control locks the next (closing) line when there are more than two points,
            // or else the current line. Plain A locks the current line.
            if (!InputPTW.Shift && !InputPTW.Control && FijaraLinea != TipoFijarlinea.Ninguna)
            {
                FijaraLinea = TipoFijarlinea.Ninguna;
                helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Dibujo libre"));
            }
            else
            {
                if (InputPTW.Shift)
                {
                    FijaraLinea = TipoFijarlinea.LineaAnterior;
                    helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Fijado a la linea Anterior, pulsa ESC, para quitar la fijación"));

                }
                else if (InputPTW.Control)
                {

                    if (Puntos.Count > 2)
                    {
                        FijaraLinea = TipoFijarlinea.LineaSiguiente;
                        helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Fijado a la linea siguiente, pulsa ESC, para quitar la fijación"));

                    }
                    else
                    {
                        FijaraLinea = TipoFijarlinea.LineaActual;

                        helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Fijado a la linea actual, pulsa ESC, para quitar la fijación"));
                    }
                }
                else
                {
                    FijaraLinea = TipoFijarlinea.LineaActual;
                    helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Fijado a la linea actual, pulsa ESC, para quitar la fijación"));
                }

                // The previous-line lock needs two points and falls back to the current line when
                // there are fewer.
                if (FijaraLinea == TipoFijarlinea.LineaAnterior && Puntos.Count < 2)
                {
                    FijaraLinea = TipoFijarlinea.LineaActual;
                    helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Fijado a la linea actual, pulsa ESC, para quitar la fijación"));
                }
            }
        }





        // This loop does not aim earlier points. Their forward and right axes stay as they were
        // last set, and PuntosMuro uses those axes for offsets.
        int index = inicio;
        while (index < count)
        {

            if (index < count - 1)
            {
                Puntos[index].transform.LookAt(Puntos[index + 1].transform);
            }
            else
            {

                if (CrearPuntos.isOn)
                {

                    Puntos[index].transform.LookAt(PuntaLaser.transform);
                }
                else
                {

                    Puntos[index].transform.LookAt(Puntos[0].transform);
                }
            }

            // Guide lines reach 1000 units both ways along the point's forward axis.
            Vector3 P3 = Puntos[index].transform.position - Puntos[index].transform.forward * 1000;
            Vector3 P2 = Puntos[index].transform.position + Puntos[index].transform.forward * 1000;

            IMDraw.Line3D(P3, P2, color1);

            index++;
        }

        // Line is captured only on the frame A is pressed, so later cursor movement does not shift
        // a locked line.
        if (GetKeyDown3)
        {
            // With no points the current-line lock is cancelled before Puntos is indexed.
            if (FijaraLinea == TipoFijarlinea.LineaActual && Puntos.Count == 0)
            {
                FijaraLinea = TipoFijarlinea.Ninguna;
            }

            if (FijaraLinea == TipoFijarlinea.LineaActual)
            {

                Vector3 P3 = Puntos[Puntos.Count - 1].transform.position - Puntos[Puntos.Count - 1].transform.forward * 1000;
                Vector3 P2 = PuntaLaser.transform.position + Puntos[Puntos.Count - 1].transform.forward * 1000;
                color1 = new Color(1, 0, 0, 2);

                Line = new LinePTW(P3, P2);
            }

            if (FijaraLinea == TipoFijarlinea.LineaAnterior && Puntos.Count > 1)
            {

                Vector3 P3 = Puntos[Puntos.Count - 2].transform.position - Puntos[Puntos.Count - 2].transform.forward * 1000;
                Vector3 P2 = Puntos[Puntos.Count - 1].transform.position + Puntos[Puntos.Count - 2].transform.forward * 1000;
                color1 = new Color(1, 0, 0, 2);

                Line = new LinePTW(P3, P2);
            }

            if (FijaraLinea == TipoFijarlinea.LineaSiguiente && Puntos.Count > 1)
            {
                // The next-line lock aims the last point at the first, along the closing edge, and
                // builds the line from that direction.
                Puntos[Puntos.Count - 1].transform.LookAt(Puntos[0].transform);

                Vector3 P3 = Puntos[Puntos.Count - 1].transform.position - Puntos[Puntos.Count - 1].transform.forward * 1000;
                Vector3 P2 = Puntos[0].transform.position + Puntos[Puntos.Count - 1].transform.forward * 1000;
                color1 = new Color(1, 0, 0, 2);

                Line = new LinePTW(P3, P2);

            }
        }


        // Ninguna and SeleccionandoLineaActual draw no locked line.
        if (FijaraLinea != TipoFijarlinea.Ninguna && FijaraLinea != TipoFijarlinea.SeleccionandoLineaActual)
        {
            Line.Draw(new Color(1, 0, 0, 2));
        }

        // Draws the offset lines and corner markers that the last PuntosMuro calls stored.
        count = LineasInterseccion.Count;
        int i = 0;

        while (i < count)
        {
            a = LineasInterseccion[i].A;
            Vector3 b = LineasInterseccion[i].B;
            color1 = LineasInterseccion[i].Color;

            IMDraw.Line3D(a, b, color1);
            i++;
        }
    }

    private void EditorObjectSelection_MultiSelectionEndPTW_Event(List<GameObject> Seleccionados)
    {
    }

    private void EditorObjectSelection_MultiSelectionStartPTWEvent()
    {
    }

    /// <summary>
    /// Deletion is never cancelled here; the same holds for the pre-delete handler below.
    /// </summary>
    private void EditorObjectSelection_SelectionDeleted(List<GameObject> deletedObjects, out bool Cancel)
    {
        Cancel = false;
    }

    private void EditorObjectSelection_SelectionDeleted_Before(ref List<GameObject> deletedObjects, out bool Cancel)
    {
        Cancel = false;
    }

    /// <summary>
    /// Unless CancelNextUpdate is set, stores the new selection and colors deselected objects green
    /// and selected ones red. It also clears the wall selection when zero or several objects are
    /// selected. The gizmo orientation is refreshed in every case.
    /// </summary>
    private void EditorObjectSelection_SelectionChanged(ObjectSelectionChangedEventArgs selectionChangedEventArgs)
    {

        // When the flag is set, the previous ElementosSeleccionados is kept, which the Delete path
        // relies on.
        if (!EditorObjectSelection.CancelNextUpdate)
        {


            ElementosSeleccionados = selectionChangedEventArgs.SelectedObjects;

            int Cont0 = selectionChangedEventArgs.DeselectedObjects.Count;
            for (int i = 0; i < Cont0; i++)
            {
                selectionChangedEventArgs.DeselectedObjects[i].GetComponent<Renderer>().material.color = new Color(0,1,0,2);
            }
            Cont0 = selectionChangedEventArgs.SelectedObjects.Count;
            for (int i = 0; i < Cont0; i++)
            {
                selectionChangedEventArgs.SelectedObjects[i].GetComponent<Renderer>().material.color = new Color(1, 0, 0, 2);
            }

            // Only a single selected object keeps the current wall selection.
            if (ElementosSeleccionados.Count == 0 || ElementosSeleccionados.Count > 1)
            {
                MuroSeleccionado = null;
            }
        }
        UpdateRotacionGizmo();
    }

    /// <summary>
    /// Orients the active gizmo for the first selected point. It does nothing when there is no
    /// selection or no active gizmo.
    /// </summary>
    public void UpdateRotacionGizmo()
    {

        if (ElementosSeleccionados == null || ElementosSeleccionados.Count == 0) return;
        
            Gizmo gizmo = EditorGizmoSystem.ActiveGizmo;
        if (gizmo != null)
        {
            // In local mode the gizmo looks at the next or previous point, chosen by the Next
            // toggle. When there is no such neighbour its rotation is reset to zero. A selected
            // object that is not a polygon point leaves the gizmo as it is.
            if (LocalGizmo.isOn)
            {
                PanelNextPrevio.SetActive(true);

                var Index = PoligonoData.DamePuntoDataIndexFromPunto(ElementosSeleccionados[0]);
                if (Index != -1)
                {
                    PuntoDataPoligono PuntoDataPoligono;
                    if (Next.isOn)
                    {
                        PuntoDataPoligono = PoligonoData.DamePuntoDataSiguiente(Index);
                    }
                    else
                    {
                        PuntoDataPoligono = PoligonoData.DamePuntoDataAnterior(Index);
                    }

                    if (PuntoDataPoligono != null)
                    {
                        gizmo.transformPTW.LookAt(PuntoDataPoligono.Punto.transform);
                    }
                    else
                    {
                        // With no neighbour, the gizmo falls back to the world-aligned rotation
                        // also used when local mode is off.
                        gizmo.transformPTW.eulerAngles = Vector3.zero;

                    }

                }
            }
            else
            {
                PanelNextPrevio.SetActive(false);
                gizmo.transformPTW.eulerAngles = Vector3.zero;
            }
        }
    }
}
