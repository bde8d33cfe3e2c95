/*
 * Gives a ProBuilder mesh one of several roles and keeps its materials, layer, collider and portal
 * in step with that role. Setting Tipo is the central step: it captures the original materials,
 * puts on the role material and sets the layer, and then UpdateCollider picks the collider mode
 * and loads or disables the portal. Values arrive from a PbObject_Propiedad through AplicarTo or
 * from the "pbc" XML node in FromXML_Especifico, and both end in CargarPortal. CargarPortal
 * instantiates the portal prefab once and aims it at the destination asset's position. Play mode
 * switches a world edge to a force-field material and back.
 */
#region Usings
using Forge3D;
using UnityEngine;
using ProBuilder2.Common;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.Profiling;
using UnityEngine.SceneManagement;
using PorralCore;


#endregion
public class pb_ObjectController : ControllerAssets   {

    /// <summary>
    /// Copy of the force-field material that a world edge makes on entering play mode and destroys
    /// on leaving it.
    /// </summary>
    private Material NuevoMaterialFieldForce;
    
    public bool SiempreVisible = true;
    public bool IDAyVuelta = true;
    public bool VerOtroLado = true;
    

    /// <summary>
    /// Destination asset id; -1 means none, and CargarPortal skips the lookup for 0 as well.
    /// </summary>
    public long IDAssetGoto;
    public string ShareLink;
    public bool ViewPortalEffect;
    /// <summary>
    /// Last property applied through AplicarTo; the Tipo setter compares its type to decide whether
    /// to capture the original materials again.
    /// </summary>
    private PbObject_Propiedad propiedadActiva;
  
    public LayerMask LayerNormal;
    public LayerMask LayerWordlEdge;

    
    /// <summary>
    /// Stays null until the first special type captures the materials, and is restored when the
    /// type returns to Normal.
    /// </summary>
    public Material[] MaterialesOriginales;  //PARA poder cambiar el modo de los objetos

    /// <summary>
    /// Writing this field directly skips the material, layer and collider updates that the Tipo
    /// setter performs.
    /// </summary>
    public TipoPbObject _Tipo = TipoPbObject.NoDefinido; 

    public Forcefield Forcefield;
    public WelriRex Portal;
    public Asset AssetPortal2;

    MeshCollider _meshCollider;
    public MeshCollider Collider
    {
        get
        {
            // The MeshCollider is added on first access if the object has none, so later reads
            // return the same collider.
            if (_meshCollider == null)
            {
                _meshCollider = this.gameObject.AddComponentSiNoExiste<MeshCollider>();
                return _meshCollider;
            }
            return _meshCollider;
        }
    }

