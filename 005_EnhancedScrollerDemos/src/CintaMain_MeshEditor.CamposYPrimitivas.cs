/*
 * Holds the editor's shared scene state: object lists, selections, undo/redo stacks, display
 * colours and limits. It also provides the entry points that start and finish drawing a primitive,
 * duplicate selected objects, bring deleted objects back and reinitialise script class instances.
 * Starting a primitive saves the current edit type, selection mode and click-select setting into
 * the fields ending in 0, then makes the object layer selectable. TerminarDibujarPrimitiva puts
 * click-select back, clears that layer bit and returns to Object selection mode. Cloning runs
 * Duplicate_Click, then Clonar, then InicializarDescendencia, so each clone and all its
 * descendants end up in Objetos with the gizmo line material.
 */
using MyBox;
using SolvotoCore;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using RTEditor_V12;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;


public partial class CintaMain_MeshEditor : MonoBehaviour
{
    #region Public Fields
    [SerializeField]
    public List<pb_Face> CarasSeleccionadas_pb_face = new List<pb_Face>();
    //si quieres dibujarlo en modo Genuino o como dibujar los planos de corte en zbrush
    public bool DrawTodoslosPP = true;

    [Separator("Planos de Corte")]
    public List<PlanodeCorteController> PlanosdeCorte = new List<PlanodeCorteController>();
    [Separator("Cotas")]
    public List<LaserCotasController> LaserCotas = new List<LaserCotasController>();


    [Separator("Transform Gizmo Settings")]
    public Vector3 ValoresMaximosTransformGizmo = new Vector3(1000f,1000f,1000f);
    public Vector3 ValoresMínimosTransformGizmo = new Vector3(-1000f, -1000f, -1000f);


    // Luces
    public List<LucesPTW> Luces = new List<LucesPTW>();
    public float DistanciaMaximaSombraLucesSQR = 625f; // (25*25)
    public int LucesProcesadasMaximasPorFotograma = 5;
    public int LucesMaximasconSombras = 10;
    [Header("Aling Object Setting")]
    public Vector3 MultiplicadorSizeAlingsSpheres = new Vector3(0.0025f,0.0025f,0.0025f);

    [Header("Optimizando Colliders")]
    public int VerticesMaximosColliders = 250;
    //Para no repetir los vertices si tengo clonado un objeto con la misma malla.
    public HashSet<Mesh> MallasClonadas = new HashSet<Mesh>();

    public float kSoftnessRotation = 0.1f;

    #endregion
    #region Private Serializable Fields
    [Header("Otros")]
    public List<GameObject> MenusOcultar = new List<GameObject>();
    public List<GameObject> MenusOcultar1 = new List<GameObject>();


    public bool SeleccionarObjetosEnCintaMain = true;
    TipodeAction _TipodeAction = TipodeAction.nada;
    #endregion
    public bool PruebasdeCarga = true;


    //Cambiar Color de colores de demostracion
    #region Public Fields

    public bool GuardarCarasParaCargardeNuevoenSixMeshMaker = true;


    /// <summary>
    /// Wireframe colours by object kind; the asset colour has alpha 0, so with these defaults asset
    /// wireframes are fully transparent, while selected ones are opaque yellow.
    /// </summary>
    public Color WireFrimeColorPBObject = new Color(1, 1, 1, 0.85f);
    public Color WireFrimeColorAsset = new Color(1f, 1f, 1, 0f);
    public Color WireFrimeColorSelected = new Color(1f, 1f, 0f, 1f);



    /// <summary>
    /// The vertex colour for these objects also starts with alpha 0, so those vertices are
    /// invisible until the value is changed in the inspector.
    /// </summary>
    public Color VertexColorPBObject = new Color(1f, 0f, 0f, 0f);
    public Color VertexColorPBObjectNormal = Color.grey;

    public Color VertexColorAsset = new Color(0.25f, 0.25f, 0.25f, 0.25f);
    /// <summary>
    /// Alpha values for rulers, from 0 (transparent) to 1 (opaque): 0.1 when deselected and 0.85
    /// when selected.
    /// </summary>
    public float AlphaRulerDeselect = 0.1f;
    public float AlphaRulerSelect = 0.85f;

