/*
 * Binds the water system component found among this object's children to the editor's property
 * system, holding an AguaHQ property whose Data comes from that component. Init must run before
 * most members, because it finds the component, subscribes to its creation and ocean-switch events
 * and reads its current data. The PropiedadActiva setter pushes data into the water only when the
 * value changes or a scene-finish or force flag is set. XML loading and AplicarTo both go through
 * that setter. Events from the water rebuild the polygon meshes and colliders.
 */
using System;
using System.Text;
using PorralCore;
using UnityEngine;

public class AguaHQ_ControllerAsset : ControllerAssets
{
    /// <summary>
    /// The getter builds the property from the live water system when none is stored, so reading it
    /// before any assignment returns one that reflects the current water state.
    /// </summary>
    new public AguaHQ PropiedadActiva
    {
        get
        {
           if (base.PropiedadActiva == null)
            {
                DataFromWaterSystem();
            }

            return (AguaHQ)base.PropiedadActiva;

        }
        set
        {

            // The push is skipped when the new value equals the current one, unless a scene load
            // is finishing or AplicarTo(propiedad, Obligar) set ObligarAplicarPropiedad.
            // Afterwards both flags and isDirty are cleared, so the next equal assignment is
            // skipped again.
            if (FinalizandoCargadeEscena || ObligarAplicarPropiedad || base.PropiedadActiva == null || !base.PropiedadActiva.Equals(value))
            {
                base.PropiedadActiva = value;
                RefreshPropiedadActiva();
                //!importante casca todo si no se pone a false
                FinalizandoCargadeEscena = false;
                base.PropiedadActiva.isDirty = false;
                ObligarAplicarPropiedad = false;
            }
        }
    }



    

    
    /// <summary>
    /// Located by Init among the children, inactive ones included; it stays null until Init runs.
    /// </summary>
    public WaterSystemKiptoFX_PTW Agua;
    public SeleccionablePorEditorObjectSelection Seleccionable;
    public WaterSystemKiptoFXData WaterSystemKiptoFXData
    {
        get
        {
            return Agua.Data;
        }
    }


    public override void Awake()
    {
        base.Awake();
        Seleccionable = gameObject.AddComponentSiNoExiste<SeleccionablePorEditorObjectSelection>();
    }

    /// <summary>
    /// Reads the component's settings into its Data, wraps that Data in a new AguaHQ and stores it
    /// in the base field directly, so the setter's push back into the water does not run.
    /// </summary>
    internal void DataFromWaterSystem()
    {
        AguaHQ PropiedadActiva = new AguaHQ(null);
        Agua.Data.FromWaterSystem(Agua);
        PropiedadActiva.Data = Agua.Data;
        base.PropiedadActiva = PropiedadActiva;
    }

    internal void DataToWaterSystem()
    {
        Agua.Data.ToWatersystem(Agua);
    }

    private void RefreshPropiedadActiva()
    {
        Agua.ToWatersystem(PropiedadActiva.Data);
    }

    internal void Init(GameObject objeto)
    {
        this.Objeto = objeto;
        this.Inicializado = true;

        Agua = gameObject.GetComponentInChildren<WaterSystemKiptoFX_PTW>(true);
        Agua.WaterSystemCreado += Agua_WaterSystemCreado;
        Agua.BeforeInfineteOceanSelected += Agua_BeforeInfineteOceanSelected;
        Agua.BeforeChangeFromInfiniteOcean += Agua_BeforeChangeFromInfiniteOcean;

        // Fills Data from the component so properties read right after Init match the scene.
        Agua.Data.FromWaterSystem(Agua);
        
    }

    /// <summary>
    /// The scale handed over by the water component is reapplied to the polygon controller when
    /// leaving ocean mode.
    /// </summary>
    private void Agua_BeforeChangeFromInfiniteOcean(ref Vector3 LocalScaleActual)
    {
        //Pasa cuando seleccionamos de poligono a ocean
        DrawPoligonPTW_Controller.SetScaleFromLocalScale(LocalScaleActual);
    }

    /// <summary>
    /// Writes the object's current local scale into the ref parameter, which the water component
    /// receives back, then puts the polygon controller at unit scale.
    /// </summary>
    private void Agua_BeforeInfineteOceanSelected(ref Vector3 LocalScaleActual)
    {
        //Pasa cuando seleccionamos agua ocean
        LocalScaleActual = gameObject.transform.localScale;
        DrawPoligonPTW_Controller.SetScaleFromLocalScale(Vector3.one);
    }