    public TipoPbObject Tipo
    {
        get
        {
            return _Tipo;
        }
        set
        {
            // Setting the same type again does nothing, so it cannot be used to reapply materials
            // or colliders.
            if (_Tipo == value) return;
            _Tipo = value;
            ((Asset)Asset).TipoPbObject = value;
            // The asset's copy of the type is kept in step, and the VR teleport exclusion is
            // recomputed from the current visibility.
            ExcludeFromTeleperortVR(!Visible);
            Material Material;
            switch (_Tipo)
            {
                case TipoPbObject.Normal:
                    // Returning to Normal restores the originals only if a special type captured
                    // them earlier.
                    if (MaterialesOriginales != null)
                    {
                        MeshRenderer.sharedMaterials = MaterialesOriginales;
                        Asset.DrawPoligonPTW_Controller.UpdateMaterialesOriginales();
                    }
                    Asset.TieneGizmo3D = false;
                    MeshRenderer.enabled = true;
                    MeshRenderer.gameObject.layer = LayerNormal;
                    break;
                case TipoPbObject.PortalObject:
                case TipoPbObject.PortaltoSIX:
                case TipoPbObject.Triger:
                case TipoPbObject.WorldEdge:
                    // A world edge gets a Forcefield component, added only if none is referenced
                    // yet.
                    if (Tipo == TipoPbObject.WorldEdge &&Forcefield==null)
                    {
                        Forcefield = MeshRenderer.gameObject.AddComponentSiNoExiste<Forcefield>();
                        
                    }
                    MeshRenderer.enabled = !VisibleGizmo3D || Tipo == TipoPbObject.PortalObject ? false :true;
              
                    // Originals are captured when none are stored yet, or when the last applied
                    // property's type differs from the new type. Through AplicarTo the two match,
                    // so no capture happens there once originals exist.
                    if (MaterialesOriginales== null || (propiedadActiva != null && propiedadActiva.Tipo != _Tipo))
                    {
                        // If the mesh already carries TriggerMaterial, the default material is
                        // stored as the original instead of the trigger material.
                        if (MeshRenderer.sharedMaterials[0].name == "TriggerMaterial")
                        {
                            MaterialesOriginales = new Material[] { helperPTW.MaterialesyShaders.MaterialDefault.MaterialTMP };
                        }
                        else
                        {
                            var Materiales = new List<Material>(MeshRenderer.sharedMaterials);

                            // The Silueta outline material is dropped, so Normal does not bring it
                            // back.
                            Materiales.Remove(Materiales.Find(q => q.name == "Silueta"));
                            MaterialesOriginales = Materiales.ToArray();
                        }
                    }
                    Asset.TieneGizmo3D = true;
                    MeshRenderer.gameObject.layer = LayerWordlEdge;
                    // A world edge gets the world-edge material; every other special type gets the
                    // trigger-zone material.
                    Material = Tipo == TipoPbObject.WorldEdge ? helperPTW.MaterialesyShaders.MatererialWorldEdge : helperPTW.MaterialesyShaders.MaterialTrigerZone ;
                    SetMateriales(Material);   
                    Asset.DrawPoligonPTW_Controller.UpdateMaterialesOriginales();                 

                    // Final renderer visibility follows the asset mesh's VisibleGizmo3D setting.
                    MeshRenderer.enabled = Asset.AssetMesh.PropiedadesAssetMesh.VisibleGizmo3D ;
                    MeshRenderer.gameObject.layer = LayerWordlEdge;
                    break;
            }
            // The collider mode and portal are updated on every real type change.
            UpdateCollider();
        }
    }

    /// <summary>
    /// Fills one slot per stored original with the same material: three originals give three copies
    /// of the given material. Nothing changes while no originals are stored.
    /// </summary>
    public void SetMateriales(Material Material)
    {
        if (MaterialesOriginales != null)
        {          
            var NewMaterialsList=new List<Material>();
            var Cantidad=MaterialesOriginales.Length;            
            for (var cont=0;cont<Cantidad;cont++)
            {
                NewMaterialsList.Add(Material);
            }  
            MeshRenderer.sharedMaterials = NewMaterialsList.ToArray();
            MeshRenderer.enabled = true;
        }
    }    

    public pb_Object Objeto
    {
        get
        {
            // The pb_Object is fetched on first use and assigned through the setter, which wires
            // up the renderer, collider and move event. A missing component is only logged, and
            // null is returned.
            if (_Objeto == null)
            {
                pb_Object pb_Object = GetComponent<pb_Object>();
                if (pb_Object != null)
                {
                    Objeto = pb_Object;
                }
                else
                {
                    DebugPTW.LogError("pb_ObjectController sin Pb_object!!!");
                }
            }
            return _Objeto;
        }
        set
        {
            _Objeto = value;
            // Needs Asset set first, because the setter subscribes to Asset.MovidoEvent. Removing
            // the handler before adding it keeps a single subscription when the object is assigned
            // repeatedly.
            MeshRenderer = GetComponent<MeshRenderer>();
            UpdateCollider();
            Asset.MovidoEvent -= Asset_MovidoEvent;
            Asset.MovidoEvent += Asset_MovidoEvent;
        }
    }