    public List<DrawPoligonPTW_Controller> Objetos = new List<DrawPoligonPTW_Controller>();
    //Los objetos transparentes no necesitan un colider.Con esto consigo que el asset de su nombre en el arbol pero no caiga en el c`rawcast

    public List<DrawPoligonPTW_Controller> ObjetosPBTransparentes = new List<DrawPoligonPTW_Controller>();
    public List<DrawPoligonPTW_Controller> ObjetosEnviroment = new List<DrawPoligonPTW_Controller>();
    /// <summary>
    /// ReciclarElementos takes controllers out of this list and returns them to Objetos.
    /// </summary>
    public List<DrawPoligonPTW_Controller> DrawPoligonPTW_Controllers_Eliminados = new List<DrawPoligonPTW_Controller>();

    public List<VerticeGizmoPTW> VerticesSeleccionados = new List<VerticeGizmoPTW>();

    public List<FaceSeleccionada> CarasSeleccionadas = new List<FaceSeleccionada>();

    public List<EdgeSeleccionado> EdgesSeleccionados = new List<EdgeSeleccionado>();
    public List<AssetMesh> Assets = new List<AssetMesh>();

    public Vector3 AnguloRotacionGizmo = new Vector3(0, 90, 0);

    public float RadioVisionVertices = 0.5f;

    /// <summary>
    /// Both stacks are last-in-first-out, so the most recent UndoMesh is always the one popped
    /// first.
    /// </summary>
    public Stack<UndoMesh> Undo = new Stack<UndoMesh>();
    public Stack<UndoMesh> Redo = new Stack<UndoMesh>();

    public Escena_Mesh Escena = new Escena_Mesh();
    public TipodeEdicion TipoEdicionActiva = TipodeEdicion.nodefinida;

    #endregion


    #region Private Fields

    string MensajeDespuesdeSeleccionar = "";
    public float Alto = 0.1f;


    List<DrawPoligonPTW_Controller> ObjetosModificados = new List<DrawPoligonPTW_Controller>();

    public bool AutoRefresh = true;


    public List<ClonadoFromMesh> Clonados = new List<ClonadoFromMesh>();

    /// <summary>
    /// Duplicate_Click reads this list and clones from it, so it must hold the current object
    /// selection when duplication starts.
    /// </summary>
    public List<DrawPoligonPTW_Controller> ObjetosSeleccionados = new List<DrawPoligonPTW_Controller>();
    /// <summary>
    /// Store the edit type and selection mode in effect before a drawing starts;
    /// PrimitivaGenerator, DibujarRokuro_Click and PrimitivaCaja_Click all overwrite them.
    /// </summary>
    TipodeEdicion TipoEdicionActiva0 = TipodeEdicion.nodefinida;
    private HelperCache.TipoModoSeleccion ModoSeleccionActiva0 = HelperCache.TipoModoSeleccion.nodefinida;

    public int ultimoUndo = -1;
    List<GameObject> ObjetosSeleccionadosAling = new List<GameObject>();
    [HideInInspector]
    public bool CargaFichero = true;
    public float AlingTiempoAnimacion = 0.5f;
    public LeanTweenType Aling_LeanTweenType = LeanTweenType.easeOutElastic;
    Vector3 SentidoAngulos = Vector3.zero;
    public int VersionFicheroXML_ToSave = 1;

    #endregion

