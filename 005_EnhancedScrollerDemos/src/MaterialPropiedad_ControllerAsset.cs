/*
 * Binds an asset's renderers to one MaterialPropiedad and keeps the two in step: setting
 * PropiedadActiva applies it to the renderers, and FromAsset reads the renderers back into it.
 * Init has to run first so that Renderers holds the asset's renderers. While
 * CargandoFromXML_Especifico is true both directions are suspended, which FromXML_Especifico
 * relies on while it loads a property from XML. XML output includes the property only when its
 * materials are not shared.
 */
using System;
using System.Text;
using UnityEngine;

public class MaterialPropiedad_ControllerAsset : ControllerAssets
{
    
    public RendereresPTW Renderers = new RendereresPTW();
    [SerializeField]
    MaterialPropiedad _PropiedadActiva;
    /// <summary>
    /// Materials are cloned only while the renderers use their own materials. In shared mode the
    /// clone goes on editing the shared materials with the source.
    /// </summary>
    public override void PostClonado()
    {
        base.PostClonado();
        if (!Renderers.SharedMaterial0)
        {
            Renderers.CloneMaterials();
        }

        // Includes inactive children. Each collider controller forgets its recorded original
        // materials, then the active property is dropped and rebuilt from the renderers.
        var a = gameObject.GetComponentsInChildren<ColliderControllerPTW>(true);
        int i = 0;
        int Count = a.Length;
        while (i < Count)
        {
            a[i].ClearMaterialesOriginales();
            i++;
        }
            PropiedadActiva = null;
        FromAsset();
    }
    
   

    public MaterialPropiedad PropiedadActiva
    {
        get
        {
            // The default goes through the setter, so unless XML loading is in progress the empty
            // property is also applied to the renderers.
            if (base.PropiedadActiva == null)
            {
                var tmp = new MaterialPropiedad(null);
                PropiedadActiva = tmp;
            }
            _PropiedadActiva = (MaterialPropiedad)base.PropiedadActiva;
            return _PropiedadActiva;
        }

        set
        {
            if (value == null)
            {
                base.PropiedadActiva = null;
            }
            else if (base.PropiedadActiva == null || !base.PropiedadActiva.Equals(value))
            {
                // A value equal to the current one is ignored; a new one is applied to the
                // renderers and then marked not dirty.
                base.PropiedadActiva = value;
                _PropiedadActiva = (MaterialPropiedad)base.PropiedadActiva;
                RefreshPropiedadActiva();
                base.PropiedadActiva.isDirty = false;
            }

        }

    }

    void RefreshPropiedadActiva()
    {
        if (!CargandoFromXML_Especifico)
        {
            Renderers.AplicarMaterialAsset(PropiedadActiva);
        }
    }

    public bool CargandoFromXML_Especifico;
    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {
        Objeto = drawPoligonPTW_Controller.Objeto;
        Renderers.Init(drawPoligonPTW_Controller);
        Inicializado = true;

    }

    /// <summary>
    /// Step 1 pushes the active property to the renderers; step 2 reads the renderers back into it.
    /// </summary>
    public void FinAplicarMaterialStep1()
    {
        RefreshPropiedadActiva();
    }

    public void FinAplicarMaterialStep2()
    {
        FromAsset();
    }

    internal void FromAsset(PropiedadObjetoPTW MaterialPropiedad_Prop)
    {
        MaterialPropiedad Asset = (MaterialPropiedad)MaterialPropiedad_Prop;
    }

    internal void ToAsset(MaterialPropiedad Propiedad)
    {
     

        PropiedadActiva = Propiedad;
    }

    internal MaterialPropiedad FromAsset()
    {
        if (!CargandoFromXML_Especifico)
        {
            if (PropiedadActiva == null)
            {
                PropiedadActiva = new MaterialPropiedad(null);
            }
            PropiedadActiva.FromRenderer(Renderers);
        }
  

        return PropiedadActiva;
    }
    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML xml = new PTW_XML();

        // With SharedMaterial set, or with no materials, only an empty MaterialPropiedad_Esp node
        // is produced.
        if (PropiedadActiva != null && PropiedadActiva.Materiales != null)
        
        {
            if (!PropiedadActiva.Materiales.SharedMaterial)
            {
                xml.CrearNodo("PropActiva", PropiedadActiva.ToXML(), true);
                
                return xml.CrearNodoFinal("MaterialPropiedad_Esp", xml.XML);
            }
        }
        
            return xml.CrearNodoFinal("MaterialPropiedad_Esp");
    }

    public override void FromXML_Especifico(StringBuilder xml)
    {
        base.FromXML_Especifico(xml);
        PTW_XML Posxml = new PTW_XML(xml);

        string pathnode = Posxml.Nodo("MaterialPropiedad_Esp", "", "0", true, false, false);
        // The result is compared with the "0" passed to Nodo, which is treated here as no node.
        if (pathnode != "0")
        {
            Posxml = new PTW_XML(pathnode);


            pathnode = Posxml.Nodo("PropActiva", "", "0", true, false, false);
            // Set before the property is filled, so neither the setter nor FromAsset touches the
            // renderers while loading. It is raised only when the outer node exists.
            CargandoFromXML_Especifico = true;

            if (pathnode != "0")
            {

                PropiedadActiva.FromXML(new StringBuilder(pathnode));

                ToAsset(PropiedadActiva);
            }

            CargandoFromXML_Especifico = false;


        }
    }
    public override void AplicarTo(PropiedadObjetoPTW propiedad)
    {
        base.AplicarTo(propiedad);
        PropiedadActiva = (MaterialPropiedad)propiedad;
    }
}