    private void Asset_MovidoEvent()
    {
        // When this asset moves, a portal with a destination points its other end at the
        // destination's transformed position again.
        if (Tipo == TipoPbObject.PortalObject && AssetPortal2 !=null)
        {
            Portal.SetPortal2( AssetPortal2.PositionTransformada) ;
        }
    }

    pb_Object _Objeto;    
    public MeshRenderer MeshRenderer;

    public void UpdateCollider()
    {
        // Normal and world edge get a solid, non-convex collider, and this component and any
        // portal are disabled. Both portal types get a convex trigger and load the portal; a
        // trigger gets a convex trigger with no portal. Convex is turned on before isTrigger, and
        // isTrigger off before convex, because Unity mesh-collider triggers must be convex.
        switch (_Tipo)
        {
            case TipoPbObject.Normal:
            case TipoPbObject.WorldEdge:
                if (Collider != null)
                {
                    Collider.isTrigger = false;
                    Collider.convex = false;
                }
                enabled = false;
                DisablePortal();
                break;
            case    TipoPbObject.PortalObject:
            case    TipoPbObject.PortaltoSIX:
                 if (Collider != null)
                 {
                    Collider.convex = true;
                    Collider.isTrigger = true;
                 }
                 enabled = true;
                 CargarPortal();
            break;
            case TipoPbObject.Triger:
                if (Collider != null)
                {
                    Collider.convex = true;
                    Collider.isTrigger = true;
                }
                enabled = true;
                break;
        }
    }

    private void DisablePortal()
    {
        if (Portal) Portal.Disabled();
    }

    private void EnabledPortal()
    {
        if (Portal) Portal.EnabledPortal();
    }

    public override void EnterPlayMode()
    {
        base.EnterPlayMode();
        // Only world edges change in play mode. They get a new copy of the force-field material,
        // the Forcefield is initialised with the mesh filter and that copy, and collision enter
        // and stay are handled.
        if (Tipo == TipoPbObject.WorldEdge)
        {
            NuevoMaterialFieldForce = new Material(helperPTW.MaterialesyShaders.MaterialFieldForce);            
            SetMateriales(NuevoMaterialFieldForce);
            
            if (Forcefield==null)
            {
                Forcefield = MeshRenderer.gameObject.AddComponentSiNoExiste<Forcefield>();
            }
            
            
            Forcefield.CollisionEnter = true;
            Forcefield.CollisionStay = true;
            
            Forcefield.Init(this.gameObject.GetComponent<MeshFilter>(), NuevoMaterialFieldForce);
            Forcefield.enabled = true;
            
            UpdateLayerPB_Object();
        }

    }

    public override void ExitPlayMode()
    {
        base.ExitPlayMode();
        // Leaving play mode destroys that copy and puts the world-edge material back. The layer is
        // refreshed for every type but changes only for world edges.
        if (Tipo == TipoPbObject.WorldEdge)
        {
            if (NuevoMaterialFieldForce!=null)
            {
                Destroy(NuevoMaterialFieldForce);
            }
            

            SetMateriales(helperPTW.MaterialesyShaders.MatererialWorldEdge);
            Forcefield.enabled = false;
        }
        UpdateLayerPB_Object();
    }

    public void UpdateLayerPB_Object()
    {
        if (Tipo ==TipoPbObject.WorldEdge)
        {
            MeshRenderer.gameObject.layer = LayerWordlEdge;            
        }
    }

