/*
 * Wraps an Asset in a node of a parent/child tree of meshes and links it to scene-side objects: a
 * DrawPoligonPTW_Controller, tree-view rows and a 2D gizmo canvas. Most settings live in a
 * PropiedadesAssetMesh bag or on the Asset, and the properties here forward to them and push
 * changes to the UI toggles. Setting PadreAsset detaches a node from its old parent and attaches
 * it to the new one through RemoveHjo and AddHijo, with a flag that stops the mutual calls from
 * recursing. AddHijo and RemoveHjo re-sort the children by Zorder and drop the cached bounds.
 * Play-mode entry and exit walk the controller's mesh deformers and colliders, and the lookup
 * methods recurse through Hijos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CielaSpike;
using PorralCore;
using ProBuilder2.Common;
using UnityEngine;
#region Clase AssetMesh

[Serializable]
public partial class AssetMesh : IComparable<AssetMesh>, IEquatable<AssetMesh>
{
    public Asset _Asset;
    public AssetDB _AssetDB;

    /// <summary>
    /// Setting the asset also writes this instance into Asset.AssetMesh, so the two objects point
    /// at each other. A null value throws on that back-link.
    /// </summary>
    public Asset Asset
    {
        get => _Asset;
        set
        {
            _Asset = value;
            _Asset.AssetMesh = this;
        }
    }

    public TipoPbObject TipoPbObject => Asset.TipoPbObject;

    /// <summary>
    /// Forwards to the controller, so Controller must be set. The flag chooses whether deformers of
    /// descendants are included.
    /// </summary>
    public List<MeshDeformer> MeshDeformeshs(bool incluirdescendencia) => Controller.MeshDeformers(incluirdescendencia);

    public List<ColliderControllerPTW> Colliders
    {
        get
        {
            // Returns null while no controller is attached. EnterPlayMode and ExitPlayMode check
            // for that, but AddCollider and CollidersClear need a controller.
            return MethodExtenders.IsNull(_Controller) ? null : _Controller.ColliderControllerPTW;
        }
    }

    public AssetDB AssetDB
    {
        get
        {
            // Reads from the Asset, not from _AssetDB. An AssetDB whose IDAssetDB is empty counts
            // as no AssetDB: it is cleared on the Asset and null is returned.
            var assetDb = Asset.AssetDB;
            if (assetDb!=null)
            {
                if (assetDb.IDAssetDB == "")
                {
                    Asset.AssetDB = null;
                    return Asset.AssetDB;
                }
            }
            return assetDb;
        }
        set
        {
            // Writes both the local field and the Asset's copy. The getter only reads the Asset's
            // copy.
            _AssetDB = value;
            Asset.AssetDB = value;
        }
    }
    
    [System.NonSerialized]
    public DrawPoligonPTW_Controller _Controller;
    public DrawPoligonPTW_Controller Controller
    {
        get => _Controller;
        set
        {
            // Setting a controller copies its vertex pivot and re-applies the current name, which
            // renames the controller's scene object. A null controller throws at VerticesPivot.
            _Controller = value;
            VerticePivotPosition = _Controller.VerticesPivot;
            // Re-runs the Nombre setter so the new controller gets the name built from _Nombre and
            // IDAsset.
            Nombre = _Nombre;
        }
    }
    
    TipoTreeViewLayerMesh _tipolayer;
    public string _Nombre = "New Asset Mesh";

    

    /// <summary>
    /// Walks up the parent chain of PosibleHijo and compares IDs with this one. For example, with
    /// the tree A→B→C, A.EsAncestro(C) first checks B, which is not A, then recurses on B, whose
    /// parent is A, and returns true. A node without a parent yields false.
    /// </summary>
    internal bool EsAncestro(AssetMesh PosibleHijo)
    {
        if (PosibleHijo.PadreAsset != null)
        {
            if (PosibleHijo.PadreAsset.IDAsset == IDAsset)
            {
                return true;
            }
            return EsAncestro(PosibleHijo.PadreAsset);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Follows the chain of PadreOriginal references held by the parents' controllers, not the
    /// PadreAsset chain. It returns true at the first PadreOriginal whose ID differs from the given
    /// one. It returns false when the chain ends: no parent, no controller, or no PadreOriginal.
    /// </summary>
    internal bool AncestrosPadreOriginalDistinto(long iDAssetPadreOriginal)
    {
        if ((_PadreAsset==null) || _PadreAsset.Controller == null)
        {
            return false;
        }
        if (_PadreAsset.Controller.PadreOriginal!=null)
        {
            if (_PadreAsset.Controller.PadreOriginal.IDAsset!=iDAssetPadreOriginal)
            {
                return true;
            }
            return _PadreAsset.Controller.PadreOriginal.AncestrosPadreOriginalDistinto(iDAssetPadreOriginal);
        }
        return false;
    }

    public TipoTreeViewLayerMesh TipoLayer
    {
        get
        {
            return _tipolayer;
        }
        set
        {
            // The _3D, _2D and Camara values each set exactly one of Es3D, Es2D and EsCamara. Any
            // other enum value stores the layer and leaves the three flags as they were.
            _tipolayer = value;
            switch (_tipolayer)
            {
                case TipoTreeViewLayerMesh._3D:
                    Es2D = false;
                    Es3D = true;
                    EsCamara = false;
                    
                    break;

                case TipoTreeViewLayerMesh._2D:
                    Es2D = true;
                    Es3D = false;
                    EsCamara = false;

                    break;

                case TipoTreeViewLayerMesh.Camara:
                    Es2D = false;
                    Es3D = false;
                    EsCamara = true;
                   
                    break;
            }
        }
    }//Enum

    public string Nombre
    {
        get { return _Nombre; }
        set
        {
            // The new name is copied to Asset.NombreAssetPublico. The controller's scene object
            // gets a name that helperPTW builds from the name and IDAsset.
            _Nombre = value;
            if (Asset != null)
            {
                Asset.NombreAssetPublico = value;
            }
            if (Controller != null)
            {
                Controller.Renombrar(helperPTW.NombreAssetEscena(value, IDAsset));
            }
        }
    }//String X

    internal Bounds Bounds(bool ObligarRecalcular)
    {
        // The result is cached in BoundMallasOriginales. It is recomputed only when BoundCalculado
        // is false or the caller forces it. AddHijo and RemoveHjo clear BoundCalculado. The single
        // | evaluates both operands.
        if (!BoundCalculado | ObligarRecalcular)
        {
            BoundMallasOriginales = GameObject.Bounds(true, true);
            var boundMallasOriginales = new Bounds(BoundMallasOriginales.center, BoundMallasOriginales.size);
            // Keeps the size measured over the GameObject's meshes but moves the centre to the
            // transform's position. The box is therefore centred on the pivot, not on the mesh
            // geometry.
            boundMallasOriginales.center = GameObject.transform.position;
            var countHIjos = Hijos.Count;
            for (int i = 1; i < countHIjos; i++)
            {
                // Each child returns its own cached box, or recomputes it with the same force
                // flag, and the box grows to enclose it.
                boundMallasOriginales.Encapsulate(Hijos[i].Bounds(ObligarRecalcular));
            }
            BoundCalculado = true;
            BoundMallasOriginales = boundMallasOriginales;
        }
        return BoundMallasOriginales;
    }

    internal void MaterialesItemsDataActualizarColor(Material material, Color color)
    {
        // Matches by material name and takes the first entry found. With no match nothing changes.
        // The MaterialesItemsData getter may add a default entry before the search.
        var matACambiar = MaterialesItemsData.Find(e => e.MaterialTMP.name == material.name);
        if (matACambiar!=null)
        {
            matACambiar.MaterialData.Color = color;
        }
    }

    [SerializeField]
    private int _zorder = Int32.MaxValue;
    public int Zorder
    {
        get
        {
            return _zorder;
        }
        set
        {
            _zorder = value;
        }
    }//Int

    /// <summary>
    /// Cached bounds, valid only while BoundCalculado is true.
    /// </summary>
    private Bounds BoundMallasOriginales;
    public bool BoundCalculado = false;

    AssetMesh _PadreAsset = null;

    /// <summary>
    /// Set only by the constructor that builds from file data.
    /// </summary>
    public ObjetoFicheroMeshPTW ObjetoFicheroMeshPTW = null;

    public AssetMesh UltimoHijo
    {
        get
        {
            // Hijos is re-sorted by Zorder on each successful add or remove, so this returns a
            // child with the highest Zorder as of the last sort.
            return Hijos != null ? Hijos[Hijos.Count - 1] : null;
        }
    }

    public Vector3 PadreDeltaPosition
    {
        get
        {
            // Returns zero when there is no parent or the parent has no Asset.
            return (_PadreAsset == null || _PadreAsset.Asset == null) ? Vector3.zero : _PadreAsset.Asset.DeltaPosition;
        }
    }

    /// <summary>
    /// While this is true, assignments to PadreAsset return at once. RemoveHjo and AddHijo both
    /// assign PadreAsset on the child, so without it the setter and those methods would call each
    /// other without end.
    /// </summary>
    bool CancelPadreAsset = false;
    public AssetMesh PadreAsset
    {
        get
        {
            return _PadreAsset;
        }
        set
        {
            try
            {
                // Re-assigning the current parent is a no-op, so no re-sort, no controller update
                // and no SetParent happen.
                if (CancelPadreAsset || _PadreAsset == value)
                {
                    return;
                }
                CancelPadreAsset = true;
                if (_PadreAsset != null)
                {
                    // The old parent clears the scene parent only when no new parent follows.
                    // Otherwise AddHijo reparents the Asset under the new parent.
                    _PadreAsset.RemoveHjo(this, value==null);
                }
                _PadreAsset = value;
                if (_PadreAsset != null)
                {
                    // IDPadre mirrors the parent's ID, and 0 marks a root. Refresh relies on that
                    // 0.
                    IDPadre = _PadreAsset.IDAsset;
                    _PadreAsset.AddHijo(this);
                }
                else
                {
                    IDPadre = 0;
                }

                if (!MethodExtenders.IsNull(Controller))
                {
                    // Lets the controller rebuild its mesh filter and object links after the
                    // hierarchy change.
                    Controller.UpdateMeshFilterYObjectController(true);
                }
                CancelPadreAsset = false;
            }
            catch (Exception e)
            {
                // The guard is reset on failure as well, otherwise every later parent assignment
                // would be ignored.
                CancelPadreAsset = false;
                DebugPTW.LogError("Error en PadreAsset: " + e.StackTrace);
            }
        }
    }

    private PoligonDataPTW _PoligonDataPTW = null;

    public bool PoligonoExtrude;

    public bool EsplanodeCorte
    {
        get
        {
            return Asset.TipoGameObject == TipoGameObject.PlanoDeCorte;
        }
        set
        {
            Asset.TipoGameObject = TipoGameObject.PlanoDeCorte;
            // The asset type and the controller's mesh-maker type are set together, so Controller
            // and its MeshPTW must exist.
            Controller.MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.PlanodeCorte;
        }
    }

    public bool EsCotaLaser
    {
        get
        {
            return Asset.TipoGameObject == TipoGameObject.CotaLaser;
        }
        set
        {
            Asset.TipoGameObject = TipoGameObject.CotaLaser;
            Controller.MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.CotaLaser;
        }
    }

    public bool EsDisolverUnico
    {
        get
        {
            return Asset.TipoGameObject == TipoGameObject.DisolverUnico;
        }
        set
        {
            Asset.TipoGameObject = TipoGameObject.DisolverUnico;
            Controller.MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.DisolverUnico;
        }
    }

    public bool EsLUZ
    {
        get
        {
            return Asset.TipoGameObject == TipoGameObject.Luz;
        }
        set
        {
            // Only true is acted on: it marks the asset as a light, sets the controller flag and
            // loads the lights. Assigning false leaves everything unchanged.
            if (value)
            {
                Asset.TipoGameObject = TipoGameObject.Luz;
                Controller.MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Luz;
                Controller.EsLUZ = value;
                Controller.CargarLuces();
            }
        }
    }

    public bool EsVideoPlayer
    {
        get
        {
            // Counts both the flat and the 3D video-player types.
            return Asset.TipoGameObject == TipoGameObject.VideoPlayer || Asset.TipoGameObject == TipoGameObject.VideoPlayer3D;
        }
    }

    public bool EsAudioElement
    {
        get
        {
            return Asset.TipoGameObject == TipoGameObject.AudioSource;
        }
        set
        {
            Asset.TipoGameObject = TipoGameObject.AudioSource;
            // Sets the SoundElement mesh-maker type through Asset.AssetMesh, through
            // Controller.AssetMesh and on the controller's MeshPTW, so a controller must be
            // attached.
            Asset.AssetMesh.TipoMaya = TipodeMayaMeshMaker.SoundElement;
            Controller.MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.SoundElement;
            Controller.AssetMesh.TipoMaya = TipodeMayaMeshMaker.SoundElement;
        }
    }

    public bool EsCarpeta_OLD
    {
        get { return PropiedadesAssetMesh.EsCarpeta_OLD; }
        set { PropiedadesAssetMesh.EsCarpeta_OLD = value; }
    }

    public bool IsGameFolder
    {
        get { return PropiedadesAssetMesh.IsGameFolder; }
        set
        {
            PropiedadesAssetMesh.IsGameFolder = value;
            // Setting true removes the LocalScale property and disables scaling. Setting false
            // does not restore them.
            UpdateSepuedeEscalar();
        }
    }

    public PoligonDataPTW PoligonDataPTW
    {
        get { return _PoligonDataPTW; }
        set
        {
            // A null value is accepted and only logged.
            _PoligonDataPTW = value;
            if (value == null)
            {
                DebugPTW.Log("Poligono Data Establecido a Null!!!");
            }
        }
    }

    public List<MaterialesMeshPTW> MaterialesItemsData
    {
        get
        {
            // The getter itself changes the list. A null or empty list gets one default material
            // entry, so callers always see at least one element. For example, an empty list comes
            // back holding one default entry.
            if (_MaterialesItemsData == null || (_MaterialesItemsData.Count == 0))
            {
                if (_MaterialesItemsData == null)
                {
                    _MaterialesItemsData = new List<MaterialesMeshPTW>();
                }
                _MaterialesItemsData.Add(MaterialesyShadersController.DameDefaultMaterial_MaterialesMeshPTW());
            }

            if (_MaterialesItemsData[0].MaterialTMP == null)
            {
                // If the first entry has lost its material, it gets the MaterialTMP of a newly
                // fetched default. Later entries are not checked.
                _MaterialesItemsData[0].MaterialTMP = MaterialesyShadersController.DameDefaultMaterial_MaterialesMeshPTW().MaterialTMP;
            }

            return _MaterialesItemsData;
        }
        set
        {
            _MaterialesItemsData = value;
        }
    }

    internal TipodeMayaMeshMaker TipoMaya
    {
        // Stored in PropiedadesAssetMesh, so replacing that object also replaces this value.
        get { return PropiedadesAssetMesh.TipodeMayaMeshMaker; }
        set
        {
            PropiedadesAssetMesh.TipodeMayaMeshMaker = value;
        }
    }

    /// <summary>
    /// Link, Masa, TipoMaterialSuelo, FisicaActiva and EsSuelo only pass through to
    /// PropiedadesAssetMesh. TipoMaterialSuelo holds the physics-material index as a byte, from 0
    /// to 255.
    /// </summary>
    public bool Link
    {
        get { return PropiedadesAssetMesh.Link; }
        set { PropiedadesAssetMesh.Link = value; }
    }

    public float Masa
    {
        get { return PropiedadesAssetMesh.Masa; }
        set { PropiedadesAssetMesh.Masa = value; }
    }

    public byte TipoMaterialSuelo
    {
        get { return PropiedadesAssetMesh.PhysicsMaterialIndex; }
        set { PropiedadesAssetMesh.PhysicsMaterialIndex = value; }
    }

    public bool FisicaActiva
    {
        get { return PropiedadesAssetMesh.FisicaActiva; }
        set { PropiedadesAssetMesh.FisicaActiva = value; }
    }

    public bool EsSuelo
    {
        get { return PropiedadesAssetMesh.EsSuelo; }
        set
        {
            PropiedadesAssetMesh.EsSuelo = value;
        }
    }

    public bool EnabledToModify
    {
        get { return PropiedadesAssetMesh.EnabledToModify; }
        set
        {
            // Mirrors the flag onto the toggles of the tree-view item. The virtual tree-view row
            // is updated only if its data still refers to this asset.
            PropiedadesAssetMesh.EnabledToModify = value;
            if (Treeview_AssetsMeshItemController != null)
            {
                Treeview_AssetsMeshItemController.EnabledToModify.isOn = value;
            }
            if (VTreeViewAssetsMeshItem != null)
            {
                if (VTreeViewAssetsMeshItem.data.Asset == this)
                {
                    VTreeViewAssetsMeshItem.EnabledToModify.isOn = value;
                }
            }
        }
    }

    public bool Visible
    {
        get { return PropiedadesAssetMesh.Visible; }
        set
        {
            // Same sync as EnabledToModify: the stored flag first, then the tree toggle, then the
            // virtual row only if that row shows this asset.
            PropiedadesAssetMesh.Visible = value;
            if (Treeview_AssetsMeshItemController != null)
            {
                Treeview_AssetsMeshItemController.Visible.isOn = value;
            }
            if (VTreeViewAssetsMeshItem != null)
            {
                if (VTreeViewAssetsMeshItem.data.Asset == this)
                {
                    VTreeViewAssetsMeshItem.Visible.isOn = value;
                }
            }
        }
    }

    private bool _VisiblePathEnMeshMaker = true;
    public bool VisiblePathEnMeshMaker
    {
        get { return _VisiblePathEnMeshMaker; }
        set
        {
            _VisiblePathEnMeshMaker = value;
        }
    }

    public bool TienePathsyVisiblePathsenMeshMaker
    {
        // True only when the asset has at least one path and path display is on.
        get { return (TienePaths && VisiblePathEnMeshMaker); }
    }

    public bool TienePaths
    {
        get
        {
            // Asset.Paths must not be null. Reading this property also updates the VisibleinSix
            // toggles to match, so the getter has UI side effects.
            var tienepaths = Asset.Paths.Count > 0;

            if (Treeview_AssetsMeshItemController != null)
            {
                Treeview_AssetsMeshItemController.VisibleinSix.isOn = tienepaths;
            }
            if (VTreeViewAssetsMeshItem != null)
            {
                if (VTreeViewAssetsMeshItem.data.Asset == this)
                {
                    VTreeViewAssetsMeshItem.VisibleinSix.isOn = tienepaths;
                }
            }
            return tienepaths;
        }
    }

    public bool Editable
    {
        get
        {
            // True exactly when the controller wraps a ProBuilder object. Throws if no controller
            // is attached.
            if (Controller.esPBObject)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public Material[] sharedMaterials
    {
        get
        {
            // The MaterialesItemsData getter already guarantees one entry. The array therefore has
            // at least one element, and slot j holds entry j's MaterialTMP.
            if (MaterialesItemsData == null || MaterialesItemsData.Count == 0)
            {
                if (MaterialesItemsData == null)
                {
                    MaterialesItemsData = new List<MaterialesMeshPTW>();
                }
                MaterialesItemsData.Add(MaterialesyShadersController.DameDefaultMaterial_MaterialesMeshPTW());
            }
            List<Material> List = new List<Material>();
            for (int i = MaterialesItemsData.Count, j = 0; j < i; j++)
            {
                List.Add(MaterialesItemsData[j].MaterialTMP);
            }
            return List.ToArray();
        }
    }

    GameObject _GameObject = null;

    internal GameObject GameObject
    {
        get
        {
             // Taken from the Asset, so Asset must be set.
             return Asset.GameObject;
        }
    }

    public TipoGameObject TipoGameObject
    {
        get
        {
            return Asset.TipoGameObject;
        }
        set
        {
            Asset.TipoGameObject = value;
        }
    }

    public List<AssetMesh> Descendencia
    {
        get
        {
            // Returns null for a leaf, not an empty list. Otherwise it returns a depth-first
            // pre-order list. For example, with A having children B (child D) and C,
            // A.Descendencia is [B, D, C].
            if (Hijos==null || Hijos.Count==0)
            {
                return null;
            }
            else
            {
                List<AssetMesh> ListAssetMesh = new List<AssetMesh>();
                for (int i = Hijos.Count, j = 0; j < i; j++)
                {
                    ListAssetMesh.AddIfnoExist(Hijos[j]);
                    List<AssetMesh> Descendencia = Hijos[j].Descendencia;
                    if (Descendencia!=null)
                    {
                        ListAssetMesh.AddRange(Descendencia);
                    }
                }
                return ListAssetMesh;
            }
        }
    }

    public int TipoCarpeta
    {
        get { return Asset.TipoCarpeta; }
        internal set { Asset.TipoCarpeta = value; }
    }

    public bool PadreSeleccionado
    {
        get
        {
            // Reads PadreAsset and, in the second operand, its controller's Seleccionado.
            return PadreAsset != null || (PadreAsset != null && !PadreAsset.Controller.Seleccionado);
        }
    }

    public bool TieneGizmo
    {
        get
        {
            return Asset.TieneGizmo;
        }
        set
        {
            Asset.TieneGizmo = value;
        }
    }
    public bool TieneGizmo3D
    {
        get
        {
            return Asset.TieneGizmo3D;
        }
        set
        {
            Asset.TieneGizmo3D = value;
        }
    }

    public bool VisibleGizmo
    {
        get
        {
            return PropiedadesAssetMesh.VisibleGizmo;
        }
        set
        {
            // Stores the flag, updates the virtual row only if it shows this asset, and shows or
            // hides the 2D gizmo canvas.
            PropiedadesAssetMesh.VisibleGizmo = value;
            if (VTreeViewAssetsMeshItem != null)
            {
                if (VTreeViewAssetsMeshItem.data.Asset == this)
                {
                    VTreeViewAssetsMeshItem.VisibleGizmo.isOn = value;
                }
            }
            if (CanvasGizmos2DController != null)
            {
                CanvasGizmos2DController.Visible(value);
            }
        }
    }

    public bool VisibleGizmo3D
    {
        get
        {
            return PropiedadesAssetMesh.VisibleGizmo3D;
        }
        set
        {
            PropiedadesAssetMesh.VisibleGizmo3D = value;
            if (VTreeViewAssetsMeshItem != null)
            {
                if (VTreeViewAssetsMeshItem.data.Asset == this)
                {
                    VTreeViewAssetsMeshItem.VisibleGizmo3D.isOn = value;
                }
            }
            // Each controller in the Asset's ControllerAssets list is told about the change, in
            // list order.
            var countControllers = Asset.ControllerAssets.Count;
            for (int i = 0; i < countControllers; i++)
            {
                Asset.ControllerAssets[i].VisibleGizmo3DChange(value);
            }
        }
    }

    [NonSerialized]
    internal Treeview_AssetsMeshItemController Treeview_AssetsMeshItemController = null;
    [NonSerialized]
    internal VTreeViewAssetsMeshItem VTreeViewAssetsMeshItem = null;
    /// <summary>
    /// Not serialized. Each new instance draws a fresh key, so clones and rebuilt instances get new
    /// IDs. Equals, IDPadre and the DameHijo and DameDescendiente lookups compare this value.
    /// </summary>
    [NonSerialized]
    public long IDAsset = PTW_XML.DameKeyNumerica_SuperFast_Int64();

    /// <summary>
    /// Serialized link to the parent's IDAsset. 0 means no parent.
    /// </summary>
    public long IDPadre;
    public List<AssetMesh> Hijos = new List<AssetMesh>();

    /// <summary>
    /// Backing store for the many pass-through properties. The constructors replace it with a clone
    /// or a passed-in instance.
    /// </summary>
    public PropiedadesAssetMesh PropiedadesAssetMesh = new PropiedadesAssetMesh();

    /// <summary>Selecting faces from vertices may also take faces of other objects (vertex mode, stacking).</summary>
    public bool MultiplesObjetosVerticeFace;
    /// <summary>Selecting faces may also take faces of other objects (face mode).</summary>
    public bool MultiplesObjetosFace;
    /// <summary>How a face is picked: alone, or with the faces of the same material and height (Propiedades).</summary>
    public HelperCache.FaceSelectioMethod FaceSelectioMethod = HelperCache.FaceSelectioMethod.Normal;

    /// <summary>
    /// Holds VerticesMalla, which ContieneCaraInvertica scans. The cloning constructor shares this
    /// object by reference.
    /// </summary>
    public MeshPTWData MeshPTWData = new MeshPTWData();

    [SerializeField]
    private List<MaterialesMeshPTW> _MaterialesItemsData = new List<MaterialesMeshPTW>();

    /// <summary>
    /// Es3D, Es2D and EsCamara are normally driven by the TipoLayer setter.
    /// </summary>
    public bool Es3D = true;


    /// <summary>
    /// Source text that AssetDBToXML parses for extra AssetDB entries.
    /// </summary>
    internal StringBuilder XMLAssetDB;

    public bool Es2D = false;
    public bool EsCamara = false;

    internal object Pivot;
    /// <summary>
    /// Filled from the controller's VerticesPivot when Controller is assigned.
    /// </summary>
    internal Transform VerticePivotPosition;
    internal bool Fixit;

    public AssetMesh(Asset asset)
    {
        // Defaults the mesh-maker type to MayaMesh.
        init(asset, TipodeMayaMeshMaker.MayaMesh);
    }

    public AssetMesh(Asset asset, TipodeMayaMeshMaker TipodeMayaMeshMaker)
    {
        init(asset, TipodeMayaMeshMaker);
    }

    
    public void init(Asset asset, TipodeMayaMeshMaker TipodeMayaMeshMaker)
    {
        // TipoMaya writes into PropiedadesAssetMesh, which the field initializer has already
        // created. The Asset setter then back-links the asset, and the asset is flagged as being
        // created.
        TipoLayer = TipoTreeViewLayerMesh._3D;
        TipoMaya = TipodeMayaMeshMaker;
        Asset = asset;
        asset.Creandose = true;
        
    }

    public AssetMesh(PropiedadesAssetMesh PropiedadesAssetMesh, TipodeMayaMeshMaker TipodeMayaMeshMaker)
    {
        // Leaves Asset null. Any member that reads Asset throws until one is assigned.
        this.PropiedadesAssetMesh = PropiedadesAssetMesh;
        TipoLayer = TipoTreeViewLayerMesh._3D;
        TipoMaya = TipodeMayaMeshMaker;
    }

    public AssetMesh(ObjetoFicheroMeshPTW ObjetoFicheroMeshPTW)
    {
        TipoLayer = TipoTreeViewLayerMesh._3D;
        TipoMaya = TipodeMayaMeshMaker.MayaMesh;

        // Copies Zorder and the game-object type from the file object. The properties are cloned,
        // so later edits do not reach the file object.
        this.ObjetoFicheroMeshPTW = ObjetoFicheroMeshPTW;
        Zorder = ObjetoFicheroMeshPTW.Zorder;

        Asset = new Asset();
        Asset.TipoGameObject = ObjetoFicheroMeshPTW.TipoGameObject;

        PropiedadesAssetMesh = ObjetoFicheroMeshPTW.PropiedadesAssetMesh.Clone();

        // Each stored material data is wrapped in a new MaterialesMeshPTW. Only MaterialData is
        // set on these wrappers here.
        int count = ObjetoFicheroMeshPTW.MaterialesItemData.Count;
        _MaterialesItemsData = new List<MaterialesMeshPTW>();
        for (int i = 0; i < count; i++)
        {
            MaterialesMeshPTW MaterialesMeshPTW = new MaterialesMeshPTW();
            MaterialesMeshPTW.MaterialData = ObjetoFicheroMeshPTW.MaterialesItemData[i];
            _MaterialesItemsData.Add(MaterialesMeshPTW);
        }
    }

    internal void UpdatePhysicsMaterial()
    {
        // false limits this to the controller's own deformers, not those of descendants.
        var meshDeformers = MeshDeformeshs(false);
        var meshDeformersCount = meshDeformers.Count;
        for (int i = 0; i < meshDeformersCount; i++)
        {
            meshDeformers[i].UpdatePhysicsMaterial();
        }
    }

    /// <summary>
    /// Clonador
    /// </summary>
    public AssetMesh(AssetMesh AssetMesh, MaterialesyShadersController MaterialesyShadersController)
    {
        // Properties and materials are cloned, but MeshPTWData is shared with the source. Asset,
        // Hijos and Controller are not copied, and IDAsset is newly drawn.
        this.PropiedadesAssetMesh = AssetMesh.PropiedadesAssetMesh.Clone();
        this.TipoMaya = AssetMesh.TipoMaya;
        this.TipoLayer = AssetMesh.TipoLayer;
        this.Zorder = AssetMesh.Zorder;
        this.MeshPTWData = AssetMesh.MeshPTWData;
        this.TipoMaya = AssetMesh.TipoMaya;

        // Assigned through the setter, which only stores the list.
        MaterialesItemsData = AssetMesh.MaterialItemDataClone(MaterialesyShadersController);
    }

    private List<MaterialesMeshPTW> MaterialItemDataClone(MaterialesyShadersController materialesyShadersController)
    {
        List<MaterialesMeshPTW> MaterialesMeshPTWLIst = new List<MaterialesMeshPTW>();
        // Reads the source through its getter, so an empty source gains a default entry before
        // cloning. Each entry is cloned with MaterialesyShadersController and the flag true.
        for (int i = MaterialesItemsData.Count, j = 0; j < i; j++)
        {
            MaterialesMeshPTW materialesMeshPTWACambiar = MaterialesItemsData[j].Clone(materialesyShadersController, true);
            MaterialesMeshPTWLIst.Add(materialesMeshPTWACambiar);
        }
        return MaterialesMeshPTWLIst;
    }

    public bool AddHijo(AssetMesh AssetHijo)
    {
        return AddHijo(AssetHijo, false);
    }

    public bool AddHijo(AssetMesh AssetHijo, bool Clonado)
    {
        if (Hijos == null)
        {
            Hijos = new List<AssetMesh>();
        }
        // When called directly, this assignment goes through the PadreAsset setter. The setter
        // detaches the child from any old parent and then re-enters AddHijo(child) with the guard
        // set, and that inner call inserts the child. The outer AddIfnoExist then finds the child
        // already present.
        AssetHijo.PadreAsset = this;
        var AddOk = Hijos.AddIfnoExist(AssetHijo);
        if (AddOk)
        {
            if (!Clonado)
            {
                if (!MethodExtenders.IsNull(Controller))
                {
                    // The controller is told only on a real insertion and only when not cloning.
                    // It receives this instance's Clonando flag.
                    Controller.AnadidoHijo(AssetHijo, Clonando);
                }
            }
            BoundCalculado = false;
            // Keeps Hijos in ascending Zorder, which UltimoHijo relies on.
            Hijos.Sort();
        }
        if (!Clonado)
        {
            // Unless cloning, the Asset is reparented under this one even if the child was already
            // listed.
            AssetHijo.SetParent(this.Asset);
        }
        return AddOk;
    }

    public bool RemoveHjo(AssetMesh AssetHijo, bool PonerPadreaNulo)
    {
        // From outside, this goes through the PadreAsset setter, which calls back into
        // RemoveHjo(child, true) with the guard set. That inner call removes the child and clears
        // its scene parent. The later Hijos.Remove then finds nothing.
        AssetHijo.PadreAsset = null;
        bool Remove = Hijos.Remove(AssetHijo);
        if (!MethodExtenders.IsNull(Controller))
        {
            // Controller.RemovidoHijo is called whether or not the child was in the list.
            Controller.RemovidoHijo(AssetHijo);
        }
        if (Remove)
        {
            BoundCalculado = false;
            Hijos.Sort();
        }
        if (PonerPadreaNulo)
        {
            AssetHijo.SetParent(null);
        }
        return Remove;
    }

    void SetParent(Asset Padre)
    {
        // Delegates to the Asset, which does the scene reparenting. null detaches it.
        Asset.SetParent(Padre);
    }

    public int CompareTo(AssetMesh that)
    {
        // Sorts by Zorder ascending, and a null entry sorts first. Equal Zorder gives 0, so ties
        // keep no fixed order under List.Sort.
        if (that == null)
        {
            return 1;
        }
        else if (this.Zorder > that.Zorder)
        {
            return 1;
        }
        else if (this.Zorder < that.Zorder)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    public bool Equals(AssetMesh other)
    {
        // Identity is the IDAsset alone. Two instances with the same ID are equal even if their
        // other data differs.
        return this.IDAsset == other.IDAsset;
    }

    internal bool ContieneCaraInvertica(pb_Face pb_Face)
    {
        // Returns true only if every distinct vertex of the face shares its position with at least
        // two other entries in VerticesMalla. For example, a vertex whose position appears twice
        // makes it false, and a face with no indices gives true. Each check scans the whole vertex
        // list.
        var distinctIndices = pb_Face.distinctIndices;
        for (int i = 0; i < distinctIndices.Length; i++)
        {
            var vertice = MeshPTWData.VerticesMalla[distinctIndices[i]];
            var countRepetidos = MeshPTWData.VerticesMalla.Count(p => p == vertice);
            if ( countRepetidos < 3)
            {
                return false;
            }
        }
        return true;
    }

    internal void DelHijo(AssetMesh hijo)
    {
        // Unlike RemoveHjo, this only removes the entry. The child's parent link, the bounds
        // cache, the sort and the controller are left alone.
        Hijos.Remove(hijo);
    }

    internal List<AssetDB> AssetDBToXML()
    {
        // Returns null when there is no AssetDB or its bundle has an empty ID.
        if (AssetDB == null || AssetDB.Bundle.IDBundle == "")
        {
            return null;
        }
        List<AssetDB> AssetsDBList = new List<AssetDB>();
        AssetDB assetDb = new AssetDB();
        // The asset's own AssetDB is always first in the list. When Bundle.mm is 0, that is the
        // whole result.
        AssetsDBList.Add(AssetDB);
        if (AssetDB.Bundle.mm == 0)
        {
            return AssetsDBList;
        }
        StringBuilder str = new StringBuilder();
        PTW_XML PTW_XML = new PTW_XML(XMLAssetDB);
        // Takes the AssetsDB node from XMLAssetDB, then reads successive AssetDB nodes from it.
        // Each node read is parsed into a new AssetDB and appended until the parser reports EOF.
        string nodoSuperior = PTW_XML.Nodo("AssetsDB", "", "0");
        PTW_XML = new PTW_XML(nodoSuperior);
        string Return = PTW_XML.Nodo("AssetDB", "", "0");
        while (!PTW_XML.EOF)
        {
            assetDb = new AssetDB();
            assetDb.FromXML(Return);
            AssetsDBList.Add(assetDb);
            Return = PTW_XML.Nodo("AssetDB", "", "0");
        }
        return AssetsDBList;
    }

    internal StringBuilder MaterialItemDataToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        // Concatenates each entry's XML in list order and wraps the result in a MatsItems node.
        // The getter ensures there is at least one entry.
        var count = MaterialesItemsData.Count;
        for (int i = 0; i < count; i++)
        {
            PTW_XML.XML.Append(MaterialesItemsData[i].ToXML());
        }

        return PTW_XML.CrearNodoFinal("MatsItems", PTW_XML.XML);
    }

    internal void MaterialItemDataFromMeshRenderer(MeshRenderer meshRender)
    {
        // Null slots are filled with the default material first, so every slot has a name to match
        // on.
        ComprobarShaderMaterialsNulos(meshRender);
        List<MaterialesMeshPTW> MaterialItemsList = new List<MaterialesMeshPTW>();
            var countMat = meshRender.sharedMaterials.Length;
            // Rebuilds the list in the renderer's slot order. An existing entry with the same
            // material name is reused; otherwise a new entry is fetched by name. Entries matching
            // no slot are dropped.
            for (int i = 0; i < countMat; i++)
            {
                var nombre = meshRender.sharedMaterials[i].name;
                var MaterialesMeshPTW = _MaterialesItemsData.Find(e => e.MaterialTMP.name == nombre);
                if (MaterialesMeshPTW == null)
                {
                    MaterialesMeshPTW MaterialMaterialItemData = new MaterialesMeshPTW(MaterialesyShadersController.DameMaterialMaterialItemData(nombre));
                    MaterialItemsList.Add(MaterialMaterialItemData);
                }
                else
                {
                    MaterialItemsList.Add(MaterialesMeshPTW);
                }
            }

            _MaterialesItemsData = MaterialItemsList;
    }

    private void ComprobarShaderMaterialsNulos(MeshRenderer MeshRenderer)
    {
        bool Cambiado = false;
        // Works on the array that sharedMaterials returned and writes it back only if a null slot
        // was replaced.
        var MatsShared = MeshRenderer.sharedMaterials;
        var countMatsShared = MatsShared.Length;
        for (int i = 0; i < countMatsShared; i++)
        {
            if (MatsShared[i] == null)
            {
                DebugPTW.LogWarning("ShaderMAterial Nulo, pongo default");
                MatsShared[i] = helperPTW.MaterialesyShaders.MaterialDefault.MaterialTMP;
                Cambiado = true;
            }
        }
        if (Cambiado) { MeshRenderer.SetsharedMaterials(MatsShared); }
    }

    /// <summary>
    /// The renderer recorded by AddColliders. AddEditMeshDeformer needs it and Dispose releases its
    /// materials.
    /// </summary>
    internal Renderer MR = null;

    internal void AddColliders(ColliderControllerPTW ColliderControllerPTW, MeshFilter MF, Renderer MR)
    {
        {
            try
            {
                this.MR = MR;
                bool Find = false;
                // A missing mesh filter is looked up among the collider's parents, including
                // inactive ones, and the first is taken. Find records that a lookup was made.
                if (MF == null)
                {
                    var MFpadre = ColliderControllerPTW.gameObject.GetComponentsInParent<MeshFilter>(true);
                    if (MFpadre.Length != 0)
                    {
                        MF = MFpadre[0];
                    }
                    Find = true;
                }
                // The renderer argument is stored first. Only if it is null is the first
                // MeshRenderer in the parents used, and that also sets Find.
                if (this.MR == null)
                {
                    this.MR = ColliderControllerPTW.gameObject.GetComponentInParent<MeshRenderer>();
                    Find = true;
                }
                if (MF != null)
                {
                    AddCollider(ColliderControllerPTW);
                    // A collider that already has a deformer only gets the current properties.
                    // Otherwise a deformer is created, on the parent's filter object when Find is
                    // true.
                    if (ColliderControllerPTW.MD==null)
                    {
                        AddEditMeshDeformer(ColliderControllerPTW, Find, MF);
                    }
                    else
                    {
                        ColliderControllerPTW.MD.PropiedadesAssetMesh = PropiedadesAssetMesh;
                    }
                }
                else
                {
                    AddCollider(ColliderControllerPTW);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the collider may be left half-registered.
                DebugPTW.Log("Error en ADDColliders: " + ex.Message);
            }
        }
    }

    internal bool EsdeMiFamilia(AssetMesh PosibleFamiliar)
    {
        // Two meshes are family when they share the same topmost ancestor. A root has no ancestor,
        // so it is not family with anything. For example, with root R and children A and B,
        // A.EsdeMiFamilia(B) is true, but R.EsdeMiFamilia(A) is false.
        var Adan = PosibleFamiliar.AdanFamiliar;
        var MisAdan = this.AdanFamiliar;
        if (Adan == null || MisAdan == null )
        {
            return false;
        }
        else
        {
            return PosibleFamiliar.AdanFamiliar == this.AdanFamiliar;
        }
    }

    internal bool EsDescendiente(AssetMesh Ancestro)
    {
        // Depth-first search of Ancestro's subtree by ID. It descends only into children whose
        // Asset reports a nonzero NumHijos.
        List<AssetMesh> ListAssetMesh = Ancestro.Hijos;
        var countListProiedadesDescendiente= ListAssetMesh.Count;
        for (int i = 0; i < countListProiedadesDescendiente; i++)
        {
            if (ListAssetMesh[i].IDAsset==IDAsset)
            {
                return true;
            }
            else if (ListAssetMesh[i].Asset.NumHijos!=0)
            {
                if (EsDescendiente(ListAssetMesh[i]))
                {
                    return true;
                }
            }
        }
        return false;
    }

    internal AssetMesh AdanFamiliar
    {
        get
        {
            // Returns the topmost ancestor, or null for a root. It recurses once per level up the
            // chain.
            if (PadreAsset == null)
            {
                return null;
            }
            if (PadreAsset.AdanFamiliar != null)
            {
                return PadreAsset.AdanFamiliar;
            }
            return PadreAsset;
        }
    }

    public bool MeshDeformable
    {
        get
        {
            // Anything that is not a terrain is deformable. A terrain is deformable only when its
            // TipoPbObject is Normal.
            return Asset.TipoGameObject != TipoGameObject.Terrain ||
                ((Asset.TipoGameObject == TipoGameObject.Terrain) && (Asset.TipoPbObject == TipoPbObject.Normal));
        }
    }

    /// <summary>
    /// Passed to Controller.AnadidoHijo when a child is added.
    /// </summary>
    public bool Clonando { get; internal set; }

    public bool AnimacionAnuladaPorTraslacion
    {
        get
        {
            return Asset.EsAnimacionNatural;
        }
    }

    public void AddColliderMeshAnimation(ColliderControllerPTW ColliderControllerPTW)
    {
        AddCollider(ColliderControllerPTW);
    }

    private void AddCollider(ColliderControllerPTW ColliderControllerPTW)
    {
        // Appends to the controller's collider list and stores that list in
        // PropiedadesAssetMesh.CC. Without a controller, Colliders is null and this throws.
        Colliders.Add(ColliderControllerPTW);
        PropiedadesAssetMesh.CC = Colliders;
    }

    public void AddEditMeshDeformer(ColliderControllerPTW ColliderControllerPTW, bool EsColliderHijo, MeshFilter MF)
    {
        // Roads, colliders flagged to skip, and assets without a recorded renderer get no
        // deformer.
        if (ColliderControllerPTW.EsRoad || ColliderControllerPTW.NoAddMeshDeformer)
        {
            return;
        }
        else
        {
            if (MR == null)
            {
                return;
            }
            else
            {
                MeshDeformer MeshDeformer = null;
                // When the filter came from the collider itself, the deformer goes on the
                // collider's object. When it was found in a parent, the deformer goes on the
                // filter's object. An existing deformer is reused.
                if (!EsColliderHijo)
                {
                    MeshDeformer = ColliderControllerPTW.GetComponent<MeshDeformer>();
                    if (MeshDeformer == null && MF != null)
                    {
                        MeshDeformer = ColliderControllerPTW.gameObject.AddComponent<MeshDeformer>();
                    }
                    if (MF != null)
                    {
                        // Init receives the loading flag, the collider, the explosion system, the
                        // shared properties, the filter and the renderer.
                        MeshDeformer.Init(helperPTW.CargandoFichero, ColliderControllerPTW._Collider, helperPTW.ExplosionesSystemController, PropiedadesAssetMesh, MF, MR, null);
                    }
                }
                else
                {
                    MeshDeformer = MF.GetComponent<MeshDeformer>();
                    if (MeshDeformer == null && MF != null && MR != null)
                    {
                        MeshDeformer = MF.gameObject.AddComponent<MeshDeformer>();
                    }
                    if (MF != null)
                    {
                        MeshDeformer.Init(helperPTW.CargandoFichero, ColliderControllerPTW._Collider, helperPTW.ExplosionesSystemController, PropiedadesAssetMesh, MF, MR, null);
                    }
                }
                if (MeshDeformer != null)
                {
                    // Recording the deformer on the collider is what makes AddColliders take the
                    // update-only path next time.
                    ColliderControllerPTW.MD = MeshDeformer;
                }
            }
        }
    }

    public void EnterPlayMode(TipoControllerPlayer TipoControllerPlayer)
    {
        try
        {
            {
                // Folders and cameras skip deformers and colliders but still pass the play-mode
                // change on to the Asset below.
                if (!IsGameFolder && !EsCarpeta_OLD && !EsCamara)
                {
                    var meshDeformers= MeshDeformeshs(false);
                    var count = meshDeformers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Non-deformable assets have their deformers and colliders flagged off and
                        // not entered into play mode.
                        if (MeshDeformable)
                        {
                            meshDeformers[i].MeshDeformable = true;
                            meshDeformers[i].EnterPlayMode(TipoControllerPlayer, PropiedadesAssetMesh);
                        }
                        else
                        {
                            meshDeformers[i].MeshDeformable = false;
                        }
                    }

                    if (Colliders != null)
                    {
                        count = Colliders.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (MeshDeformable)
                            {
                                Colliders[i].MeshDeformable = true;
                                Colliders[i].EnterPlayMode();
                            }
                            else
                            {
                                Colliders[i].MeshDeformable = false;
                            }
                        }
                    }
                }
            }


            // Runs after the deformers and colliders. An exception earlier skips it, since the
            // catch only logs and returns.
            Asset.EnterPlayMode();
        }
        catch (Exception ex)
        {
            DebugPTW.LogError("Error en AssetMesh.EnterPlayMode: " + ex.Message);
            return;
        }
    }

    public void ExitPlayMode()
    {
        // Only colliders are taken out of play mode here. Deformers are not touched, and there is
        // no exception handling.
        if (!IsGameFolder && !EsCarpeta_OLD && MeshDeformable)
        {
            if (Colliders != null)
            {
                int ListCount = Colliders.Count;
                for (int i = 0; i < ListCount; i++)
                {
                    Colliders[i].ExitPlayMode();
                }
            }
            
        }
        Asset.ExitPlayMode();
    }
    
    internal void CollidersClear()
    {
        Colliders.Clear();
    }

    [NonSerialized]
    internal CanvasGizmos2DController CanvasGizmos2DController = null;

    internal void UpdateSepuedeEscalar()
    {
        // Only acts when the asset is a game folder. Otherwise the scale settings are left as they
        // are.
        if (IsGameFolder)
        {
            Asset.Propiedades.Remove(TipoPropiedadObjeto.LocalScale);
            Asset.SepuedeEscalar = false;
        }
    }

    internal void Refresh()
    {
        Refresh(false);
    }

    internal void Refresh(bool Obligar)
    {
        Refresh(Obligar, true);
    }

    internal void Refresh(bool Obligar, bool RefrescarTambienHijos)
    {
        // Roots refresh unconditionally, and a child only when forced. Children refresh before
        // their own Asset, each with the force flag true. For example, root.Refresh() refreshes
        // the whole subtree even though Obligar is false at the top.
        if (IDPadre==0 || (IDPadre!=0 && Obligar) )
        {
            if (RefrescarTambienHijos)
            {
                RefreshHijos(RefrescarTambienHijos);
            }
            Asset.Refresh();
        }
    }

    private void RefreshHijos(bool RefrescarTambienHijos)
    {
        if (Hijos!=null)
        {
            int count = Hijos.Count;
            for (int i = 0; i < count; i++)
            {
                Hijos[i].Refresh(true, RefrescarTambienHijos);
            }
        }
    }

    internal void UpdatePTW(bool movidaCamara)
    {
        Asset.UpdatePTW(movidaCamara);
    }

    internal void Dispose()
    {
        // Disposes the Asset first, then releases the shared materials of the recorded renderer.
        if (Asset != null)
        {
            Asset.Dispose();
        }
        if (MR != null)
        {
            MR.DisposesharedMaterials();
        }
    }

    public bool EsEstaMalla(DrawPoligonPTW_Controller MeshDesatado)
    {
        // A controller without a mesh filter always counts as a match.
        if (MeshDesatado.meshFilter == null)
        {
            return true;
        }
        return EsEstaMalla(MeshDesatado.meshFilter.sharedMesh.vertexCount, MeshDesatado.meshFilter.sharedMesh.name);
    }

    /// <summary>This asset's own mesh has that vertex count and that name.</summary>
    public bool EsEstaMalla(int vertexcount, string meshname)
    {
        return Controller.meshFilter.sharedMesh.EsEstaMalla(vertexcount, meshname);
    }

    internal bool SoyYoClonado(DrawPoligonPTW_Controller MeshDesatado)
    {
        // A match needs an equal transform and the same mesh vertex count and name. Any exception,
        // such as a missing controller or object, yields false.
        try
        {
            TransformPTW TransformPTWmio = new TransformPTW(Controller.Objeto.transform);
            TransformPTW TransformPTWMeshDesatado = new TransformPTW(MeshDesatado.Objeto.transform);
            if (TransformPTWmio.EsIgual(TransformPTWMeshDesatado) && EsEstaMalla(MeshDesatado))
            {
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            DebugPTW.LogError("Error en SoyYoClonado!!!" + ex.Message);
            return false;
        }
    }

    //Devuelve Hijo de primer target
    internal AssetMesh DameHijoIgualaObjetoDesatado(DrawPoligonPTW_Controller MeshDesatado)
    {
        // Only children that are desatado or are game folders are checked, in Hijos order.
        // Desatado children match on transform alone, with no mesh check. Folders are searched
        // recursively and the first match is returned.
        int countHIjos = Hijos.Count;
        for (int i = 0; i < countHIjos; i++)
        {
            if (Hijos[i].Controller.EsDesatado || Hijos[i].Controller.EsCarpetaGameObject)
            {
                if (!Hijos[i].Controller.EsCarpetaGameObject)
                {
                    TransformPTW TransformPTWmio = new TransformPTW(Hijos[i].Controller.Objeto.transform);
                    TransformPTW TransformPTWMeshDesatado = new TransformPTW(MeshDesatado.Objeto.transform);
                    if (TransformPTWmio.EsIgual(TransformPTWMeshDesatado))
                    {
                        return Hijos[i];
                    }
                }
                else
                {
                    var TodosLosHijos = Hijos[i].DameHijoIgualaObjetoDesatado(MeshDesatado);
                    if (TodosLosHijos != null)
                    {
                        return TodosLosHijos;
                    }
                }
            }
        }
        return null;
    }

    internal AssetMesh DameHijo(long IDAsset)
    {
        // Direct children only. Use DameDescendiente for the whole subtree.
        return Hijos.Find(e => e.IDAsset == IDAsset);
    }

    public AssetMesh DameDescendiente(long IDAsset)
    {
        // Checks all direct children before descending, then searches each child's subtree in
        // order. For example, an ID held by a direct child is found before a deeper node with the
        // same ID.
        var AssetshijoDirecto = Hijos.Find(e => e.IDAsset == IDAsset);
        if (AssetshijoDirecto == null)
        {
            int countHIjos = Hijos.Count;
            for (int i = 0; i < countHIjos; i++)
            {
                var ResultadoDelHIjo = Hijos[i].DameDescendiente(IDAsset);
                if (ResultadoDelHIjo!=null)
                {
                    return ResultadoDelHIjo;
                }
            }
            return null;
        }
        else
        {
            return AssetshijoDirecto;
        }
    }

    internal void MaterialesitemsDataADD(MaterialesMeshPTW materialDefault)
    {
        // Goes through the getter, so a default entry may be added before this one.
        MaterialesItemsData.Add(materialDefault);
    }
}

#endregion
