/*
 * Keyframed property holding a MaterialesItemData list of materials plus a shared-material flag.
 * AplicarTo(RendereresPTW) pushes each material to the renderers, and FromRenderer records which
 * renderers the data refers to. The GameObject overloads go through
 * MaterialPropiedad_ControllerAsset. XML wraps the materials in "Especifico", and between keys the
 * whole property switches from one key to the other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SolvotoCore;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class MaterialPropiedad : PropiedadObjetoPTW
{
    /// <summary>
    /// Can be null until XML or FromRenderer fills it; AplicarTo and Especifico_ToXML both check
    /// for that.
    /// </summary>
    public MaterialesItemData Materiales;

    public MaterialPropiedad(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.MaterialAsset;
        this.Path = Path;
    }

    public virtual void AplicarTo(RendereresPTW rendereresPTW)
    {
        if (Materiales != null)
        {
            int numrenderers = Materiales.Material.Count;
            // Makes one AplicarMaterialAsset call per entry, each with the same SharedMaterial
            // flag; an empty list applies nothing.
            for (int i = 0; i < numrenderers; i++)
            {
                rendereresPTW.AplicarMaterialAsset(Materiales.Material[i], Materiales.SharedMaterial);
            }
        }
    }

    public override void FromAsset(AssetBase Asset)
    {
        Asset.GameObject.GetComponent<MaterialPropiedad_ControllerAsset>().FromAsset(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<MaterialPropiedad_ControllerAsset>().AplicarTo(this);
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xmlext = new PTW_XML();

        // With no materials, the Especifico node is written with empty content.
        string XML = "";
        if (Materiales != null)
        {
            XML = Materiales.ToXMLInt();
        }

        return xmlext.CrearNodoFinal("Especifico", XML);
    }

    public override void Especifico_FromXML(string xml)
    {
        PTW_XML _xml = new PTW_XML(xml);

        // "0" is what PropiedadObjetoPTW.FromXML passes when the Especifico node is missing. Both
        // that and empty text leave Materiales unchanged.
        if (xml != "0" && xml != "")
        {
            if (Materiales == null)
                Materiales = new MaterialesItemData();

            Materiales.FromXML(_xml.Nodo("MaterialesItemData", "", "0"));
            this.FromXML(xml);
        }
    }

    public void CopyPropiedadTo(PropiedadObjetoPTW prop)
    {
        this.CopyTo(prop);
    }

    /// <summary>
    /// Interpolacion entre Materialpropiedad key 1 y 2
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To,
        float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena,PathGameObject Path)
    {
        // Overwrites this instance in place with all of To or all of From.
        MaterialPropiedad Interpolacion = this;
        MaterialPropiedad Material1 = (MaterialPropiedad) From;
        MaterialPropiedad Material2 = (MaterialPropiedad) To;

        Interpolacion.PorcentajeSegmento = this.PorcentajeSegmento;

        // To wins inside the window from 0.005 below to 0.002 above its percentage, e.g. 0.795 to
        // 0.802 for a key at 0.8.
        if (Material2.PorcentajeSegmento == helperPTW.Porcentaje ||
            (Material2.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje &&
             Material2.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje))
        {
            Material2.CopyTo(Interpolacion);
        }
        else
        {
            Material1.CopyTo(Interpolacion);
        }

        return Interpolacion;
    }

    /// <summary>
    /// Returns an empty property with only Path set; Materiales is left null.
    /// </summary>
    public MaterialPropiedad Clone(GameObject GameObject, PathGameObject Path)
    {
        MaterialPropiedad NuevaPropiedad = new MaterialPropiedad(Path);


        return NuevaPropiedad;
    }

    /// <summary>
    /// Creates the data holder on first use, so the renderers can be stored before any materials
    /// are read.
    /// </summary>
    internal void FromRenderer(RendereresPTW renderers)
    {
        if (Materiales == null)
            Materiales = new MaterialesItemData();

        Materiales.Renderers = renderers;
    }
}