    #region Sets Cambio de  Primitivas
    /// <summary>
    /// Starts creating a primitive of the given kind: makes the object layer selectable, saves
    /// CanClickSelect into CanClickSelect0 before turning it off, and switches to DrawPrimitiva
    /// editing with no selection mode. TerminarDibujarPrimitiva relies on CanClickSelect0 to
    /// restore the user's setting.
    /// </summary>
    public void PrimitivaGenerator(TipodeAction TipodeAction)
    {
        EditorObjectSelection.ObjectSelectionSettings.SelectableLayers = LayerHelper.SetLayerBit(EditorObjectSelection.ObjectSelectionSettings.SelectableLayers, LayersPTW.LayerMaskObjeto);
        CanClickSelect0 = EditorObjectSelection.ObjectSelectionSettings.CanClickSelect;
        EditorObjectSelection.ObjectSelectionSettings.CanClickSelect = false;
        EditorObjectSelection.ObjectSelectionSettings.CanSelectEmptyObjects = false;
        TipoEdicionActiva0 = TipoEdicionActiva;
        ModoSeleccionActiva0 = ModoSeleccionActiva;
        TipoEdicionActiva = TipodeEdicion.DrawPrimitiva;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.nodefinida;

        // An empty controller is created before the switch. An action value not listed below still
        // gets this controller, keeps its default asset name and is made active.
        var controladorPoligono = DrawPoligonPTW_Controller.CrearPrimitivaVacia(false);
        switch (TipodeAction)
        {
            case TipodeAction.DrawPoligono:
                // The free-hand polygon is the only case that does not write a configuration hint
                // to the log.
                PanelTopActionController.Init(TipodeAction.DrawPoligono,"End Draw Poligon",controladorPoligono);
                controladorPoligono.AssetMesh.Nombre = "New Poligon";
                EditandoPrimitivaProcedural = true;

                break;
            case TipodeAction.ArchGenerator:
                PanelTopActionController.Init(TipodeAction.ArchGenerator, "End Draw Arch", controladorPoligono);
                AddLog("Configure Arch a press 'End Draw Arch'");
                controladorPoligono.AssetMesh.Nombre = "New Arch";
                EditandoPrimitivaProcedural = true;

                break;

            case TipodeAction.ConeGenerator:
                PanelTopActionController.Init(TipodeAction.ConeGenerator, "End Draw Cone", controladorPoligono);
                AddLog("Configure Cone a press 'End Draw Cone'");
                controladorPoligono.AssetMesh.Nombre = "New Cone";
                EditandoPrimitivaProcedural = true;

                break;

            case TipodeAction.CubeGenerator:
                PanelTopActionController.Init(TipodeAction.CubeGenerator, "End Draw Cube", controladorPoligono);
                AddLog("Configure Cube a press 'End Draw Cube'");
                controladorPoligono.AssetMesh.Nombre = "New Cube";
                EditandoPrimitivaProcedural = true;

                break;

            case TipodeAction.CurveStairs:
                PanelTopActionController.Init(TipodeAction.CurveStairs, "End Draw Curve Stairs", controladorPoligono);
                AddLog("Configure Stairs a press 'End Draw Curve Stairs'");
                controladorPoligono.AssetMesh.Nombre = "New Curve Stairs";
                break;

            case TipodeAction.Cylinder:
                PanelTopActionController.Init(TipodeAction.Cylinder, "End Draw Cylinder", controladorPoligono);
                AddLog("Configure Cylinder a press 'End Draw Cylinder'");
                controladorPoligono.AssetMesh.Nombre = "New Cylinder";

                EditandoPrimitivaProcedural = true;
                break;

            case TipodeAction.Door:
                PanelTopActionController.Init(TipodeAction.Door, "End Draw Door", controladorPoligono);
                AddLog("Configure Door a press 'End Draw Door'");
                controladorPoligono.AssetMesh.Nombre = "New Door";

                EditandoPrimitivaProcedural = true;
                break;

            case TipodeAction.Icosahedro:
                PanelTopActionController.Init(TipodeAction.Icosahedro, "End Draw Icosahedron", controladorPoligono);
                AddLog("Configure Icosahedron a press 'End Draw Icosahedron'");
                controladorPoligono.AssetMesh.Nombre = "New Icosahedron";

                EditandoPrimitivaProcedural = true;
                break;

            case TipodeAction.PipeGenerator:
                PanelTopActionController.Init(TipodeAction.PipeGenerator, "End Draw Pipe", controladorPoligono);
                AddLog("Configure Pipe a press 'End Draw Pipe'");
                controladorPoligono.AssetMesh.Nombre = "New Pipe";

                EditandoPrimitivaProcedural = true;
                break;

            case TipodeAction.PlaneGenerator:
                PanelTopActionController.Init(TipodeAction.PlaneGenerator, "End Draw Plane", controladorPoligono);
                AddLog("Configure Plane a press 'End Draw Plane'");
                controladorPoligono.AssetMesh.Nombre = "New Plane";

                EditandoPrimitivaProcedural = true;
                break;

            case TipodeAction.Prims:
                PanelTopActionController.Init(TipodeAction.Prims, "End Draw Prims", controladorPoligono);
                AddLog("Configure Prims a press 'End Draw Prims'");
                controladorPoligono.AssetMesh.Nombre = "New Prims";

                EditandoPrimitivaProcedural = true;
                break;

            case TipodeAction.StairsGenerator:
                PanelTopActionController.Init(TipodeAction.StairsGenerator, "End Draw Stairs", controladorPoligono);
                AddLog("Configure Stairs a press 'End Draw Stairs'");
                controladorPoligono.AssetMesh.Nombre = "New Stairs";

                EditandoPrimitivaProcedural = true;
                break;

            case TipodeAction.Torus:
                PanelTopActionController.Init(TipodeAction.Torus, "End Draw Torus", controladorPoligono);
                AddLog("Configure Torus a press 'End Draw Torus'");
                controladorPoligono.AssetMesh.Nombre = "New Torus";

                EditandoPrimitivaProcedural = true;
                break;
        }

        // The same controller becomes the active one and is passed to PostCrearPrimitiva, whatever
        // case ran.
        DrawPoligonPTW_Activo = controladorPoligono;
        PostCrearPrimitiva(controladorPoligono);

        // Every generator except the free-hand polygon passes its controller's bounds and object
        // to EncontrarObjetoPrimitiva.
        if (TipodeAction != TipodeAction.DrawPoligono) EncontrarObjetoPrimitiva(controladorPoligono.Bounds, controladorPoligono.Objeto);
        EditandoPrimitiva = true;
    }
    #endregion
    #region Finalizar creacion de primitiva = Boton
    /// <summary>
    /// Ends any primitive drawing; despite its name, archGenerator is the action type, and only
    /// DrawPoligono gets the extra TerminarDibujarPoligono_Click step after the shared finish.
    /// </summary>
    internal void TerminarDibujarPrimitiva(TipodeAction archGenerator, DrawPoligonPTW_Controller DrawPoligonoPTW, bool RefreshVerticesReales)
    {
        EditandoPrimitiva = false;
        EditandoPrimitivaProcedural = false;
        // Restores the value saved in PrimitivaGenerator; without a prior call there,
        // CanClickSelect0 holds whatever value it last had.
        EditorObjectSelection.ObjectSelectionSettings.CanClickSelect = CanClickSelect0;
        // Clears the layer bit that PrimitivaGenerator set, so the object layer stops being
        // selectable once drawing ends.
        EditorObjectSelection.ObjectSelectionSettings.SelectableLayers = LayerHelper.ClearLayerBit(EditorObjectSelection.ObjectSelectionSettings.SelectableLayers, LayersPTW.LayerMaskObjeto);
        EditorObjectSelection.ObjectSelectionSettings.CanSelectEmptyObjects = true;
        EditorObjectSelection.SetSelectedObjects(null, true);
        VentanasVisibles(true);
        DrawPoligonoPTW.FinCreacionPB_Object();
        CrearPrimitiva(DrawPoligonoPTW, RefreshVerticesReales);

        RuntimeEditor.gameObject.SetActive(true);

        BloquearparaSeleccion(false);
        // Selection always returns to Object mode rather than to the saved ModoSeleccionActiva0,
        // and the selector panel is updated to match.
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.Object;
        PanelTipoSelector.ActivarModoSeleccion(ModoSeleccionActiva);

        switch (archGenerator)
        {
            case TipodeAction.DrawPoligono:
                TerminarDibujarPoligono_Click();

                break;
        }


    }
    #endregion