    /// <summary>
    /// Once the water builds its geometry, mesh filters are rebuilt from scratch. Any existing
    /// MeshCollider and ColliderControllerPTW are destroyed immediately, before InitColliders runs,
    /// and then the vertex total is refreshed.
    /// </summary>
    private void Agua_WaterSystemCreado(WaterSystemKiptoFX_PTW WaterSystem)
    {
        DrawPoligonPTW_Controller.MeshFilters = null;
        DrawPoligonPTW_Controller.InitMeshFilters(true);

        var meshCol = GetComponent<MeshCollider>();
        if (meshCol != null)
        {
            DestroyImmediate(meshCol);
        }
        var Contrller = GetComponent<ColliderControllerPTW>();
        if (Contrller != null)
        {
            DestroyImmediate(Contrller);
        }

        DrawPoligonPTW_Controller.InitColliders();
        CintaMain_MeshEditor.UpdateVerticesTotales();
    }

    new internal void FromAsset(PropiedadObjetoPTW AguaHQ_Prop)
    {
        
        ((AguaHQ)AguaHQ_Prop).Data = Agua.Data;
    }





    /// <summary>
    /// The assignment applies the values through the setter when they differ; the component's Data
    /// is then replaced and applied again by the component itself.
    /// </summary>
    new internal void ToAsset(AguaHQ Propiedad)
    {
        PropiedadActiva = Propiedad;
        Agua.Data = Propiedad.Data;
        Agua.ToWatersystem();
    }

    /// <summary>
    /// Makes sure an active property exists, copies the component's current Data into it and
    /// returns it.
    /// </summary>
    new internal AguaHQ FromAsset()
    {
        if(PropiedadActiva == null)
        {
            PropiedadActiva = new AguaHQ(null);
        }

        
        
        FromAsset(PropiedadActiva);
        




        return PropiedadActiva;
    }

    

    

    public override void EnterPlayMode()
    {
        base.EnterPlayMode();
        Agua.EnterPlayMode(HelperNetWork.VRPTWActiva);
    }
    public override void ExitPlayMode()
    {
        base.ExitPlayMode();
        Agua.ExitPlayMode();
    }

    /// <summary>
    /// Caustics are set up once the scene has loaded.
    /// </summary>
    public override void FinCargaEscena()
    {
        base.FinCargaEscena();
        Agua.InitCaustic();
        //!importante casca todo si no se pone a false
        FinalizandoCargadeEscena = false;
    }

    /// <summary>
    /// Produces an AguaHQ_Esp node that holds a PropActiva child with the property's XML, or an
    /// empty AguaHQ_Esp node when there is no property.
    /// </summary>
    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML XML = new PTW_XML();
        if(PropiedadActiva != null)
        {            
            XML.CrearNodo("PropActiva", PropiedadActiva.ToXML(),true);
            return XML.CrearNodoFinal("AguaHQ_Esp", XML.XML);
        }
        else
        {
            return XML.CrearNodoFinal("AguaHQ_Esp");
        }

    }
    /// <summary>
    /// "0" is the default returned for a missing node, so if either level is absent the property is
    /// left untouched. Otherwise the read values are marked dirty and applied through ToAsset.
    /// </summary>
    public override void FromXML_Especifico(StringBuilder xml)
    {
        base.FromXML_Especifico(xml);
        var RecuperadosXML = new PTW_XML(xml).Nodo("AguaHQ_Esp", "", "0");
        if (RecuperadosXML != "0")
        {
            var PropActiva = new PTW_XML(RecuperadosXML).Nodo("PropActiva", "", "0");
            if (PropActiva != "0")
            {
                PropiedadActiva.FromXML(new StringBuilder(PropActiva));
                PropiedadActiva.isDirty = true;
                ToAsset(PropiedadActiva);

            }
        }

    }

    //Aplicamos el Agua al hijo que corresponde puede que sea el Assets que podria ser en todo momento de la escena
    //O el Assets_En_Edicion de la cinta en cuyo caso el assets en si no estaria viendo las propiedades
    //De las cintas
    public override void AplicarTo(PropiedadObjetoPTW propiedad, bool Obligar)
    {
        // Stores the force flag for the setter, then reapplies the current active property.
        ObligarAplicarPropiedad = Obligar;
        AplicarTo(PropiedadActiva);
    }

    /// <summary>
    /// Base handling runs first; propiedad must be an AguaHQ or the cast throws, and the setter
    /// then decides whether to push it into the water.
    /// </summary>
    public override void AplicarTo(PropiedadObjetoPTW propiedad)
    {
        base.AplicarTo(propiedad);
        PropiedadActiva = (AguaHQ)propiedad;
    }
}
