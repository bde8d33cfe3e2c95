/*
 * Sets up and maintains one editable scene object that is backed by an AssetMesh. Visibility and
 * edit-lock changes spread down the AssetMesh child hierarchy. The class also collects the
 * MeshDeformer lists used in play mode and answers the deformers' queries for siblings and
 * children. It registers colliders, mesh filters and LODs, writes the object's state to XML, and
 * handles hover silhouettes. Init must run before most other members, because they reach
 * everything through the AssetMesh it links both ways. MeshDeformers builds its lists lazily, and
 * ClearMeshDeformerList, called from ExitPlayMode, undoes the deformer event subscriptions and
 * forces a rebuild next time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PorralCore;
using CScape;
using ProBuilder2.Common;
using Object = UnityEngine.Object;

public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    /// <summary>
    /// Changing this shows or hides the whole object. The change goes, in order, to each child
    /// controller (through its own Visible setter, so it recurses), the AssetMesh, the road spline
    /// when the mesh type is Road, each controller asset, and finally this GameObject's active
    /// state.
    /// </summary>
    public bool Visible
    {
        get { return _visible; }
        set
        {
            // Setting the value it already has does nothing, so none of the propagation or the
            // vertex recount below runs.
            if (_visible != value)
            {
                _visible = value;
                int co = AssetMesh.Hijos.Count;
                for (int i = 0; i < co; i++)
                {
                    AssetMesh.Hijos[i].Controller.Visible = value;
                }

                AssetMesh.Visible = value;
                var TipoMaya = AssetMesh.TipoMaya;
                switch (TipoMaya)
                {
                    // Road is read only for Road meshes, so it must have been assigned before such
                    // an object changes visibility.
                    case TipodeMayaMeshMaker.Road:
                        Road.GetComponent<RoadSplinePTW>().Visible(value);
                        break;
                }
                

                co = Asset.ControllerAssets.Count;
                for (int i = 0; i < co; i++)
                {
                    Asset.ControllerAssets[i].SetVisible(value);
                }

                gameObject.SetActive(value);
                // Vertex markers are redrawn only when the object becomes visible again while it
                // is selected as a whole.
                if (value && SeleccionadoEntero)
                {
                    MarcarVertices(true, false);
                }

                // The editor's vertex total is refreshed after every real change, since hidden
                // objects change that count.
                CintaMain_MeshEditor.UpdateVerticesTotales();
            }
        }

    }


    public bool EnabledToModify
    {
        get { return _Enabled; }
        set
        {
            // SetEnabled runs before the backing field is written, so code reached from SetEnabled
            // still reads the old value through the getter.
            SetEnabled(value);
            _Enabled = value;
        }
    }

    private bool _Link;

    /// <summary>
    /// The flag is kept here even when there is no AssetMesh yet; it is only mirrored onto the
    /// AssetMesh if one exists.
    /// </summary>
    public bool Link
    {
        get { return _Link; }
        set
        {
            _Link = value;
            if (AssetMesh != null)
            {
                AssetMesh.Link = value;
            }
        }
    }

    public bool EsCarpeta
    {
        get { return AssetMesh.EsCarpeta_OLD; }
    }

    /// <summary>
    /// Turning the game-folder flag on also resets the mesh type property to nulo; turning it off
    /// leaves the mesh type unchanged.
    /// </summary>
    public bool EsCarpetaGameObject
    {
        get { return AssetMesh.IsGameFolder; }
        set
        {
            if (value)
            {
                AssetMesh.PropiedadesAssetMesh.TipodeMayaMeshMaker = TipodeMayaMeshMaker.nulo;
            }
            AssetMesh.IsGameFolder = value;
        }
    }

    /// <summary>
    /// The getter reads VerticesPivot only, but the setter writes both pivots so they stay at the
    /// same rotation.
    /// </summary>
    public Vector3 EulerAngles
    {
        get { return VerticesPivot.transform.eulerAngles; }
        set
        {
            VerticesPivot.eulerAngles = value;
            VerticePivot0.eulerAngles = value;
        }
    }

    /// <summary>
    /// Turns the Collider of each registered collider controller on or off; the collider
    /// controllers themselves stay registered.
    /// </summary>
    public void EnabledColliders(bool valor)
    {
        int co = ColliderControllerPTW.Count;
        for (int i = 0; i < co; i++)
        {
            ColliderControllerPTW[i].Collider.enabled = valor;
        }
    }

    /// <summary>
    /// Builds three lists: this object's own deformers, the deformers of its descendants only, and
    /// both together. Example: own deformers A and B, children exposing C and D, with child physics
    /// on, gives [A,B], [C,D] and [A,B,C,D]. Game folders have no deformers of their own, so they
    /// gather their children's deformers and all three lists get the same contents.
    /// </summary>
    public void InitMeshDeformesh()
    {
        // The flag is set first, so MeshDeformers will not call this again while the lists are
        // being filled.
        InicializadosMeshDeformers = true;
        _meshdeformers = new List<MeshDeformer>();
        if (!Asset.AssetMesh.IsGameFolder)
        {
            int co = ColliderControllerPTW.Count;
            for (int i = 0; i < co; i++)
            {
                var MD = ColliderControllerPTW[i].MD;
                if (MD != null)
                {
                    _meshdeformers.Add(MD);

                    // Each own deformer gets its children, sibling and hit queries answered by
                    // this controller; ClearMeshDeformerList removes these same three handlers.
                    MD.MeshDeformersHijos += MD_MeshDeformersHijos;
                    MD.MeshDeformerHermanos += MD_MeshDeformerHermanos;
                    MD.Hit += MD_Hit;
                }
            }

            // A copy, so adding the descendants below leaves _meshdeformers holding only this
            // object's own deformers.
            _meshdeformersconDescendencia = new List<MeshDeformer>(_meshdeformers);
            _meshdeformersSoloDescendencia = new List<MeshDeformer>();
            co = AssetMesh.Hijos.Count;
            for (int i = 0; i < co; i++)
            {
                // Descendant deformers are gathered only when the asset allows physics on its
                // children; otherwise the descendant-only list stays empty.
                if (AssetMesh.PropiedadesAssetMesh.ActivarFisica_deLosHijos)
                {
                    _meshdeformersSoloDescendencia.AddRange(AssetMesh.Hijos[i].MeshDeformeshs(true));
                }
            }

            _meshdeformersconDescendencia.AddRange(_meshdeformersSoloDescendencia);
            return;
        }
        

        // Game-folder branch: each child contributes its deformers without its own descendants
        // (argument false), and no event handlers are attached here.
        var coHijos = AssetMesh.Hijos.Count;
        for (int i = 0; i < coHijos; i++)
        {
            List<MeshDeformer> hijosdelhijo = new List<MeshDeformer>();
            hijosdelhijo = AssetMesh.Hijos[i].MeshDeformeshs(false);
            int co1 = hijosdelhijo.Count;
            for (int j = 0; j < co1; j++)
            {
                var MD1 = hijosdelhijo[j];
                _meshdeformers.Add(MD1);
            }
        }

        // Two separate lists with the same contents, so a caller changing one does not change the
        // other.
        _meshdeformersconDescendencia = new List<MeshDeformer>(_meshdeformers);
        _meshdeformersSoloDescendencia = new List<MeshDeformer>(_meshdeformers);
    }

    void MD_Hit(float Daño)
    {
        DebugPTW.Log("Hit " + Daño.ToString());
    }

    /// <summary>
    /// Unlike MeshDeformers, this does not build the lists, so it returns null before
    /// InitMeshDeformesh has run or after ClearMeshDeformerList.
    /// </summary>
    public List<MeshDeformer> MeshDeformers_Descendencia()
    {
        return _meshdeformersSoloDescendencia;
    }
    
    /// <summary>
    /// Builds the lists on first use. With false it returns only this object's deformers; with true
    /// it returns the combined list.
    /// </summary>
    public List<MeshDeformer> MeshDeformers(bool incluirdescendencia)
    {
        if (!InicializadosMeshDeformers)
        {
            InitMeshDeformesh();
        }

        if (!incluirdescendencia)
        {
            return _meshdeformers;
        }
        else
        {
            return _meshdeformersconDescendencia;
        }
    }


    /// <summary>
    /// Devuelve los meshdeformer de la misma jerárquia, con el TipodeHermanos
    /// </summary>
    /// <param name="Yo"></param>
    /// <param name="TipodeHermanos"></param>
    /// <returns></returns>

    public List<MeshDeformer> MD_MeshDeformerHermanos(MeshDeformer Yo, QueHermanosType TipodeHermanos)
    {
        // Looks among the parent's children for the one whose own deformers contain Yo and returns
        // the deformers of other children. An object with no parent gets an empty list. Example
        // with children [S0,S1,S2,S3] and Yo in S1: the search stops at Index 1, "next" returns S2
        // and S3, and "previous" returns S0. If Yo is in no child, Index ends at the child count,
        // so "next" returns nothing and "previous" returns every child in reverse order.
        List<MeshDeformer> Resultado = new List<MeshDeformer>();
        var PadreController = AssetMesh.PadreAsset;
        if (PadreController != null)
        {
            var Index = 0;
            var CountHermanos = PadreController.Hijos.Count;
            switch (TipodeHermanos)
            {
                case QueHermanosType.TodosMenosYo:
                    for (int i = 0; i < CountHermanos; i++)
                    {
                        // Calling MeshDeformers on a sibling may build that sibling's lists at
                        // this point.
                        var meshdeformers = PadreController.Hijos[i].Controller.MeshDeformers(false);
                        if (!meshdeformers.Contains(Yo))
                        {
                            Resultado.AddRange(meshdeformers);
                        }
                    }
                    break;                
                case QueHermanosType.DescendenciaSiguientedeYo:
                    for (int i = 0; i < CountHermanos; i++)
                    {
                        var meshdeformers = PadreController.Hijos[i].Controller.MeshDeformers(false);
                        if (meshdeformers.Contains(Yo))
                        {
                            break;
                        }

                        Index++;
                    }
                    // Step past the child holding Yo, so only the children after it are collected.
                    Index++;
                    for (int i = Index; i < CountHermanos; i++)
                    {
                        var meshdeformers = PadreController.Hijos[i].Controller.MeshDeformers(false);
                        Resultado.AddRange(meshdeformers);
                    }
                    break;                
                case QueHermanosType.DescendenciaAnteriordeYo:
                    for (int i = 0; i < CountHermanos; i++)
                    {
                        var meshdeformers = PadreController.Hijos[i].Controller.MeshDeformers(false);
                        if (meshdeformers.Contains(Yo))
                        {
                            break;
                        }

                        Index++;
                    }
                    // Step back from the child holding Yo, then walk down to index 0, so the
                    // result lists the nearest sibling first.
                    Index--;
                    for (int i = Index; i > -1; i--)
                    {
                        var meshdeformers = PadreController.Hijos[i].Controller.MeshDeformers(false);
                        Resultado.AddRange(meshdeformers);
                    } 
                    break;                
            }

        }

        return Resultado;
    }

    /// <summary>
    /// Collects the object controllers again, including inactive ones. Each one that has a
    /// wireframe drawer and a shared mesh gets that mesh pushed into its drawer. Only those mesh
    /// filters become MeshFilters and are passed to MeshPTW, so controllers without a mesh are left
    /// out.
    /// </summary>
    internal void UpdateMeshFilterYObjectController(bool resetPadre)
    {
        var mfs = new List<MeshFilter>();
        ObjetosController =
            new List<DrawPoligonoPTWObjeto_Controller>(GetComponentsInChildren<DrawPoligonoPTWObjeto_Controller>(true));
        var co = ObjetosController.Count;
        for (int i = 0; i < co; i++)
        {
            if (ObjetosController[i].DrawWireFrameAndVertex!=null && !ObjetosController[i].MeshFilter.IsNull() &&
                ObjetosController[i].MeshFilter.sharedMesh!=null)
            {
                ObjetosController[i].DrawWireFrameAndVertex.SetMesh(ObjetosController[i].MeshFilter.sharedMesh, true, this);
                mfs.Add(ObjetosController[i].MeshFilter);
            }
        }

        MeshFilters = mfs.ToArray();
        MeshPTW.MeshInit(mfs, AssetMesh);
    }

    /// <summary>
    /// Gives each direct child's own deformers, not the deformers of the children's children, in
    /// child order.
    /// </summary>
    public List<MeshDeformer> MD_MeshDeformersHijos()
    {
        List<MeshDeformer> Resultado = new List<MeshDeformer>();
        var co = AssetMesh.Hijos.Count;
        for (int i = 0; i < co; i++)
        {
            Resultado.AddRange(AssetMesh.Hijos[i].Controller.MeshDeformers(false));
        }

        return Resultado;
    }

    private RoadSplinePTW _road;

    public RoadSplinePTW Road
    {
        get { return _road; }
        set
        {
            _road = value;
            // A mouse-up on the road spline is treated as a click on this object. The handler is
            // added each time the property is set.
            _road.MouseUp_Event += _road_MouseUp_Event;
        }
    }

    private CScapePTW _CScape;

    public CScapePTW CScape
    {
        get { return _CScape; }
        // Besides subscribing to the generation and selection events, the relighting camera is
        // re-parented under this object so it moves with it.
        set
        {
            _CScape = value;
            _CScape.CiudadGenerada += _CScape_CiudadGenerada;
            _CScape.Seleccionado += _CScape_Seleccionado;
            _CScape.ReLightingCam.transform.SetParent(gameObject.transform);
        }
    }

    private void _CScape_Seleccionado()
    {
        // global:: is needed because the property named CScape hides the CScape namespace inside
        // this class. Selecting the city counts as a click only while building edit mode is off.
        if (!global::CScape.BuildingModifier.ModoEdicion)
        {
            OnMouseClick();
        }
    }

    private void _CScape_CiudadGenerada()
    {
        // Runs after the city is generated. Only active mesh filters are found, because the
        // no-argument GetComponentsInChildren skips inactive objects. Each filter is wrapped for
        // LOD handling before the mesh is initialized with the asset's mesh type.
        var mfs = gameObject.GetComponentsInChildren<MeshFilter>();
        var mfs1p = new List<MeshFiltersLODPTW>();
        var co = mfs.Length;
        for (int i = 0; i < co; i++)
        {
            MeshFiltersLODPTW Previa = new MeshFiltersLODPTW(mfs[i]);
            mfs1p.Add(Previa);
        }

        InitMeshFilters(mfs1p.ToArray(), AssetMesh.TipoMaya);
    }


    /// <summary>
    /// Passes through to AssetMesh.Asset. Without an AssetMesh the getter returns null and the
    /// setter only logs an error and drops the value.
    /// </summary>
    public Asset Asset
    {
        get
        {
            if (AssetMesh != null)
            {
                return AssetMesh.Asset;
            }

            return null;
        }
        set
        {
            if (AssetMesh != null)
            {
                AssetMesh.Asset = value;
                return;
            }

            DebugPTW.LogError("Intentando asociar un Asset sin existir previamente un AssetMesh!!!!");
        }
    }


    /// <summary>
    /// This and SepuedeEscalar read Asset directly, so they require an AssetMesh with an Asset
    /// attached.
    /// </summary>
    public bool SepuedeRotar
    {
        get { return Asset.SepuedeRotar; }
    }

    public bool SepuedeEscalar
    {
        get { return Asset.SepuedeEscalar; }
    }

    void _road_MouseUp_Event()
    {
        OnMouseClick();
    }


    /// <summary>
    /// Writes this object as one "Objeto" XML node. Transforms, AssetMesh identity and flags,
    /// material data, the asset's own XML and the detached-object data are written in a fixed
    /// order.
    /// </summary>
    public StringBuilder ToXML(int IndexMalla)
    {
        PTW_XML Nuevo = new PTW_XML();
        // When the asset has no index type of its own (0), the caller's running mesh index is
        // written; for example IndexMalla 5 is stored as "5". Otherwise the asset's TipoIndexMalla
        // is stored instead.
        if (Asset.TipoIndexMalla == 0)
        {
            Nuevo.CrearNodo("IndexMalla", IndexMalla.ToString());
        }
        else
        {
            Nuevo.CrearNodo("IndexMalla", Asset.TipoIndexMalla);
        }

        Nuevo.CrearNodo("VerticePivot", VerticesPivot.transform.localPosition);
        // The offset's position in every version: End Draw leaves a drawn object's placement there (CrearPrimitiva .SeleccionYArrastre:39),
        // and both loads apply it (CintaMain .CrearObjetoYGuardar:307, RotacionPosicionScala .Clonado:396).
        Nuevo.CrearNodo("ObjectOffsetLP", ObjectOffset.transform.localPosition);
        // Save versions below 1 also write the older offset scale and rotation object transforms.
        if (helperPTW.CintaMain_MeshEditor.VersionFicheroXML_ToSave < 1)
        {
            Nuevo.CrearNodo("ObjectOffsetLS", ObjectOffset.transform.localScale);
            Nuevo.CrearNodo("goPosition", RotacionObject.transform.localPosition);
            Nuevo.CrearNodo("goRotation", RotacionObject.transform.localEulerAngles);
        }
        // The inner object's local position, rotation and scale are always stored, whatever the
        // save version.
        Nuevo.CrearNodo("OLP", Objeto.transform.localPosition);
        Nuevo.CrearNodo("OLR", Objeto.transform.localEulerAngles);
        Nuevo.CrearNodo("OLS", Objeto.transform.localScale);
        Nuevo.CrearNodo("N--T", AssetMesh.Nombre);
        Nuevo.CrearNodo("IDAsset", AssetMesh.IDAsset);
        Nuevo.CrearNodo("IDPadre", AssetMesh.IDPadre);
        Nuevo.CrearNodo("EsCp", AssetMesh.EsCarpeta_OLD);
        Nuevo.CrearNodo("Zo", AssetMesh.Zorder);
        Nuevo.CrearNodo("Vis", AssetMesh.Visible);
        Nuevo.CrearNodo("ETM", AssetMesh.EnabledToModify);
        Nuevo.CrearNodo("Link", AssetMesh.Link);

        // Material data is written only for objects that are not old-style folders, which carry no
        // material.
        if (!AssetMesh.EsCarpeta_OLD)
        {
            Nuevo.XML.Append(AssetMesh.MaterialItemDataToXML());
        }

        Nuevo.CrearNodo("vs", AssetMesh.TienePaths);
        Nuevo.CrearNodo("Prop", AssetMesh.PropiedadesAssetMesh.PropiedadesStringZeroOne);
        Nuevo.XML.Append(AssetMesh.Asset.ToXML());
        // For these older save versions, the controller's own transform is stored as well.
        if (helperPTW.CintaMain_MeshEditor.VersionFicheroXML_ToSave < 1)
        {
            Nuevo.CrearNodo("DPCLP", transform.localPosition);
            Nuevo.CrearNodo("DPCLEA", transform.localEulerAngles);
            Nuevo.CrearNodo("DPCLS", transform.localScale);            
        }

        Nuevo.CrearNodo("IsGF", AssetMesh.IsGameFolder);
        // The detached-object records and both detach flags go last, after the asset data.
        Nuevo.XML.Append(Desatados.ToXML());
        Nuevo.CrearNodo("EsD", EsDesatado);
        Nuevo.CrearNodo("EsDR", EsDesatadoReal);

        return Nuevo.CrearNodoFinal("Objeto", Nuevo.XML);
    }

    internal void ObjetoDesatadoEliminar()
    {
        // Moves the inner object out from under this controller to the loader's root object.
        Objeto.transform.SetParent(AssetMMLoad._GameObject.transform);
    }

    public byte[] ToBytes(out string xmlTotal, out int sizeinBytes,
        bool GuardarCarasParaCargardeNuevoenSixMeshMaker, ref List<MallaToSave> mallaToSave)
    {
        // The ref list is passed on as an out argument, so MeshPTW.ToBytes always replaces it and
        // whatever list the caller passed in is lost.
        return MeshPTW.ToBytes(out xmlTotal, out sizeinBytes, GuardarCarasParaCargardeNuevoenSixMeshMaker, out mallaToSave, GenerarUVpintarRealTime);
    }

    /// <summary>
    /// Returns true only if each direct child is in the given list; an object with no children
    /// returns true. The children that are in the list are removed from the AssetMesh even when the
    /// result is false.
    /// </summary>
    internal bool TodosMarcadosParaEliminar(List<AssetMesh> assetsaEliminar)
    {
        bool Resultado = true;
        var co = AssetMesh.Hijos.Count;
        // Matching children are collected first and removed afterwards, so Hijos is not changed
        // while it is still being walked by index.
        List<AssetMesh> HijosaEliminar = new List<AssetMesh>();
        for (int i = 0; i < co; i++)
        {
            if (!assetsaEliminar.Contains(AssetMesh.Hijos[i]))
            {
                Resultado = false;
            }
            else
            {
                HijosaEliminar.Add(AssetMesh.Hijos[i]);
            }
        }

        co = HijosaEliminar.Count;
        for (int i = 0; i < co; i++)
        {
            AssetMesh.RemoveHjo(HijosaEliminar[i], true);
        }

        return Resultado;
    }

    /// <summary>
    /// Locks or unlocks editing. It sets vertex gizmos, wireframe and vertex colours (fully
    /// transparent when disabled), the AssetMesh flag and the selection lock, then repeats this for
    /// each child. Children are reached through SetEnabled, not the EnabledToModify property, so
    /// their _Enabled fields are not updated.
    /// </summary>
    void SetEnabled(bool value)
    {
        SetEnableVertices(value);
        if (value)
        {
            // Colours are not set while a file is loading, so enabling during a load leaves the
            // existing colours as they are.
            if (!helperPTW.CargandoFichero)
            {
                DrawWireFrameAndVertexSetALLColors(helperPTW.CintaMain_MeshEditor.WireFrimeColor(esPBObject),
                    ColorVerticesNormales);
            }
        }
        else
        {
            DrawWireFrameAndVertexSetALLColors(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0));
        }

        AssetMesh.EnabledToModify = value;
        BloquearObjetoSeleccion(!value);
        var co = AssetMesh.Hijos.Count;
        for (int i = 0; i < co; i++)
        {
            AssetMesh.Hijos[i].Controller.SetEnabled(value);
        }

        // The editor camera is told that object visibility changed, once per object in the
        // recursion.
        helperPTW.CintaMain_MeshEditor.EditorCamera_V12.SetObjectVisibilityDirty();
    }

    void SetEnableVertices(bool value)
    {
        int co = VerticesGizmo.Count;
        for (int i = 0; i < co; i++)
        {
            VerticesGizmo[i].Enabled = value;
        }
    }
    /// <summary>
    /// Uses the inner object by default.
    /// </summary>
    public void VerticeGizmoObjetoEntero_Crear()
    {
        VerticeGizmoObjetoEntero_Crear(Objeto);
    }
    public void VerticeGizmoObjetoEntero_Crear(GameObject Objeto)
    {
        if (Objeto != null)
        {
            // The gizmo is created only once; later calls, or calls with a null object, do
            // nothing. AwakeInt runs only after Init and the cached field and transform have been
            // set.
            if (VerticeGizmoObjetoEntero == null)
            {
                Objeto.AddComponent<VerticeGizmoObjetoEntero>()
                    .Init(AssetMesh, -1, true, helperPTW.CintaMain_MeshEditor, this);
                VerticeGizmoObjetoEntero = Objeto.GetComponent<VerticeGizmoObjetoEntero>();
                ObjetoEnteroTransform = Objeto.transform;
                VerticeGizmoObjetoEntero.AwakeInt();
            }
        }
    }

    /// <summary>
    /// Caches editor references and the vertex pools, and links the AssetMesh both ways so
    /// hierarchy code can go from an AssetMesh back to its controller. It must run before any
    /// member that uses AssetMesh. The nearest edge starts as (-1, -1).
    /// </summary>
    public void Init(CintaMain_MeshEditor CintaMain_MeshEditor, AssetMesh AssetMesh)
    {
        GameObject = gameObject;
        gameObjecttransform = GameObject.transform;
        nearest_Edge = new pb_Edge();
        nearest_Edge.x = -1;
        nearest_Edge.y = -1;
        Camara = CintaMain_MeshEditor.Camara;
        EditorGizmoSystem = CintaMain_MeshEditor.EditorGizmoSystem;
        EditorObjectSelection = CintaMain_MeshEditor.EditorObjectSelection;
        PTWGizmos = CintaMain_MeshEditor.PTWGizmos;
        PTWGizmosStandarMaterial = CintaMain_MeshEditor.PTWGizmosVerticesReales;
        VerticesObjectoReales = new List1_GameObjects_PollingPTW(CintaMain_MeshEditor.VerticesObjectoReales);
        VerticesDrawPoligon = new List1_GameObjects_PollingPTW(CintaMain_MeshEditor.VerticesDrawPoligon);
        // The polygon vertex pool is released at once, so a new controller starts with no drawn
        // vertices.
        VerticesDrawPoligon.ReleaseObjects(true);
        this.AssetMesh = AssetMesh;
        this.AssetMesh.Controller = this;
        gameObject.SetActive(true);
    }

    internal void SetPivotObject(Vector3 position)
    {
        Asset.SetPivotObjet(position);
    }


    /// <summary>
    /// Does nothing here; subclasses may override it.
    /// </summary>
    public virtual void RefreshGizmo()
    {
    }

    public virtual void OnDestroy()
    {
        // Errors while detaching collider events are swallowed, so AssetMesh.Dispose below still
        // runs during destruction.
        try
        {
            _InitColliderControllers(false);
        }
        catch (Exception e)
        {
        }
        
        if (AssetMesh != null)
        {
            AssetMesh.Dispose();
        }
    }

    /// <summary>
    /// Not forced, so only assets marked destructible get their mesh initialized.
    /// </summary>
    public void InitMeshFilters()
    {
        InitMeshFilters(false);
    }

    public void InitMeshFilters(MeshFiltersLODPTW[] MeshFilters, TipodeMayaMeshMaker TipodeMayaMeshMaker)
    {
        MeshPTW.MeshInit(MeshFilters, TipodeMayaMeshMaker);
    }

    public void InitMeshFilters(bool obligar)
    {
        // Filters and renderers are fetched only when the cached arrays are missing or empty;
        // after that the cached arrays are reused.
        if (obligar || Asset.EsDestruible)
        {
            if (MeshFilters == null || MeshFilters.Length == 0)
            {
                //podria tener Off el objeto, por eso es true 
                MeshFilters = Objeto.gameObject.GetComponentsInChildren<MeshFilter>(true);
            }
            if (MeshRenderers == null || MeshRenderers.Length == 0)
            {
                MeshRenderers = Objeto.gameObject.GetComponentsInChildren<MeshRenderer>(true);
            }

            MeshPTW.MeshInit(new List<MeshFilter>(MeshFilters), AssetMesh);
        }
    }

    /// <summary>
    /// Every registered collider gets the same renderer: the first active MeshRenderer found under
    /// the inner object.
    /// </summary>
    public void InitPlayerGizmoColliders()
    {
        var co = AssetMesh.Colliders.Count;
        for (int i = 0; i < co; i++)
        {
            AssetMesh.Colliders[i].MR =
                Objeto.GetComponentInChildren<MeshRenderer>();
        }
    }

    /// <summary>
    /// LOD detection runs only once. A LOD wrapper is kept only if a LODGroup exists, is
    /// initialized and has at least one level. Later calls only drop a wrapper that is no longer
    /// initialized.
    /// </summary>
    public void InitLODPTW(GameObject Objeto)
    {
        if (!InitLODPTWIniciado)
        {
            InitLODPTWIniciado = true;
            LODGroup LODGroupN = Objeto.GetComponentInChildren<LODGroup>();
            if (LODGroupN != null)
            {
                LODGroup = new LODGROUPPTW(LODGroupN);
                if (!LODGroup.Inicializado || LODGroup.Lods.Count == 0)
                {
                    LODGroup = null;
                    return;
                }
            }
            else
            {
                LODGroup = null;
                return;
            }
        }
        else if (LODGroup != null && !LODGroup.Inicializado)
        {
            LODGroup = null;
        }
    }

    /// <summary>
    /// Registers colliders with the AssetMesh and hooks up their controller events. Folders return
    /// at once. Animation meshes share one controller on the inner object. Otherwise each collider
    /// gets its own controller. When no usable collider exists, mesh colliders are generated from
    /// visible meshes. Controller assets are notified at the end whether or not collecting
    /// colliders failed.
    /// </summary>
    public void InitColliders()
    {
        var tipoMaya = AssetMesh.TipoMaya;
        if (tipoMaya == TipodeMayaMeshMaker.GameObjectFolder)
        {
            return;
        }

        var TipoPlayer = AssetMesh.TipoGameObject;

        // For animation meshes, one controller sits on the inner object, and every collider,
        // including inactive ones, gets a lite controller that points to it.
        if (EsAnimationMesh)
        {
            AssetMesh.CollidersClear();
            ColliderControllerPTW Controller = Objeto.AddComponentSiNoExiste<ColliderControllerPTW>();
            Controller.TipoGameObject = AssetMesh.TipoGameObject;
            var CollidersAnimacion = Objeto.GetComponentsInChildren<Collider>(true);
            var co = CollidersAnimacion.Length;
            for (int i = 0; i < co; i++)
            {
                CollidersAnimacion[i].gameObject.AddComponentSiNoExiste<ColliderControllerLitePTW>().Init(Controller);
            }

            if (AssetMesh != null)
            {
                AssetMesh.AddColliderMeshAnimation(Controller);
            }

            _InitColliderControllers(true);
            Controller.EsAnimationMesh = true;
            return;
        }

        var TipoAuxiliarAsset = AssetMesh.TipoGameObject;

        if (AssetMesh == null)
        {
            DebugPTW.LogError("DrawPoligonPTW sin AssetMesh!!!");
            return;
        }

        if (AssetMesh.Asset == null)
        {
            DebugPTW.LogError("DrawPoligonPTW sin AssetMesh.Asset!!!");
            return;
        }

        if (AssetMesh.EsCarpeta_OLD)
        {
            return;
        }


        AssetMesh.CollidersClear();
        Collider[] Colliders = null;
        var Error = false;
        try
        {
            // Players take their edit-mode colliders from PlayerTransformsUtiles. Other types take
            // the active colliders under this object. A failure here skips registration but not
            // the notification at the end.
            Colliders = TipoPlayer != TipoGameObject.Player
                ? GetComponentsInChildren<Collider>()
                : Objeto.GetComponentInChildren<PlayerTransformsUtiles>(true).CollidersEditMode;
        }
        catch (Exception e)
        {
            Error = true;
            DebugPTW.LogWarning("Error en obtener Colliders de un objeto del tipo: " + TipoPlayer);
        }


        if (!Error)
        {
            var GameObjectsColliderIniciados = new List<GameObject>();
            var co = Colliders.Length;
            if (co != 0)
            {
                for (int i = 0; i < co; i++)
                {
                    // Colliders on LOD controllers or on objects whose name contains "Vertices"
                    // are skipped, which keeps vertex gizmo objects out of the list.
                    if (Colliders[i].GetComponent<LODPTWController>() == null &&
                        Colliders[i].gameObject.name.IndexOf("Vertices", StringComparison.Ordinal) == -1)
                    {
                        // A GameObject with several colliders gets one controller, which registers
                        // only its first collider.
                        if (!GameObjectsColliderIniciados.Contains(Colliders[i].gameObject))
                        {
                            var cc = Colliders[i].gameObject.GetComponent<ColliderControllerPTW>();
                            if (cc == null)
                            {
                                cc = (ColliderControllerPTW) GameObjectExtensions.AddComponentSiNoExiste<ColliderControllerPTW>(Colliders[i].gameObject, "ColliderControllerPTW");
                            }
                            cc.TipoMaya = tipoMaya;
                            cc.Collider = Colliders[i];
                            cc.DrawPoligonPTW_Objeto = gameObject;
                            cc.TipoGameObject = TipoPlayer;
                            // The bool cast uses Unity's object test, so EsRoad is true only when
                            // a live SplineStudio is on the same object.
                            cc.EsRoad = (bool) Colliders[i].gameObject.GetComponent<SplineStudio>();
                            Renderer MR;
                            MeshFilter MF;
                            // An existing mesh deformer supplies the renderer and filter;
                            // otherwise they are read from the collider's own object.
                            if (cc.MD != null)
                            {
                                MR = cc.MD.MR;
                                MF = cc.MD.MF;
                            }
                            else
                            {
                                MR = Colliders[i].GetComponent<MeshRenderer>();
                                MF = Colliders[i].GetComponent<MeshFilter>();
                            }

                            if (AssetMesh != null)
                            {
                                AssetMesh.AddColliders(cc, MF, MR);
                            }

                            GameObjectsColliderIniciados.Add(Colliders[i].gameObject);
                        }
                        else
                        {
                            DebugPTW.Log("Objeto con multiples Colliders asociados, ;-)");
                        }
                    }
                }
            }

            co = AssetMesh.Colliders.Count;
            // Fallback when nothing was registered: each enabled renderer with a shared mesh, not
            // opted out with NOColliderControllerPTW and not a LOD or "Vertices" object, gets a
            // new MeshCollider that uses that mesh.
            if (co == 0)
            {
                MeshFilter[] previa = GetComponentsInChildren<MeshFilter>();
                co = previa.Length;
                for (int i = 0; i < co; i++)
                {
                    MeshRenderer MR = previa[i].GetComponent<MeshRenderer>();
                    if (MR.enabled && previa[i].gameObject.GetComponent<NOColliderControllerPTW>() == null &&
                        previa[i].gameObject.GetComponent<LODPTWController>() == null && previa[i].gameObject.name.IndexOf("Vertices", StringComparison.Ordinal) == -1 &&
                        previa[i].sharedMesh)
                    {
                        var cc = previa[i].gameObject.AddComponentSiNoExiste<ColliderControllerPTW>();
                        var meshcol = previa[i].gameObject.AddComponent<MeshCollider>();
                        meshcol.sharedMesh = previa[i].sharedMesh;
                        cc.Collider = meshcol;
                        cc.TipoMaya = tipoMaya;
                        if (AssetMesh != null)
                        {
                            AssetMesh.AddColliders(cc, previa[i], MR);
                        }
                    }
                }
            }

            // Added only if missing, then initialized again with the current AssetMesh on every
            // call.
            GPUInstancingControllerPTW = Objeto.AddComponentSiNoExiste<GPUInstancingControllerPTW>();
            GPUInstancingControllerPTW.Init(AssetMesh);
            _InitColliderControllers(true);
        }

        {
            // Runs even when getting the colliders failed, so controller assets always get this
            // callback.
            int Especials = Asset.ControllerAssets.Count;
            for (int i = 0; i < Especials; i++)
            {
                Asset.ControllerAssets[i].InitCollidersCreados();
            }
        }
    }

    public void EnterPlayMode(TipoControllerPlayer TipoControllerPlayer)
    {
        // The deformer lists are built again before the asset mesh and road enter play mode.
        InitMeshDeformesh();

        AssetMesh.EnterPlayMode(TipoControllerPlayer);
        var Gs = helperPTW.GPUInstanceElements;

        // Unity's object test: the road is used only if one was assigned and has not been
        // destroyed.
        if (Road)
        {
            Road.EnterPlayMode(TipoControllerPlayer);
        }
    }

    /// <summary>
    /// Detaches the three handlers from each own deformer, ends its play mode, then clears all
    /// lists and the flag so the next MeshDeformers call builds them again. Descendant deformers
    /// are not told to exit here.
    /// </summary>
    public void ClearMeshDeformerList()
    {
        if (_meshdeformers != null)
        {
            var co = _meshdeformers.Count;
            for (int i = 0; i < co; i++)
            {
                var m = _meshdeformers[i];
                m.MeshDeformersHijos -= MD_MeshDeformersHijos;
                m.MeshDeformerHermanos -= MD_MeshDeformerHermanos;
                m.Hit -= MD_Hit;
                m.ExitPlayMode();
            }
        }

        _meshdeformers = null;
        _meshdeformersconDescendencia = null;
        _meshdeformersSoloDescendencia = null;
        InicializadosMeshDeformers = false;
    }

    /// <summary>
    /// Deformers are released first, then the asset mesh and road leave play mode, and the vertex
    /// pivot is recomputed last.
    /// </summary>
    public void ExitPlayMode()
    {
        ClearMeshDeformerList();

        AssetMesh.ExitPlayMode();
        if (Road)
        {
            Road.ExitPlayMode();
        }
        UpdateVerticePivot();
    }


    public void InitDespuesdeDesatarobjeto(DrawPoligonPTW_Controller PadreOriginal1, string MeshOriginalName, TransformPTW TransformadaOriginal)
    {
        //Para que Recoja los controllers de vida
        _InitColliderControllers(true);
        // The original parent is stored before DesatadosAdd reads it, so the detached record
        // points to the controller this object was split from.
        PadreOriginal = PadreOriginal1;
        DesatadosAdd(this, MeshOriginalName, _PadreOriginal, TipoGameObjectSeparable, TransformadaOriginal);
        EsDesatado = true;
        EsDesatadoReal = true;
        // Object controllers are collected again, including inactive ones, because the hierarchy
        // under this object has changed.
        ObjetosController =
            new List<DrawPoligonoPTWObjeto_Controller>(GetComponentsInChildren<DrawPoligonoPTWObjeto_Controller>(true));
    }

    /// <summary>
    /// Does nothing without an AssetMesh. It is called with true during setup and with false from
    /// OnDestroy.
    /// </summary>
    private void _InitColliderControllers(bool Init)
    {
        if (AssetMesh!=null)
        {
            ColliderControllersEvents(AssetMesh.Colliders, Init);
        }
    }

    /// <summary>
    /// For callers that do not need the cancel flag.
    /// </summary>
    public void CC_MouseExit()
    {
        var CancelEventoLocal = false;

        CC_MouseExit(out CancelEventoLocal);
    }

    /// <summary>
    /// Removes this object from the hover set. Outside sub-asset selection it asks to stop the
    /// event and clears the silhouette where marking is allowed. In sub-asset selection the event
    /// goes on to the part under the pointer.
    /// </summary>
    public void CC_MouseExit(out bool CancelEventoLocal)
    {
        RTEditor_V12.EditorObjectSelection_V12.SobreObjetoRemove(gameObject);
        if (!HelperCache.SeleccionandoSubAssets)
        {
            CancelEventoLocal = true;
            if (SepuedeMarcarlaSilueta)
            {
                Silueta = false;
            }
        }
        else
        {
            CancelEventoLocal = false;
        }
    }

    public void CrearBasixObject()
    {
       Asset.CrearBasixObject();
    }


    /// <summary>
    /// Adds this object to the hover set and notifies the basic object. An orange silhouette is
    /// shown unless sub-assets are being selected on a detachable asset; in that case the
    /// piece-selection colour is set, the silhouette is turned off, and the event goes on to the
    /// part.
    /// </summary>
    private void CC_MouseEnter(out bool CancelEventoLocal)
    {
        RTEditor_V12.EditorObjectSelection_V12.SobreObjetoADD(gameObject);

        if (Asset.BasixObject != null)
        {
            Asset.BasixObject.OnPointerEnter();
        }

        if (!HelperCache.SeleccionandoSubAssets || !Asset.EsDeatable)
        {
            CancelEventoLocal = true;
            HelperCache.SiluetaMaterialColor = HelperCache.ColorSilueta_Naranja;
            if (SepuedeMarcarlaSilueta)
            {
                Silueta = true;
            }
        }
        else
        {
            HelperCache.SiluetaMaterialColor = HelperCache.ColorSilueta_SeleccionPiezas;
            Silueta = false;
            CancelEventoLocal = false;
        }
    }

    DrawPoligonPTW_ControllerDesatado DesatadosAdd(DrawPoligonPTW_Controller Desatado,
        string MeshOriginalName, DrawPoligonPTW_Controller PadreOriginal,
        AssetMMLoad.TipoGameObjectSeparable TipoGameObjectSeparable,
        TransformPTW TransformadaOriginal)
    {
        // The store takes the original parent before the mesh name, the reverse of this method's
        // parameter order.
        return Desatados.Add(Desatado, PadreOriginal, MeshOriginalName, TipoGameObjectSeparable,
            TransformadaOriginal);
    }
}