    /// <summary>
    /// Walks the child tree depth-first: each child's own descendants are handled before the child
    /// is deselected, given the gizmo line material and added to Objetos. A node with no Hijos
    /// returns at once, and AddIfnoExist keeps repeated calls from adding duplicates.
    /// </summary>
    public void InicializarDescendencia(DrawPoligonPTW_Controller Objeto)
    {
        int Max = Objeto.AssetMesh.Hijos.Count;
        for (int i = 0; i < Max; i++)
        {
            DrawPoligonPTW_Controller Hijo = Objeto.AssetMesh.Hijos[i].Controller;
            InicializarDescendencia(Hijo);
            Hijo.DesSeleccionarObjetoEntero();
            Hijo.PTWGizmos.lineMaterial = MaterialLineasGizmo;
            Objetos.AddIfnoExist(Hijo);
        }
    }


    public void Duplicate_Click()
    {
        Duplicate_Click(false);
    }

    /// <summary>
    /// Returns null in two cases: silently when the object is not Clonable, and with a warning when
    /// Clone itself gives null. On success the clone and its whole subtree are registered.
    /// </summary>
    public DrawPoligonPTW_Controller Clonar(DrawPoligonPTW_Controller original)
    {
        if (!original.Clonable) return null;
       

        DrawPoligonPTW_Controller CLon = original.Clone(true);
        

        if (CLon != null)
        {
            CLon.PTWGizmos.lineMaterial = MaterialLineasGizmo;
            Objetos.AddIfnoExist(CLon);
            InicializarDescendencia(CLon);
            return CLon;
        }
        else
        {
            AddLog("Este Objeto no se puede clonar!!!: ", TipodeLog.Warning);
            return null;
        }
    }

