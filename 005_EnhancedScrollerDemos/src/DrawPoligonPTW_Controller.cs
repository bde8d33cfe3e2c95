/*
 * Controls one editor object in the scene. Its data comes through AssetMesh (held by MeshPTW) and
 * Asset, and its placement through ObjetoEnteroTransform, which serves as the position, rotation
 * and scale transform at once. Assigning Objeto wires the controller to a GameObject, and Awake
 * creates an empty AssetMesh when none is valid. The EsDesatado flag is recomputed by
 * UpdateEsdetadado from PadreOriginal, Desatados and the child hierarchy; AnadidoHijo and
 * RemovidoHijo keep mesh filters, controllers and that flag in step up the parent chain. Selection
 * flows from Seleccionado into Silueta and on to each ColliderControllerPTW, while
 * MallaTransparente swaps renderer materials and collider states and keeps the originals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RTEditor_V12;
using PorralCore;
using ProBuilder2.Common;

public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    public GPUInstancingControllerPTW GPUInstancingControllerPTW;
    public Light[] Luces;
    public AssetMMLoad AssetMMLoad;
    public LODGROUPPTW LODGroup;
    public bool InitLODPTWIniciado;

    public bool _EsDesatado;
    /// <summary>
    /// Setting true also calls UpdateColliderControllers(true); setting false only stores the flag.
    /// </summary>
    public bool EsDesatado
    {
        get { return _EsDesatado; }
        set
        {
            _EsDesatado = value;
            if (value) { UpdateColliderControllers(true); }
        }
    }
    public bool EsDesatadoReal;
    public bool AlgunhijoDestadadoConPadreDistinto;
    public AssetMMLoad.TipoGameObjectSeparable TipoGameObjectSeparable;

    public DrawPoligonPTW_Controller _PadreOriginal;
    public DrawPoligonPTW_Controller PadreOriginal
    {
        get
        {
            return _PadreOriginal;
        }
        // Any assignment, null included, goes through EsDesatado = true, so giving an original
        // parent always marks this controller and refreshes its collider controllers.
        private set
        {
            _PadreOriginal = value;
            EsDesatado = true;
        }
    }
    /// <summary>
    /// Depth-first walk over AssetMesh.Hijos. A child counts when its controller's PadreOriginal
    /// has an AssetMesh whose IDAsset differs from the argument, and that original parent either
    /// has ancestors with a different original parent or is an ancestor of this AssetMesh. The
    /// first match returns true at once. Each controller visited stores its result in
    /// AlgunhijoDestadadoConPadreDistinto.
    /// </summary>
    public bool AlgunHijoConPadreOriginalDistinto(long IDAssetPadreOriginal)
    {
        int Count = AssetMesh.Hijos.Count;
        bool sale = false;
        for (int i = 0; i < Count; i++)
        {
            if (AssetMesh.Hijos[i].Controller.PadreOriginal != null)
            {
                AssetMesh Padreoriginal = AssetMesh.Hijos[i].Controller.PadreOriginal.AssetMesh;
                if (Padreoriginal != null)
                {
                    if (Padreoriginal.IDAsset != IDAssetPadreOriginal)
                    {
                        if (Padreoriginal.AncestrosPadreOriginalDistinto(IDAssetPadreOriginal) || Padreoriginal.EsAncestro(AssetMesh))
                        {
                            AlgunhijoDestadadoConPadreDistinto = true;
                            return true;
                        }
                    }
                }
                // Recursion only reaches children that have a PadreOriginal; a child without one
                // is skipped together with its descendants.
                sale = AssetMesh.Hijos[i].Controller.AlgunHijoConPadreOriginalDistinto(IDAssetPadreOriginal);
                if (sale) { break; }
            }
        }
        AlgunhijoDestadadoConPadreDistinto = sale;
        return sale;
    }

    /// <summary>
    /// The asset computes the scale, and the resulting local scale is copied into the active path's
    /// LocalScaleActiva so the path holds the same value.
    /// </summary>
    internal void SetScaleFromLocalScale(Vector3 LocalScale)
    {
        Asset.SetScaleFromLocalScale(LocalScale);
        if (Asset.HayPathActivo)
        {
            Asset.PathActivo.LocalScaleActiva.Value = Asset.GetLocalScale();
        }
    }

    /// <summary>
    /// Returns false outright while cloning. Otherwise it is true as soon as any direct child is
    /// EsDesatado. For a non-folder object it also recurses into each child, stopping further
    /// recursion once a result is true. Folders only look at direct children.
    /// </summary>
    public bool AlgunoDesatado
    {
        get
        {
            if (helperPTW.Clonando) { Debug.Log("Clonando no miro si algun hijo esta desatado. Se recompondrá todo al finalizar la clonación. ;-)"); return false; }
            int Count = AssetMesh.Hijos.Count;
            bool sale = false;
            for (int i = 0; i < Count; i++)
            {
                if (AssetMesh.Hijos[i].Controller.EsDesatado) { return true; }
                if (!EsCarpetaGameObject) { sale = sale || AssetMesh.Hijos[i].Controller.AlgunoDesatado; }
            }
            return sale;
        }
    }

    public float theCenterUp;
    public float theCenterDown;
    public float DistanciaPivotaSuelodelObjeto;
    public Vector3 OffsetAling;
    public bool AsociadaPosicionRotacionyEscala = false;

    public delegate void nombreCambiadodelegado(Asset elementogame);
    public event nombreCambiadodelegado NombreCambiado;

    /// <summary>
    /// Each link is null-checked, so a controller without an asset reports false rather than
    /// throwing.
    /// </summary>
    public bool Clonable { get { return (AssetMesh != null && AssetMesh.Asset != null && AssetMesh.Asset.Clonable); } }
    public Transform _PadreVerticesReales;

    public List<int> VetexAlingIndices;
    public Bounds Bounds
    {
        get { return VerticeGizmoObjetoEntero.Bounds; }
    }

    private bool Inicializando;
    public Vector3 VectorMasCercanoSeleccionado;
    public Vector3 VectorMasCercanoSeleccionadoB;
    public Vector3 VectorMasCercanoSeleccionadoC;
    public MeshFilter MeshfilterCarasSeleccionadas;
    public MeshFilter MeshfilterSubmeshSeleccionado;
    public MeshRenderer MeshRendererCarasSeleccionadas;
    public MeshRenderer MeshRendererSubmeshSeleccionado;
    public Transform _ObjectOffset;
    public Transform RotacionObject;

    public Vector3 localPosition { get { return PositionTransformada.localPosition; } }
    public long IDAsset { get { return AssetMesh.IDAsset; } }

    public Transform VerticesPivot;
    public Transform ObjetoEnteroTransform;

    public GameObject VerticesPivot_Oculto;
    public GameObject VerticesOcultos;
    [HideInInspector] public VerticeGizmoObjetoEntero VerticeGizmoObjetoEntero;
    public GameObject ObjetoB;
    private bool inicioAnimacion;
    public Material MaterialBuleanos;
    public int LayerMaskObjeto = 0;
    private bool _silueta = false;
    internal ObjetoFicheroMeshPTW ObjetoFichero;

    public bool ObligarSilueta;
    public bool AutoRefresh = true;

    /// <summary>
    /// Created lazily under Objeto with identity local position, rotation and scale, so anything
    /// placed under it keeps Objeto's local coordinates.
    /// </summary>
    public Transform PadreVerticesReales
    {
        get
        {
            if (_PadreVerticesReales == null)
            {
                _PadreVerticesReales = new GameObject().transform;
                _PadreVerticesReales.name = "VerticesReales";

                _PadreVerticesReales.SetParent(Objeto.transform);
                _PadreVerticesReales.localPosition = Vector3.zero; _PadreVerticesReales.localScale = Vector3.one; _PadreVerticesReales.localRotation = Quaternion.identity;
            }
            return _PadreVerticesReales;
        }
    }
    public RuntimeCSG RuntimeCSG;
    public GameObject NewGameObjectPivot;
    public List1_GameObjects_PollingPTW VerticesDrawPoligon;
    public List1_GameObjects_PollingPTW VerticesObjectoReales;
    public Font Font;
    public Material MaterialdeCorte;
    public Material FontMaterial;

    #region cambios


    #region Cambios propios

    /// <summary>
    /// Pushes the mesh's current vertex array back into the pb_Object and refreshes. It does
    /// nothing when there is no m_Mesh.
    /// </summary>
    internal void VerticeCambiado_MSG()
    {
        if (m_Mesh != null)
        {
            m_Mesh.SetVertices(m_Mesh.msh.vertices);
            RefreshNew();
        }
    }

    internal void VerticeCambiadoError_MSG(string mensaje)
    {
        helperPTW.CintaMain_MeshEditor.AddLog("Vertice Error", mensaje, TipodeLog.Error);
    }

    /// <summary>
    /// Updates the material data entry of each selected face's material. Faces that share a
    /// material update the same entry more than once.
    /// </summary>
    internal void CarasSeleccionadasAplicarColorAsuMaterialData(Color color)
    {
        for (int i = 0, iCount = CarasSeleccionadas.Count; i < iCount; i++)
        {
            var Cara = CarasSeleccionadas[i];
            AssetMesh.MaterialesItemsDataActualizarColor(CarasSeleccionadas[i].material, color);
        }
    }

    /// <summary>
    /// A silhouette is allowed when no DrawPoligonPTW is active in the mesh editor, or when
    /// selection works in Object mode.
    /// </summary>
    public bool SepuedeMarcarlaSilueta
    {
        get
        {
            return (helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo == null ||
                    helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Object);
        }
    }

    public Transform ObjectOffset { get { return _ObjectOffset; } set { _ObjectOffset = value; } }
    public Transform VerticePivot0 { get { return VerticeGizmoObjetoEntero.VerticePivot0; } }
    #endregion
    /// <summary>
    /// Acts only when the renderer's shader differs from MaterialTierra's. A copy of MaterialTierra
    /// is made so the shared material is untouched, then assigned to the renderer and to every face
    /// before ToMesh rebuilds the mesh. Once applied, later calls do nothing because the shaders
    /// then match.
    /// </summary>
    internal void EstablecerMaterialZBrush()
    {
        if (m_Mesh.GetComponent<MeshRenderer>().material.shader != helperPTW.CintaMain_MeshEditor.MaterialTierra.shader)
        {
            Material MaterialNew = new Material(helperPTW.CintaMain_MeshEditor.MaterialTierra);
            MaterialNew.name = MaterialNew.name + "_clone";
            m_Mesh.GetComponent<MeshRenderer>().material = MaterialNew;
            m_Mesh.SetFaceMaterial(m_Mesh.faces, MaterialNew);
            m_Mesh.ToMesh();
        }
    }

    /// <summary>
    /// Keeps the asset name, this GameObject, Objeto and listeners of NombreCambiado in step with
    /// one new name.
    /// </summary>
    internal void Renombrar(string value)
    {
        Asset.NombreAssetenEscena = value;
        gameObject.name = value;
        if (Objeto != null) { Objeto.name = value; }
        if (NombreCambiado != null) { NombreCambiado(Asset); }
    }

    /// <summary>
    /// The setter runs when the value changes, or when ObligarSilueta forces a repeat. Each
    /// collider controller receives the force flag, then the value, and then has its own force flag
    /// cleared. Exceptions are caught per entry, so one failing controller does not stop the rest.
    /// </summary>
    public bool Silueta
    {
        get { return _silueta; }
        set
        {
            if (_silueta != value || ObligarSilueta == true)
            {
                _silueta = value;
                {
                    for (int i = ColliderControllerPTW.Count, a = 0; a < i; a++)
                    {
                        try
                        {
                            if (ColliderControllerPTW[a] != null)
                            {
                                ColliderControllerPTW[a].ObligarSilueta = ObligarSilueta;
                                ColliderControllerPTW[a].Silueta = _silueta;
                                ColliderControllerPTW[a].ObligarSilueta = false;
                            }
                            else
                            {
                                // A null entry is removed in place. The count is refreshed and the
                                // index stepped back so the element that shifted into this slot is
                                // not skipped.
                                ColliderControllerPTW.RemoveAt(a);
                                i = ColliderControllerPTW.Count;
                                a--;
                            }
                        }
                        catch (System.Exception e)
                        {
                            DebugPTW.LogError("Error en Silueta: ", e);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The mesh lives on MeshPTW. The setter renames this GameObject from the new mesh's name and
    /// ID, and drops LODGroup when the asset cannot have LOD.
    /// </summary>
    public virtual AssetMesh AssetMesh
    {
        get
        {
            return MeshPTW.AssetMesh;
        }
        set
        {
            MeshPTW.AssetMesh = value;
            gameObject.name = helperPTW.NombreAssetEscena(MeshPTW.AssetMesh.Nombre, MeshPTW.AssetMesh.IDAsset);
            if (value != null) if(!value.Asset.PuedeTenerLOD) { LODGroup = null; }
        }
    }
    internal void ActivarShaderDisolve(DisolverFX Subkey)
    {
        ActivarShaderDisolve(Subkey.enabled, Subkey.invert);
    }
    internal void ActivarShaderDisolve(bool valor, bool invert)
    {
        AssetMesh.PropiedadesAssetMesh.ActivarShaderDisolve(valor, invert, true);
    }
    public Transform Objetotransform { get { return Objeto.transform; } }
    /// <summary>
    /// In the setter, the gizmo, controller link, transform association and LOD are set up before
    /// AssetMesh.Asset.GameObject is replaced. During those calls the getter still returns the
    /// previous GameObject. Mesh filters are initialised only for objects that are not pb objects.
    /// </summary>
    public GameObject Objeto
    {
        get { return AssetMesh.Asset.GameObject; }
        set
        {
            VerticeGizmoObjetoEntero_Crear(value);

            AssetMesh.Controller = this;
            AssetMesh.Asset.AsociarPosicionRotacionyEscala(this);
            InitLODPTW(value);

            AssetMesh.Asset.GameObject = value;
            AssetMesh.Asset.Rigidbody = GetComponentInChildren<Rigidbody>();
            CargarLuces();

            if (!esPBObject) InitMeshFilters();
        }
    }

    /// <summary>
    /// With a missing AssetMesh or Asset it logs and returns without setting
    /// AsociadaPosicionRotacionyEscala.
    /// </summary>
    public void AsociarPosicionRotacionyEscala()
    {
        if (AssetMesh == null || AssetMesh.Asset == null)
        {
            DebugPTW.LogError("Error en DrawPoligonPTW_Controller.AsociarPosicionRotacionyEscala AssetMesh o AssetMesh.Asset nulos!!!");
            return;
        }
        AsociadaPosicionRotacionyEscala = true;
        AssetMesh.Asset.AsociarPosicionRotacionyEscala(this);
    }

    internal void EntrarSalirModoSix(bool Entrando)
    {
        if (Asset != null) { Asset.EntrarSalirModoSix(Entrando); }
    }

    #endregion



    #region Cambios Unity

    #region Awake

    /// <summary>
    /// A fresh AssetMesh and AssetMMLoad are created when the current one is missing, has an
    /// IDAsset of zero or less, or has no Asset. Inicializando is true only during that creation.
    /// The vertex colours use an alpha of 2, above the usual 0–1 range.
    /// </summary>
    private void Awake()
    {
        ColorVerticesSeleccionado = new Color(0, 1, 0, 2);
        ColorVerticesDescendencia = new Color(1, 0.5F, 0, 2);
        if (AssetMesh == null || AssetMesh.IDAsset <= 0 || AssetMesh.Asset == null)
        {
            Inicializando = true;
            AssetMesh = new AssetMesh(new Asset());
            AssetMMLoad = new AssetMMLoad();
            Inicializando = false;
        }
        AssetMesh.Asset.Creandose = false;
    }

    #endregion

    #endregion
    /// <summary>
    /// Iterated by Silueta, which prunes null entries from it.
    /// </summary>
    public List<ColliderControllerPTW> ColliderControllerPTW = new List<ColliderControllerPTW>();
    public bool DibujandorVerticesPoligono;
	public RTEditor_V12.EditorObjectSelection_V12 EditorObjectSelection;
	public RTEditor_V12.EditorGizmoSystem_V12 EditorGizmoSystem;
    internal bool DibujarPathActivo;

    private List<GameObject> ObjetosVisiblesporlaCamara;
    private Camera Camara;
    public bool ResaltarCaras;
    public bool Eliminado;
    internal bool EsLUZ;
    public bool Eliminando;
    public bool ResaltarAristas;
    private bool BloquearObjetoSeleccionValor;
    private bool HaciendoUndo;
    private bool _Seleccionado;
    internal TreeViewAssetMeshData TreeViewAssetMeshData;
    internal TreeViewAssetMeshDataNew TreeViewAssetMeshDataNew;
    private Transform PadreAntesdeRotarByVertex;
    public bool DesatadoElementoEditable;
    public Transform VerticeAnimacion_Rojo;
    public Transform VerticeAnimacion0_Amarillo;
    /// <summary>
    /// Selection feeds Silueta, and through it every collider controller. Selecting moves this
    /// controller to the front of the editor's list, while deselecting clears all selected
    /// vertices. The value is then mirrored into Asset.
    /// </summary>
    public virtual bool Seleccionado
    {
        get { return _Seleccionado; }
        set
        {
            _Seleccionado = value;
            this.Silueta = value;

            if (_Seleccionado == true)
            {
                helperPTW.CintaMain_MeshEditor.PonerElPrimeroenlalista(this);
            }
            else
            {
                VerticesSeleccionadosTotales.Clear();
            }

            if (Asset != null) { Asset.Seleccionado = value; }
        }
    }
    /// <summary>
    /// Checks the parent, then the grandparent, then recurses from the grandparent's controller. In
    /// effect it walks the whole ancestor chain until a selected ancestor or the root is found.
    /// </summary>
    public bool SeleccionadoPadre
    {
        get
        {
            if (AssetMesh.PadreAsset == null) { return false; }
            if (AssetMesh.PadreAsset.Controller.Seleccionado) { return true; }
            else if (AssetMesh.PadreAsset.PadreAsset != null)
            {
                if (AssetMesh.PadreAsset.PadreAsset.Controller.Seleccionado) return true;
                else return AssetMesh.PadreAsset.PadreAsset.Controller.SeleccionadoPadre;
            }
            else return false;
        }
    }

    /// <summary>
    /// After moving the local position it reassigns the world position through
    /// VerticesPivotposition, so SetPivotObject runs and UpdateVerticePivot0 is called twice.
    /// </summary>
    internal Vector3 VerticesPivotLocalPosition
    {
        get { return VerticesPivot.transform.localPosition; }
        set
        {
            VerticesPivot.transform.localPosition = value;
            VerticesPivotposition = VerticesPivot.transform.position;
            UpdateVerticePivot0();
        }
    }
    internal Vector3 Position { get { return PositionTransformada.position; } set { PositionTransformada.position = value; } }
    internal Vector3 LocalPosition { get { return PositionTransformada.localPosition; } set { PositionTransformada.localPosition = value; } }
    /// <summary>
    /// While editing in MeshMaker, an active path that is the zero path is removed after the pivot
    /// moves.
    /// </summary>
    internal Vector3 VerticesPivotposition
    {
        get { return VerticesPivot.position; }
        set
        {
            SetPivotObject(value);
            UpdateVerticePivot0();

            if (helperPTW.EditandoMeshMaker)
            {
                PathGameObject PATHA = Asset.PathActivoSinCrearNuevo;
                if (PATHA != null && PATHA.EsPathCero) { Asset.EliminarPathCero(); }
            }
        }
    }
    /// <summary>
    /// Nothing moves unless UpdateCenter(true, true) succeeds. Then x and z come from theCenter,
    /// while y comes from theCenterDown, theCenterUp or theCenter.y. For example, theCenter (1,2,3)
    /// with theCenterDown 0 and button gives (1,0,3). Other AlingType values leave the pivot in
    /// place, and DrawDefaultPath runs in every case.
    /// </summary>
    internal void SetPivotToCenterofMass(AlingType AlingType)
    {
        if (UpdateCenter(true, true))
        {
            switch (AlingType)
            {
                case AlingType.button://Debajo
                    VerticesPivotposition = new Vector3(theCenter.x, theCenterDown, theCenter.z);
                    break;
                case AlingType.Up:
                    VerticesPivotposition = new Vector3(theCenter.x, theCenterUp, theCenter.z);
                    break;
                case AlingType.Center:
                    VerticesPivotposition = new Vector3(theCenter.x, theCenter.y, theCenter.z);
                    break;
            }
        }
        DrawDefaultPath();
    }
    internal void PonerVerticesPTWModoSurfaceSelect(bool valor)
    {
        for (int i = VerticesGizmo.Count, a = 0; a < i; a++)
        {
            VerticesGizmo[a].PonerVerticesPTWModoSurfaceSelect(valor);
        }
    }

    /// <summary>
    /// Rebuilds MeshFilters through a temporary list, so the array is replaced rather than changed
    /// in place.
    /// </summary>
    internal void RemoveMeshFilters(AssetMesh assetHijo)
    {
        var Lista = new List<MeshFilter>(MeshFilters);
        Lista.Remove(assetHijo.Controller.MeshFilters);
        MeshFilters = Lista.ToArray();
    }
    
    internal void RemoveObjetosController(AssetMesh assetHijo)
    {
        ObjetosController.Remove(assetHijo.Controller.ObjetosController);
    }

    internal bool AncestrosPadreOriginalDistinto(long iDAssetPadreOriginal)
    {
        return AssetMesh.AncestrosPadreOriginalDistinto(iDAssetPadreOriginal);
    }


    float Pivot2CenterDistance;
    #region SUIGA
    Vector3 Pivot2CenterDelta;
    float Pivot2CenterDownDelta;
    #endregion
    /// <summary>
    /// Recomputes the flag on each ancestor in turn, from the parent upwards, stopping at the root.
    /// </summary>
    public void UpdateEsDesatadoCarpetasAncestros()
    {
        if (AssetMesh.PadreAsset != null)
        {
            AssetMesh.PadreAsset.Controller.UpdateEsdetadado();
            AssetMesh.PadreAsset.Controller.UpdateEsDesatadoCarpetasAncestros();
        }
    }

    /// <summary>
    /// With a PadreOriginal the result is true. If Desatados.PadreOriginal is another non-null
    /// controller, the result is true and the method returns. If it is null, AlgunoDesatado
    /// decides; if it is this controller, the result starts false. The last two cases are then ORed
    /// with AlgunHijoConPadreOriginalDistinto for this asset's ID.
    /// </summary>
    public void UpdateEsdetadado()
    {
        if (PadreOriginal != null) EsDesatado = true;
        else
        {

            if ((Desatados.PadreOriginal != this))
            {
                if (Desatados.PadreOriginal == null)
                {
                    EsDesatado = AlgunoDesatado;
                }
                else { EsDesatado = true; return; }
            }
            else EsDesatado = false;

            EsDesatado = EsDesatado || AlgunHijoConPadreOriginalDistinto(AssetMesh.IDAsset);
        }
    }
    /// <summary>
    /// The child's filters and controllers are merged first so the recomputation sees them. While
    /// cloning, this controller's own flag is not recomputed, but its ancestors still are.
    /// </summary>
    internal void AnadidoHijo(AssetMesh AssetHijo,bool clonando)
    {
        AddMeshFilters(AssetHijo);
        AddObjetosController(AssetHijo);
        if (!clonando) UpdateEsdetadado();
        UpdateEsDesatadoCarpetasAncestros();
    }

    /// <summary>
    /// Mirror of AnadidoHijo, except that the flag is always recomputed.
    /// </summary>
    internal void RemovidoHijo(AssetMesh AssetHijo)
    {
        RemoveMeshFilters(AssetHijo);
        RemoveObjetosController(AssetHijo);
        UpdateEsdetadado();
        UpdateEsDesatadoCarpetasAncestros();
    }

    internal void AddMeshFilters(AssetMesh assetHijo)
    {
        var Lista = new List<MeshFilter>(MeshFilters);
        Lista.AddIfnoExist(assetHijo.Controller.MeshFilters);
        MeshFilters = Lista.ToArray();
    }


    internal void AddObjetosController(AssetMesh assetHijo)
    {
        // AddRange does not skip duplicates, unlike AddMeshFilters, which uses AddIfnoExist.
        ObjetosController.AddRange(assetHijo.Controller.ObjetosController);
    }

    [SerializeField]
    private List<MeshDeformer> _meshdeformers = new List<MeshDeformer>();
    [SerializeField]
    private List<MeshDeformer> _meshdeformersconDescendencia = new List<MeshDeformer>();
    [SerializeField]
    private List<MeshDeformer> _meshdeformersSoloDescendencia = new List<MeshDeformer>();
    public bool InicializadosMeshDeformers = false;

    public bool evaluando;
    private bool _Zbrush;
    public bool TransformadaCambiada;
    private Transform PadreTransformBeforeSave;
    private Vector3 PosicionDragScale0;
    private bool DimboxEnable0;
    internal bool SeleccionadoEntero;

    private List<pb_Face> carasSeleccionadasCount0 = new List<pb_Face>();
    private Mesh MeshRokuro;

    public pb_Object _m_mesh;
    /// <summary>
    /// TipoMaya is set before esPBObject is read, so a non-null value makes this a pb object that
    /// gets the pb vertex colour, and null makes it an Asset. MeshPTW is initialised last with the
    /// new value.
    /// </summary>
    public pb_Object m_Mesh { get { return _m_mesh; } set { _m_mesh = value; AssetMesh.TipoMaya = value != null ? TipodeMayaMeshMaker.Pb_object : TipodeMayaMeshMaker.Asset; if (esPBObject) ColorVerticesNormales = helperPTW.CintaMain_MeshEditor.VertexColorPBObjectNormal; MeshPTW.MeshInit(_m_mesh); } }
    public pb_Face nearest_Face;
    private bool DrawOverBool;
    private GameObject GameObject;
    private Transform gameObjecttransform;
    private Vector3 GizmoPositionInicial;
    public pb_Edge nearest_Edge;
    private Vector3 LocalPositionResultado;
    /// <summary>
    /// When MeshFilters is null it is built once with InitMeshFilters(true). The result is the
    /// first filter, or null when there are none.
    /// </summary>
    public MeshFilter meshFilter
    {
        get
        {
            if (MeshFilters == null) InitMeshFilters(true);
            if (MeshFilters != null)
            {
                if (MeshFilters.Length > 0)
                {
                    return MeshFilters[0];
                }
            }
            return null;
        }
    }

    public MeshFilter[] MeshFilters;
    public MeshRenderer[] MeshRenderers;
    /// <summary>
    /// Refuses when a deletion is already running or when this is the only active camera.
    /// Eliminando stays true while the asset, parent link, lights and wireframe are cleaned up. The
    /// camera count is checked again after those steps; with one or fewer left, the work is done
    /// but reported as not deleted. The result is also stored in Eliminado.
    /// </summary>
    internal bool BeforeDelete()
    {
        bool elimByme = true;
        if (!Eliminando && !(Asset.EsCamara && helperPTW.escenaMM.CamarasActivas.Count <= 1))
        {
            Eliminando = true;
            RTEditor_V12.EditorObjectSelection_V12.SobreObjetoRemove(gameObject);
            if (AssetMesh.Asset != null) { AssetMesh.Asset.BeforeDelete(); }
            if (AssetMesh.PadreAsset != null) { AssetMesh.PadreAsset.RemoveHjo(AssetMesh, true); }

            DeleteLuces();
            Remove_DrawWireFrameAndVertex();
            if (Asset.EsCamara)
            {
                if (helperPTW.escenaMM.CamarasActivas.Count > 1)
                {
                    helperPTW.CintaMain_MeshEditor.BorrarCamara(Asset.VirtualCamara, false);
                }
                else
                {
                    elimByme = false;
                }
            }
            if (CScape != null) helperPTW.escenaMM.CiudadesRemove(CScape);
            Eliminando = false;
        }
        else elimByme = false;
        Eliminado = elimByme;
        return elimByme;
    }

    internal void DeleteLuces()
    {
        helperPTW.CintaMain_MeshEditor.RemoveLuz(this);
    }

    /// <summary>
    /// Every gizmo vertex within 0.001 of the position is marked selected, since coincident
    /// vertices share a position. Its GameObject is recorded only when VerticesSeleccionadosAdd
    /// reports true.
    /// </summary>
    internal void SeleccionarVertice(Vector3 vertice)
    {
        List<VerticeGizmoPTW> Coincidentes = new List<VerticeGizmoPTW>();
        int Count = VerticesGizmo.Count;
        for (int i = 0; i < Count; i++)
        {
            VerticeGizmoPTW Vertice = VerticesGizmo[i];
            if (Vector3Extensions.EsExatamenteIgual(vertice, Vertice.transform.position, true, 0.001f))
            {
                Vertice.Seleccionado = true;
                Coincidentes.Add(Vertice);
            }
        }
        Count = Coincidentes.Count;
        for (int i = 0; i < Count; i++)
        {
            if (VerticesSeleccionadosAdd(Coincidentes[i], true)) { VerticesSeleccionadosGameObjects.Add(Coincidentes[i].gameObject); }
        }
    }

    /// <summary>
    /// Matches by the same 0.001 tolerance, but leaves each vertex's own Seleccionado flag
    /// untouched.
    /// </summary>
    internal void DesSeleccionarVertice(Vector3 vertice)
    {
        List<VerticeGizmoPTW> Coincidentes = new List<VerticeGizmoPTW>();
        int Count = VerticesGizmo.Count;
        for (int i = 0; i < Count; i++)
        {
            VerticeGizmoPTW Vertice = VerticesGizmo[i];
            if (Vector3Extensions.EsExatamenteIgual(vertice, Vertice.transform.position, true, 0.001f)) { Coincidentes.Add(Vertice); }
        }
        Count = Coincidentes.Count;
        for (int i = 0; i < Count; i++)
        {
            if (VerticesSeleccionadosRemove(Coincidentes[i], true)) { VerticesSeleccionadosGameObjects.Remove(Coincidentes[i].gameObject); }
        }
    }

    /// <summary>
    /// Moves the active gizmo by the same delta the object moved; nothing happens without an active
    /// gizmo.
    /// </summary>
    internal void MovidoFromPositionController(Vector3 Delta)
    {
        if (helperPTW.CintaMain_MeshEditor.ActiveGizmo != null)
        {
            helperPTW.CintaMain_MeshEditor.ActiveGizmo.transformPTW.position += Delta;
        }
    }

    internal void UpdateGizmoPosition()
    {
        if (helperPTW.CintaMain_MeshEditor.ActiveGizmo != null)
        {
            helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
        }
    }

    public bool TieneCarasSeleccionadas { get { return CarasSeleccionadas.Count > 0; } }

    public bool EsCamara
    {
        get { return AssetMesh.Asset.EsCamara; }
    }

    public bool esPBObject { get { return AssetMesh.TipoMaya == TipodeMayaMeshMaker.Pb_object; } }
    public bool EsPlayer { get { return AssetMesh.TipoMaya == TipodeMayaMeshMaker.Player; } }
    public bool esAsset { get { return AssetMesh.TipoMaya == TipodeMayaMeshMaker.Asset; } }
    public bool esVideoplayer { get { return AssetMesh.TipoMaya == TipodeMayaMeshMaker.VideoPlayer || AssetMesh.TipoMaya == TipodeMayaMeshMaker.VideoPlayerYoutube; } }
    public bool esSoundElement { get { return AssetMesh.TipoMaya == TipodeMayaMeshMaker.SoundElement; } }
    public bool esWater { get { return AssetMesh.TipoMaya == TipodeMayaMeshMaker.Water_Lux || AssetMesh.TipoMaya == TipodeMayaMeshMaker.WATER_URP || AssetMesh.TipoMaya == TipodeMayaMeshMaker.WATER_URP2; } }
    public bool MatererialesNoEditables { get { return AssetMesh.TipoMaya == TipodeMayaMeshMaker.Asset || AssetMesh.TipoMaya == TipodeMayaMeshMaker.GameobjectLibre || AssetMesh.TipoMaya == TipodeMayaMeshMaker.AssetBundle; } }
    public bool esRokuro_o_Boolean { get { return AssetMesh.TipoMaya == TipodeMayaMeshMaker.BooleanRokuro || AssetMesh.TipoMaya == TipodeMayaMeshMaker.Boolean; } }

    /// <summary>
    /// Reads as (pb object and Normal pb type) or a folder with pb objects.
    /// </summary>
    public bool EditableVerticesyCaras
    {
        get
        {
            return esPBObject && AssetMesh.TipoPbObject == TipoPbObject.Normal || CarpetaConPB_objects();
        }
    }
    private bool AnimationMeshTesteado;
    private bool _EsanimationMesh;
    private bool _mallatransparente;
    /// <summary>
    /// Only pb objects whose type is not Material react. Turning it on registers the object and
    /// saves the shared materials. Each slot is replaced with MaterialTransparente, keeping the
    /// slot count so submesh indices still match, and the colliders are disabled. Turning it off
    /// restores the saved materials and re-enables the colliders. Without a MeshRenderer the flag
    /// still changes.
    /// </summary>
    public bool MallaTransparente
    {
        get { return _mallatransparente; }
        set
        {
            if (esPBObject && Asset.TipoGameObject != TipoGameObject.Material)
            {

                if (_mallatransparente != value)
                {

                    if (value)
                    {
                        helperPTW.CintaMain_MeshEditor.ObjetosPBTransparentes.Add(this);
                        MaterialesOriginales.Clear();
                        var Target = Objeto.GetComponent<MeshRenderer>();
                        if (Target != null)
                        {
                            MaterialesOriginales.AddRange(Target.sharedMaterials);
                            List<Material> MaterialesTransparentes = new List<Material>();
                            for (int a = MaterialesOriginales.Count, i = 0; i < a; i++)
                            {
                                MaterialesTransparentes.Add(helperPTW.CintaMain_MeshEditor.MaterialTransparente);
                            }
                            Target.sharedMaterials = MaterialesTransparentes.ToArray();
                            DrawWireFrameAndVertexSetALLColors(new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(0.5f, 0.0f, 0.0f, 2f));
                            CollidersTransparentesEnabled(false);
                        }
                    }
                    else
                    {
                        helperPTW.CintaMain_MeshEditor.ObjetosPBTransparentes.Remove(this);
                        var Target = Objeto.GetComponent<MeshRenderer>();
                        if (Target != null)
                        {
                            Target.sharedMaterials = MaterialesOriginales.ToArray();
                        }
                        CollidersTransparentesEnabled(true);
                        MaterialesOriginales.Clear();
                    }
                    _mallatransparente = value;
                }
            }
        }
    }

    /// <summary>
    /// An exception is logged with its stack trace. Colliders handled before the failure keep their
    /// new state.
    /// </summary>
    public void CollidersTransparentesEnabled(bool value)
    {
        try
        {
            for (int i = 0, a = CollidersOriginales.Count; i < a; i++)
            {
                CollidersOriginales[i].enabled = value;
            }
        }
        catch (Exception E)
        {
            DebugPTW.logError("CollidersTransparentesEnabled: " + E.StackTrace);
        }
    }

    public Vector3 localScale
    {
        get { return ScaleTransformadaPosition.localScale; }
        set { ScaleTransformadaPosition.localScale = value; }
    }
    public Vector3 localEulerAngles
    {
        get { return RotationTransformada.localEulerAngles; }
        set { RotationTransformada.localEulerAngles = value; }
    }
    public Quaternion localRotation
    {
        get { return RotationTransformada.localRotation; }
    }
    public Quaternion Rotation
    {
        get { return RotationTransformada.rotation; }
        set { RotationTransformada.rotation = value; }
    }
    /// <summary>
    /// Position, rotation and scale all resolve to ObjetoEnteroTransform, so localScale,
    /// localEulerAngles and Rotation all act on that one transform.
    /// </summary>
    public Transform PositionTransformada
    {
        get { return ObjetoEnteroTransform; }
    }
    public Transform ScaleTransformadaPosition
    {
        get { return PositionTransformada; }
    }
    public Transform RotationTransformada
    {
        get
        {
            return PositionTransformada;
        }
    }

    public bool EditandoPrimitiva;

    /// <summary>
    /// Places the mesh 3 units along the camera's forward axis. A camera at (0,1,0) facing +z gives
    /// (0,1,3).
    /// </summary>
    internal void ColocarPrimitivaEnfrenteCamara()
    {
        Vector3 PosicionVectorDelante = Camara.transform.position + Camara.transform.forward * 3;
        m_Mesh.transform.position = PosicionVectorDelante;
    }
}