    public override void OnCollisionExit(Collision collision)
    {
        base.OnCollisionExit(collision);       
    }

    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
    }

    public override void AplicarTo(PropiedadObjetoPTW Propiedad)
    {
        // Properties of any other kind are ignored. propiedadActiva is stored before Tipo is set,
        // so the setter sees a matching type. CargarPortal runs afterwards because the setter does
        // nothing when the type is unchanged, and the new portal flags must still reach the
        // portal.
        if (Propiedad.TipoPropiedadObjeto == TipoPropiedadObjeto.pb_Oject)
        {
            var PbObjectPropiedad = (PbObject_Propiedad)Propiedad;
            base.AplicarTo(Propiedad);
            IDAssetGoto = PbObjectPropiedad.IDAssetGoto;
            SiempreVisible = PbObjectPropiedad.SiempreVisible;
            ViewPortalEffect = PbObjectPropiedad.ViewPortalEffect;
            VerOtroLado = PbObjectPropiedad.VerOtroLado;                 
            IDAyVuelta = PbObjectPropiedad.IDAyVuelta;
            ShareLink = PbObjectPropiedad.ShareLink;
            
            propiedadActiva = PbObjectPropiedad;
            Tipo = PbObjectPropiedad.Tipo;

            CargarPortal();
        }
    }

    public void FromAsset(PbObject_Propiedad Prop)
    {
        Prop = propiedadActiva;
    }
    
    internal void Init(GameObject objeto, Asset Asset)
    {
        // Asset must be set before Objeto, because the Objeto setter subscribes to
        // Asset.MovidoEvent.
        this.Asset = Asset;
        Objeto = objeto.GetComponent<pb_Object>();        
    }

    void OnDestroy()
    {
        if (Portal != null)
        {
            DestroyImmediate(Portal);
        }
    }

    public override void Awake()
    {
        base.Awake();        
        // Visibility changes update the VR teleport exclusion; the two layer ids are resolved by
        // name once here.
        VisibleChange += Pb_ObjectController_VisibleChange;
        LayerNormal = LayerMask.NameToLayer("objeto");
        LayerWordlEdge = LayerMask.NameToLayer("LayerWordlEdge");
    }

    void Pb_ObjectController_VisibleChange(bool valor)
    {
        ExcludeFromTeleperortVR(!valor);
        
    }

    public override void InitCollidersCreados()
    {
        base.InitCollidersCreados();
        CrearLosVRTeleporterExclude();
    }

    public override void FromXML_Especifico(StringBuilder xml)
    {
        // Runs Awake by hand if the component has not initialised yet, so the layer ids and the
        // visibility handler exist before Tipo is set from the XML.
        if (!Inicializado) Awake();
        base.FromXML_Especifico(xml);
        PTW_XML PadreXML=new PTW_XML(xml);
        // Every value lives under a "pbc" child node, matching ToXML_Especifico. Missing entries
        // fall back to type 0, destination -1, an empty link, and the four portal flags on.
        PTW_XML pbcXML = new PTW_XML(PadreXML.Nodo("pbc","","0",true,false,false));
        // Tipo is set before the flags are read, so the setter's collider update may load a portal
        // with the previous flags; the CargarPortal at the end loads it again with the values just
        // read.
        Tipo = (TipoPbObject)pbcXML.Nodo("T", "", "0", true, false, false).ToINT();        
        IDAssetGoto= pbcXML.Nodo("IDAG", "", "-1",true, false,false).ToLong();
        ShareLink = pbcXML.Nodo("SL", "", "", true, false, false);
        SiempreVisible = pbcXML.Nodo("SV", "", "1", true, false, false).Tobool();      
        IDAyVuelta = pbcXML.Nodo( "IyV", "","1",true, false,false).toBool();
        ViewPortalEffect = pbcXML.Nodo("VPE", "", "1", true, false, false).toBool();       
        VerOtroLado = pbcXML.Nodo("VoD", "", "1", true, false, false).toBool();
        VisibleGizmo3D = pbcXML.Nodo("VG3D", "", "", true, false, false).toBool();
        CargarPortal();
    }

    public void CargarPortal()
    {
     
        // A portal to an asset needs a destination id other than -1. The mesh is hidden, and the
        // portal prefab is instantiated under this transform only the first time.
        if (Tipo == TipoPbObject.PortalObject && IDAssetGoto != -1)
        {
            this.MeshRenderer.enabled = false;
            if (Portal == null )
            {
                var PortalGameObject = Instantiate(HelperCache.SystemGameObjectsPTW.PortalTunelPrefab.gameObject, transform);
                Portal = PortalGameObject.GetComponentInChildren<WelriRex>(true);
            }
            Portal.Init(helperPTW.Cameramain, SiempreVisible, IDAyVuelta, ViewPortalEffect, VerOtroLado, TipodePortal.Simple, ShareLink);
            // An id of 0 also skips the lookup.
            if (IDAssetGoto != -1 && IDAssetGoto!=0) AssetPortal2 = helperPTW.CintaMain_MeshEditor.DameAsset(IDAssetGoto);
            
            
            if (AssetPortal2!= null)
            {
                // Removing the handler before adding it keeps one delete subscription per
                // destination over repeated loads, and the portal is told when the destination is
                // about to be deleted.
                AssetPortal2.BeforeDeleteEvent -= AssetPortal2_BeforeDeleteEvent;
                AssetPortal2.BeforeDeleteEvent += AssetPortal2_BeforeDeleteEvent;
                Portal.SetPortal2(AssetPortal2.PositionTransformada);                
            }
            Portal.VisibleGizmo3D = VisibleGizmo3D;
            
        }

        if (Tipo == TipoPbObject.PortaltoSIX)
        {
            this.MeshRenderer.enabled = false;
            if (Portal == null)
            {
                var PortalGameObject = Instantiate(HelperCache.SystemGameObjectsPTW.PortalTunelPrefab.gameObject, transform);
                Portal = PortalGameObject.GetComponentInChildren<WelriRex>(true);
            }            
            // Share-link portals use the SIX portal type and pass false for the round-trip and
            // see-other-side options.
            Portal.Init(helperPTW.Cameramain, SiempreVisible, false, ViewPortalEffect, false, TipodePortal.SIX, ShareLink);
            Portal.VisibleGizmo3D = VisibleGizmo3D;

        }
    }

    private void AssetPortal2_BeforeDeleteEvent()
    {
        Portal.PadrePortal2Destruido();
    }

    public override StringBuilder ToXML_Especifico()
    {
        
        // Writes the keys that FromXML_Especifico reads, wrapped in a "pbc" node. The type is
        // stored as its integer value, so reordering TipoPbObject would change what saved data
        // means.
        PTW_XML PadreXML = new PTW_XML();
        
        
        PadreXML.CrearNodo("T", (int)Tipo, true);
            
        PadreXML.CrearNodo("IDAG", IDAssetGoto, true);
        PadreXML.CrearNodo("SL", ShareLink, true);
        PadreXML.CrearNodo("SV", SiempreVisible, true);
        PadreXML.CrearNodo("IyV", IDAyVuelta, true);
        PadreXML.CrearNodo("VPE", ViewPortalEffect, true);
        PadreXML.CrearNodo("VoD", VerOtroLado, true);        
        PadreXML.CrearNodo("VG3D", VisibleGizmo3D, true);
        return PadreXML.CrearNodoFinal("pbc", PadreXML.XML);
    }

    public override void VisibleGizmo3DChange(bool NuevoValor)
    {
        base.VisibleGizmo3DChange(NuevoValor);
        UpdateVisibleGizmo();
    }

    public void UpdateVisibleGizmo()
    {
        // Normal meshes stay visible whatever the gizmo flag is, portals hand the flag to the
        // portal, and triggers and world edges show the mesh only while the flag is on.
        switch (Tipo )
        {
            case TipoPbObject.Normal:
                MeshRenderer.enabled = true;
                break;
            case TipoPbObject.PortalObject:
            case TipoPbObject.PortaltoSIX:
                if (Portal) Portal.VisibleGizmo3D = VisibleGizmo3D;
                break;
            default:
                MeshRenderer.enabled = VisibleGizmo3D;
                break;
        }
    }


    public override void FinCargaEscena()
    {
        base.FinCargaEscena();
        // The portal is loaded again once the scene has finished loading, so the destination
        // lookup by id runs against the loaded scene.
        CargarPortal();
        UpdateVisibleGizmo();
    }
    
}