    /// <summary>
    /// Duplica la seleccion en un nuevo objeto al que le asigna todos los vertices cortando la relacion di con el objeto que estamos tocando. Esto es como una separación a nivel de objeto u  objetos.
    /// </summary>
    public List<DrawPoligonPTW_Controller> Duplicate_Click(bool SeleccionarObjetosCreados)
    {
        // ErrorClon records that at least one clone failed; Mostarmensaje stays true only if every
        // selected object could be attempted, and it decides whether the summary message is shown.
        bool ErrorClon = false;
        bool Mostarmensaje = true;
        List<DrawPoligonPTW_Controller> Clones = new List<DrawPoligonPTW_Controller>();
        // Guard: outside Object selection mode nothing is cloned and an empty list is returned,
        // with Clonando left untouched.
        if (ModoSeleccionActiva != HelperCache.TipoModoSeleccion.Object)
        {
            AddLog("Only can duplicate objects in  'Object Select' Mode!", TipodeLog.Warning);
            return Clones;
        }

        // Clonando stays true for the whole loop and is reset just before returning.
        Clonando = true;
        int max = ObjetosSeleccionados.Count;

        for (int i = 0; i < max; i++)
        {
            // Only clonable objects that are not detached are considered; any other object gets a
            // warning that names the reason.
            if (ObjetosSeleccionados[i].Clonable && !ObjetosSeleccionados[i].EsDesatado)
            {

                // An object whose ancestor is also selected is not cloned on its own; it is
                // deselected instead.
                if (!ObjetosSeleccionados[i].AncestroSeleccionado)
                {
                    var Objetoclon = Clonar(ObjetosSeleccionados[i]);

                    if (Objetoclon != null)
                    {
                        Clones.Add(Objetoclon);
                    }
                    else
                    {
                        // A failed clone does not stop the loop; the remaining objects are still
                        // cloned.
                        ErrorClon = true;

                    }
                    // Hides the whole-object UV panel after each clone attempt.
                    PanelTipoSelector.UVsObjetoEntero.Hide();
                }
                else
                {
                    ObjetosSeleccionados[i].DesSeleccionarObjetoEntero();//Quitar de los seleccionados el padre y asi mantenemos la relacion de padre con respecto al hijo.
                }
            }
            else
            {
                if (!ObjetosSeleccionados[i].EsDesatado)
                {
                    AddLog("Can`t clone this Type of object!!!", TipodeLog.Warning);
                }
                else
                {
                    AddLog("Can`t clone detach objects!!!", TipodeLog.Warning);
                }


                // Any rejected object suppresses the final summary so its warning stays visible.
                // For example, with 3 objects selected and one detached, the detach warning is
                // logged, ClearLog never runs and no "OK" message appears.
                Mostarmensaje = false;




            }


        }

        // max is the selection count taken before the loop; 0 means nothing was selected, and only
        // the warning below is logged.
        if (max > 0)
        {


            UpdateElementosAmontonados();

            RefreshLayers();


            // Reselection happens only when the caller asks for it; the parameterless overload
            // passes false.
            if (SeleccionarObjetosCreados) SeleccionarObjetos(true, false);
        }
        else
        {
            Mostarmensaje = false;
            AddLog("Select object to duplicate!", TipodeLog.Warning);
        }


        if (Mostarmensaje)
        {
            // Wipes earlier log lines before the result; this is reached only when every selected
            // object was clonable and not detached.
            ClearLog();
            if (!ErrorClon)
            {

                AddLog("Clone Object, OK", TipodeLog.info);
            }
            else
            {
                AddLog("An Error happends while clone the object!!! ", TipodeLog.Warning);
            }
        }
        Clonando = false;
        return Clones;
    }

