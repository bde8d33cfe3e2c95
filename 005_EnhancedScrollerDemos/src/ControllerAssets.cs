/*
 * Base MonoBehaviour for per-asset controllers. Most virtual hooks are empty or return a neutral
 * value, such as Cancel set to false, a null list or an empty StringBuilder, so subclasses
 * override only what they need. It links a scene object to its AssetBase and keeps visibility
 * behind a property that raises VisibleChange only on a real change. It also owns an optional 2D
 * gizmo, created through the editor helper and released on Dispose or DELAsset. Collision and
 * trigger callbacks are forwarded to the asset's BasixObject, and triggers also notify any
 * VRTeleporter found on the other object.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ControllerAssets : MonoBehaviour
{
    /// <summary>
    /// Backing field for Visible; because it is public, writing it directly skips the VisibleChange
    /// event.
    /// </summary>
    public bool _visible = true;
    public bool Inicializado;
    public bool ExcludeFromTeleport;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    public delegate void boolArgumentos(bool valor);
    /// <summary>
    /// Raised by the Visible setter with the new value, and only when that value differs from the
    /// current one.
    /// </summary>
    public event boolArgumentos VisibleChange;

    public bool Visible
    {
        get
        {
            return _visible;
        }
        set
        {
            if (_visible != value)
            {
                _visible = value;
                VisibleChange?.Invoke(value);
            }
        }
    }

    /// <summary>
    /// Reads through DrawPoligonPTW_Controller on every access, so that field must be assigned
    /// before the teleport-exclusion methods run.
    /// </summary>
    public List<ColliderControllerPTW> CollidersCotrolles { get => DrawPoligonPTW_Controller.ColliderControllerPTW; }

    /// <summary>
    /// Not serialized by Unity, so it has to be set at run time; BasixObject and
    /// FromXML_EspecificoObtenerPropiedad dereference it.
    /// </summary>
    [NonSerialized]
    internal AssetBase Asset;
    /// <summary>
    /// Cada vez que se seleccione pasar a true para que todos los objetos aplique sus propiedades.
    /// </summary>
    public bool ObligarAplicarPropiedad = true;
    /// <summary>
    /// Propiedad Activa.
    /// </summary>
    private PropiedadObjetoPTW _propiedadActiva;
    public PathGameObject PathGameobject;
    public bool PropertyDirty = true;
    /// <summary>
    /// Assigning the active property always marks PropertyDirty, even when the same value is
    /// assigned again.
    /// </summary>
    public PropiedadObjetoPTW PropiedadActiva { get => _propiedadActiva; set { _propiedadActiva = value; PropertyDirty = true; } }
    public BasixObject BasixObject
    {
        get
        {
            return Asset.BasixObject;
        }
    }

    public bool ControlCogido;
    public GameObject Pivot;
    public GameObject Objeto;
    public CanvasGizmos2DController CanvasGizmos2DController;
    public bool VisibleGizmo3D = true;
    public virtual void Start()
    {

    }

    public bool FinalizandoCargadeEscena;

    public virtual void FinCargaEscena()
    {
        FinalizandoCargadeEscena = true;
    }
    /// <summary>
    /// Copies the controller-specific state by passing this controller's ToXML_Especifico text into
    /// the destination's FromXML_Especifico. With the base pair the text is empty and nothing is
    /// copied. Always returns true.
    /// </summary>
    public virtual bool CopyEsPecificoTo(ControllerAssets Destino)
    {
        Destino.FromXML_Especifico(this.ToXML_Especifico());
        return true;
    }

    public virtual void ADDAsset(Asset Asset1)
    {
    }
    public virtual void ADDAsset(Asset Asset, bool UpdateLayers)
    {
    }
    /// <summary>
    /// Base disposal only releases the 2D gizmo, so an override that skips the base call leaves the
    /// gizmo alive.
    /// </summary>
    public virtual void Dispose()
    {
        QuitarGizmo2DController();
    }

    public void QuitarGizmo2DController()
    {
        if (CanvasGizmos2DController != null)
        {
            this.CanvasGizmos2DController.Dispose();
        }

    }

    /// <summary>
    /// Same as the three-argument overload, with an empty label.
    /// </summary>
    public virtual void CrearCanvasGizmoController(AssetBase Asset, Gizmos2DType Tipo)
    {
        CrearCanvasGizmoController(Asset, Tipo, "");
    }
    /// <summary>
    /// The explicit cast means an AssetBase that is not an Asset throws InvalidCastException. The
    /// method takes a gizmo of the requested type from the editor's Gizmos2DController and resets
    /// its local pose. It reparents the gizmo beside the editor's own canvas gizmo and stores it
    /// both here and on the asset's mesh. It then calls Init with the asset's pivot vertex and the
    /// first ColliderControllerPTW under the gizmo, inactive ones included.
    /// </summary>
    public virtual void CrearCanvasGizmoController(AssetBase Asset1, Gizmos2DType Tipo, string LabelGizmo2dController)
    {
        Asset Asset = (Asset)Asset1;
        Asset.TieneGizmo = true;
        this.CanvasGizmos2DController = helperPTW.CintaMain_MeshEditor.Gizmos2DController.DameGizmo(Tipo, Asset);
        CanvasGizmos2DController.transform.localPosition = Vector3.zero;
        CanvasGizmos2DController.transform.localRotation = Quaternion.identity;
        CanvasGizmos2DController.transform.SetParent(helperPTW.CintaMain_MeshEditor.CanvasGizmos2DController.gameObject.transform.parent);
        Asset.AssetMesh.CanvasGizmos2DController = this.CanvasGizmos2DController;
        this.CanvasGizmos2DController.Init(Asset, Asset.VerticePivot, CanvasGizmos2DController.GetComponentInChildren<ColliderControllerPTW>(true), LabelGizmo2dController);
    }

    /// <summary>
    /// After cloning, the current visibility is applied again through the overridable SetVisible.
    /// </summary>
    public virtual void PostClonado()
    {
        UpdateVisible();
    }
    public virtual void PreStopDiapositiva()
    {
    }
    /// <summary>
    /// The path an asset gets by default: the base gives the asset's default path (made when
    /// missing); a controller whose object moves by no path returns null.
    /// </summary>
    public virtual PathGameObject CreateDefaultPath(Asset Asset, bool DesdeAssetStore, bool AddtoPathObjetos, bool EsActionPath)
    {
        return Asset.DameDefaultPath(true);
    }
    public virtual void UpdateLocalScale(Vector3 value)
    {
    }
    public virtual void UpdateFormulario(Propiedad_BasePTW InterpoladoValor)
    {
    }
    /// <summary>
    /// Neither DELAsset overload ever cancels; both only drop the 2D gizmo.
    /// </summary>
    public virtual void DELAsset(AssetBase Asset, out bool Cancel)
    {
        Cancel = false;
        QuitarGizmo2DController();
    }
    public virtual void DELAsset(GameObject GameO, out bool Cancel)
    {
        Cancel = false;
        QuitarGizmo2DController();
    }

    /// <summary>
    /// Always allows deletion. The method is not virtual, so subclasses cannot change this answer
    /// by overriding it.
    /// </summary>
    public bool SePuedeBorrar(GameObject gameObject)
    {
        return true;
    }

    /// <summary>
    /// Antes de añadir un subkey a un path del asset: un controlador puede vetarlo con Cancel. El base
    /// no veta nunca.
    /// </summary>
    public virtual void AntesdeAñadirSubkey(bool Asincrona, Propiedad_BasePTW Subkey, TipoPropiedadObjeto TipoPropiedadObjeto, Propiedad_BasePTW PropiedadAnterior, out bool Cancel)
    {
        Cancel = false;
    }

    public virtual void AssetSeleccionado() { }
    public virtual void AssetDeseleccionado() { }

    public virtual Asset GetAssetFromGameObject(GameObject go)
    {
        return null;
    }
    public virtual List<Asset> CargarListaAssest(StringBuilder NodoAssets)
    {
        return null;
    }
    public virtual void Renderizar(Asset Asset)
    {
    }

    public virtual void ResetGotos()
    {
    }

    public virtual void AplicarTo(GameObject Go)
    {
    }

    public virtual void AplicarTo(PropiedadObjetoPTW propiedad, bool Obligar)
    {

    }
    public virtual void AplicarTo(PropiedadObjetoPTW propiedad)
    {

    }
    public virtual void AplicarTo(PropiedadObjetoPTW PropiedadObjetoPTW, PathGameObject Path)
    {

    }

    public virtual void FromXML_Especifico(StringBuilder xml)
    {

    }

    /// <summary>
    /// Returns the active subkey of the requested type from the asset's default path. When the
    /// asset has no default path, a zero path is created first. The subkey taken from it is also
    /// added to, or updated in, the asset's PathCero.
    /// </summary>
    public virtual Propiedad_BasePTW FromXML_EspecificoObtenerPropiedad(TipoPropiedadObjeto TipoPropiedad)
    {
        Propiedad_BasePTW CLocalRotation;
        PathGameObject PathGameObjectActivo = Asset.DameDefaultPath();
        if (PathGameObjectActivo == null)
        {
            PathGameObjectActivo = this.Asset.CrearPathActivoCero();
            CLocalRotation = PathGameObjectActivo.DameSubKeyActiva(TipoPropiedad);
            this.Asset.PathCero.AddorModifySubkey(CLocalRotation, true);
        }
        else
        {
            CLocalRotation = PathGameObjectActivo.DameSubKeyActiva(TipoPropiedad);
        }

        return CLocalRotation;
    }
    public virtual void Awake()
    {
        Inicializado = true;
    }

    /// <summary>
    /// Makes sure each collider listed by DrawPoligonPTW_Controller has a VRTeleporterExclude
    /// component, adding one only when it is missing. The current ExcludeFromTeleport flag is then
    /// copied into it.
    /// </summary>
    public void CrearLosVRTeleporterExclude()
    {
        var collidersCotrolles = CollidersCotrolles;
        // i holds the collider count, read once before the loop; k is the index.
        for (int i = collidersCotrolles.Count, k = 0; k < i; k++)
        {
            collidersCotrolles[k].VRTeleporterExclude = collidersCotrolles[k].gameObject.AddComponentSiNoExiste<VRTeleporterExclude>();
            collidersCotrolles[k].VRTeleporterExclude.ExcluirObjeto = ExcludeFromTeleport;
        }
    }

    /// <summary>
    /// Stores the flag for later CrearLosVRTeleporterExclude calls and trigger events. Only
    /// colliders that already carry an exclude component are updated; none are added here.
    /// </summary>
    public void ExcludeFromTeleperortVR(bool exclude)
    {
        ExcludeFromTeleport = exclude;
        var collidersCotrolles = CollidersCotrolles;
        for (int i = collidersCotrolles.Count, k = 0; k < i; k++)
        {
            if (collidersCotrolles[k].VRTeleporterExclude != null)
            {
                collidersCotrolles[k].VRTeleporterExclude.ExcluirObjeto = exclude;
            }
        }
    }

    public virtual void ClearValoresFormulario() { }

 
    public virtual void Hide_Object()
    {

    }

    public virtual void Show_Object()
    {

    }

    public virtual void AntesEliminarSubkey(bool asincrona, Propiedad_BasePTW propiedad_BasePTW, TipoPropiedadObjeto tipoPropiedad)
    {
    }

    public virtual StringBuilder ToXML_Especifico()
    {
        return new StringBuilder();
    }

    public virtual void OnRenderObjectPTW()
    {

    }

    public virtual void BloquearObjetoSeleccion(bool valor)
    {

    }

    /// <summary>
    /// Hides the 2D gizmo, if there is one, for play mode; ExitPlayMode shows it again.
    /// </summary>
    public virtual void EnterPlayMode()
    {
        if (!this.CanvasGizmos2DController.IsNull())
        {
            this.CanvasGizmos2DController.Visible(false);
        }
    }
    public virtual void ExitPlayMode()
    {
        if (!this.CanvasGizmos2DController.IsNull())
        {
            this.CanvasGizmos2DController.Visible(true);
        }
    }

    public virtual void SetVisible(bool value)
    {
        Visible = value;
    }


    /// <summary>
    /// In the base class, SetVisible writes the unchanged value back into Visible, so no event
    /// fires. This call only has an effect through overrides of SetVisible.
    /// </summary>
    public virtual void UpdateVisible()
    {
        SetVisible(Visible);
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        // Forwards only when BasixObject converts to true. Reading BasixObject still goes through
        // Asset, so Asset must be set even on this path.
        if (BasixObject)
        {
            BasixObject.OnCollisionEnter(collision);
        }
    }
    public virtual void OnCollisionExit(Collision collision)
    {
        if (BasixObject)
        {
            BasixObject.OnCollisionExit(collision);
        }
    }
    public virtual void OnCollisionStay(Collision collision)
    {
        if (BasixObject)
        {
            BasixObject.OnCollisionStay(collision);
        }
    }
    /// <summary>
    /// Trigger enter is forwarded to the BasixObject overload that takes a Collider. Any
    /// VRTeleporter under the other object is also told that this object was entered, along with
    /// its teleport-exclusion flag.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {
        if (BasixObject)
        {
            BasixObject.OnCollisionEnter(other);
        }
        var Teleporter= other.gameObject.GetComponentInChildren<VRTeleporter>();
        if (Teleporter!=null)
        {
            Teleporter.OnEntertoObject(this.gameObject, this.ExcludeFromTeleport);
        }


    }

    /// <summary>
    /// Trigger stay is only forwarded to BasixObject; teleporters are notified on enter and exit
    /// only.
    /// </summary>
    public virtual void OnTriggerStay(Collider other)
    {
        if (BasixObject)
        {
            BasixObject.OnCollisionStay(other);
        }
    }
    /// <summary>
    /// Mirrors OnTriggerEnter: forwards the exit, then tells any VRTeleporter under the other
    /// object that it has left this object.
    /// </summary>
    public virtual void OnTriggerExit(Collider collision)
    {
        if (BasixObject)
        {
            BasixObject.OnCollisionExit(collision);
        }

        var Teleporter = collision.gameObject.GetComponentInChildren<VRTeleporter>();
        if (Teleporter != null)
        {
            Teleporter.OnExitToObject(this.gameObject);
        }
    }

    /// <summary>
    /// The base class only records the flag.
    /// </summary>
    public virtual void VisibleGizmo3DChange(bool NuevoValor)
    {

        VisibleGizmo3D = NuevoValor;
    }

    public virtual void InitCollidersCreados()
    {

    }
}
