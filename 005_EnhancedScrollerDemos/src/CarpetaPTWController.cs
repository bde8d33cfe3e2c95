/*
 * Controller for a folder-type asset that owns a Carpeta label. After cloning it asks the base
 * class to create that label, and it passes selection locking and play-mode changes on to the
 * label as well as to the base. It keeps no asset-specific data: it writes an empty XML fragment
 * and ignores what it reads. Selecting the asset enables this component, and deselecting it or
 * loading from XML disables it.
 */
using I2.Loc;
using ProBuilder2.Common;
using RTEditor_V12;
using System.Text;
using UIWidgets;
using UnityEngine;
using static ControllerAssets;

public class CarpetaPTWController : ControllerAssets
{

    public Transform ObjetoTransformada;

    public Transform Target;
    internal GameObject ObjetoLuz;
    
    public ColliderControllerPTW CC;
    public override void PostClonado()
    {
        base.PostClonado();
        CrearCanvasGizmoController(Asset, Gizmos2DType.Carpeta,Asset.NombreAssetPublico);
    }


    public override void BloquearObjetoSeleccion(bool valor)
    {
        base.BloquearObjetoSeleccion(valor);
        CanvasGizmos2DController.BloquearObjetoSeleccion(valor);
    }
    public override void SetVisible(bool valor)
    {
        base.SetVisible(valor);
    }
    public override void EnterPlayMode()
    {
        base.EnterPlayMode();
        CanvasGizmos2DController.EnterPlayMode();
    }

    public override void ExitPlayMode()
    {
        base.ExitPlayMode();
        CanvasGizmos2DController.ExitPlayMode();
    }
    public override void Start()
    {
        InitCC();
    }

    public void InitCC()
    {
        // The collider controller may be missing; its mesh type is set to nulo only when it is
        // present.
        CC = GetComponent<ColliderControllerPTW>();
        if (!CC.IsNull())
        {
            CC.TipoMaya = TipodeMayaMeshMaker.nulo;
        }
    }


    public override void Awake()
    {
        // Base setup and the transform cache run only while Inicializado is false, so once it is
        // set neither Unity's call nor the explicit call from FromXML_Especifico repeats them.
        if (!Inicializado)
        {
            base.Awake();
            ObjetoTransformada = gameObject.transform;
        }
    }


   

    public override StringBuilder ToXML_Especifico()
    {
        return new StringBuilder("");
    }

    public override void FromXML_Especifico(StringBuilder xml)
    {
        if (!Inicializado)
        {
            // Loading can run before Unity calls Awake, so initialisation is forced here; the xml
            // content itself is never read.
            Awake();
        }
        this.enabled = false;
    }

    public override void AssetDeseleccionado()
    {
        base.AssetDeseleccionado();
        this.enabled = false;
    }

    public override void AssetSeleccionado()
    {
        base.AssetSeleccionado();
        this.enabled = true;
    }


    public override void Dispose()
    {
        base.Dispose();
    }

    public override void DELAsset(AssetBase Asset, out bool Cancel)
    {
        base.DELAsset(Asset, out Cancel);
        // Dispose runs after the base delete, whatever Cancel the base returned.
        Dispose();

    }

    public override void AplicarTo(PropiedadObjetoPTW luzPTW1)
    {
    }




    internal void ToSubkey(LuzSubkeyPTW luzSubkeyPTW)
    {
    }

    

    public override void CrearCanvasGizmoController(AssetBase Asset, Gizmos2DType Tipo)
    {
        // Tipo is ignored and Carpeta is always used; CC is fetched here when this runs before
        // Start has set it.
        base.CrearCanvasGizmoController(Asset, Gizmos2DType.Carpeta);
        if (CC.IsNull())
        {
            InitCC();
        }
    }

}