    public void NumerosElementosClonados_Visible(bool valor)
    {
    }
    public void UpdateElementosAmontonados()
    {
    }

    #region Dibujar Poligono Con los botones
    /// <summary>
    /// The free-hand polygon goes through the shared PrimitivaGenerator path.
    /// </summary>
    public void DibujarPoligono_Click()
    {
        PrimitivaGenerator(TipodeAction.DrawPoligono);
    }
    #endregion
    /// <summary>
    /// Starts a Rokuro drawing. It clears the selection and active controller, copies the polygon
    /// template, creates a Catmull-Rom curve for the profile, and registers a new Rokuro asset with
    /// the scene. Unlike PrimitivaGenerator, it does not change the selectable layers or
    /// CanClickSelect.
    /// </summary>
    public void DibujarRokuro_Click()
    {
        DesseleccionarTodos();
        DrawPoligonPTW_Activo = null;
        BezierManager.Show();

        #region Create PB_object inicial

        // Makes a copy of the template under the template's own parent.
        var pgGameObject = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, poligonoVerticesGameobjectITEM.transform.parent);

        // includeInactive true finds the controller even if the copied template is inactive.
        var controladorPoligono = pgGameObject.GetComponentInChildren<DrawPoligonPTW_Controller>(true);


        this.PanelTopActionController.Init(TipodeAction.Rokuro,"End Draw Rokuro",controladorPoligono);



        #endregion
        #region Crear Curva
        // Creates a four-point Catmull-Rom curve and makes it the active curve.
        CurvaActiva = BezierManager.CrearCurva(true , TipoCurvaBezier.Curve_4, TipoSpline.CatmullRom);
        // The first point keeps its x but takes the second point's z and a height 0.25 above it.
        // For example, with point 0 at x 0.5 and point 1 at (0, 1, 2), point 0 moves to (0.5,
        // 1.25, 2).
        CurvaActiva.Puntos[0].Punto.position = new Vector3(CurvaActiva.Puntos[0].Punto.position.x, CurvaActiva.Puntos[1].Punto.position.y + 0.25f, CurvaActiva.Puntos[1].Punto.position.z);
        BezierManager.DrawCurvas(true);
        // Leaves the curve ready for moving points.
        CurvaActiva.TipoEdicionSpline = TipoEdicionSpline.MovePoint;
        #endregion
        #region Configuración para dibujar el Poligono
        TipoEdicionActiva0 = TipoEdicionActiva;
        ModoSeleccionActiva0 = ModoSeleccionActiva;
        TipoEdicionActiva = TipodeEdicion.DrawPrimitiva;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.nodefinida;
        // The new object starts at the world origin with no rotation.
        pgGameObject.gameObject.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        #endregion

        #region Inicial el Poligono
        // The asset gets its PoligonDataPTW before controller Init, so the controller receives a
        // fully built asset.
        AssetMesh asset = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.Rokuro));
        asset.PoligonDataPTW = new PoligonDataPTW();
        controladorPoligono.Init(this, asset);

        asset.Nombre = "New Mesh";

        DrawPoligonPTW_Activo = controladorPoligono;
        // Adds the asset to the scene so it is part of Escena alongside the others.
        this.Escena.AddAsset(asset);

        #endregion
        AddLog("Press Alt and Left mouse Button for Draw point.");
        CrearExtrude(false);
        // EditandoRokuro marks that a Rokuro drawing is in progress.
        EditandoRokuro = true;
    }

    #region Botones de Dibujar Primitivas
    /// <summary>
    /// Sets up a box drawing the same way as Rokuro but without a curve. The panel is initialised
    /// last, after DrawPoligonPTW_Activo has been set to the new controller.
    /// </summary>
    public void PrimitivaCaja_Click()
    {

        #region Create PB_object inicial

        var pgGameObject = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, poligonoVerticesGameobjectITEM.transform.parent);

        var controladorPoligono = pgGameObject.GetComponentInChildren<DrawPoligonPTW_Controller>(true);




        #endregion

        #region Configuración para dibujar Caja
        TipoEdicionActiva0 = TipoEdicionActiva;
        ModoSeleccionActiva0 = ModoSeleccionActiva;
        TipoEdicionActiva = TipodeEdicion.DrawPrimitiva;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.nodefinida;
        pgGameObject.gameObject.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        #endregion

        #region Inicial el Poligono
        AssetMesh asset = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.PrivimitaBox));
        asset.PoligonDataPTW = new PoligonDataPTW();
        controladorPoligono.Init(this, asset);

        asset.Nombre = "New Box Mesh";

        DrawPoligonPTW_Activo = controladorPoligono;
        this.Escena.AddAsset(asset);

        #endregion
        this.PanelTopActionController.Init(TipodeAction.PrivimitaBox, "End Draw Box", DrawPoligonPTW_Activo);
    }
    #endregion

    #region Ocultar Ventanas de Edicion y de Dibujar
    public void VentanasVisibles(bool Valor)
    {
        CanvasVentanas.SetActive(Valor);
    }
    #endregion

    /// <summary>
    /// Reciclar elementos, funcion que devuelve a la escena los objetos marcados como eliminados.
    /// </summary>
    /// <param name="eliminados"></param>
    internal void ReciclarElementos(List<DrawPoligonPTW_Controller> eliminados)
    {

        // Each recycled controller goes back into Objetos, leaves the deleted list and is
        // re-parented under the root transform.
        int Max = eliminados.Count;
        for (int i = 0; i < Max; i++)
        {
            Objetos.AddIfnoExist(eliminados[i]);

            DrawPoligonPTW_Controllers_Eliminados.Remove(eliminados[i]);

            eliminados[i].gameObject.transform.SetParent(RootObjecttransform);

        }


        // The layer hierarchy is rebuilt once from Assets after the loop, not once per element.
        LayersAssetMeshNew.ReloadJerarquia(Assets);

        // Vertex totals are recomputed because returned objects add their vertices back.
        UpdateVerticesTotales();
        UpdateElementosAmontonados();
    }

    internal void AddPlanodeCorte(PlanodeCorteController planodeCorteController)
    {
        // Duplicates are not checked here; the same controller can be added twice.
        PlanosdeCorte.Add(planodeCorteController);
    }

    internal void DelPlanodeCorte(PlanodeCorteController planodeCorteController)
    {
        // List.Remove does nothing if the controller is not in the list.
        PlanosdeCorte.Remove(planodeCorteController);
    }

    /// <summary>
    /// Reinitialises every instance of the modified class first, then clears the editor's preview
    /// texture and enables every instantiated object.
    /// </summary>
    public void BasixDescargado_MSG(ClaseBasix claseBasixModificada)
    {
        ActualizarClases(claseBasixModificada);

        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.texture = null;

        // Count is read on each pass, so the loop covers the list as it stands after
        // ActualizarClases.
        for (int i = 0; i < LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count; i++)
        {
            LUAPTW_Interprete.BasixProgram.ObjetosInstanciados[i].enabled = true;

        }
    }
    public void ActualizarClases(ClaseBasix claseBasixModificada)
    {
        var Instancias = LUAPTW_Interprete.BasixProgram.ObjetosInstanciados;
        int Max = Instancias.Count;
        for (int i = 0; i < Max; i++)
        {
            var ClaseBasix = Instancias[i].ClaseBasix;
            // Instances with no class attached are skipped.
            if (ClaseBasix == null)
            {
                continue;
            }

            // Instances are matched by IDClase, so all instances of the modified class are
            // reinitialised, not only one.
            if (ClaseBasix.IDClase == claseBasixModificada.IDClase)
            {
                Instancias[i].ReinitClase(true);
            }
        }
        // Forces a full, blocking garbage collection after all instances have been reinitialised.
        GC.Collect();
    }
}
