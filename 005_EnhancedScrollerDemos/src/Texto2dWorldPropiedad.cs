/*
 * A property with no settings of its own for a 2D text object on a path. FromAsset and AplicarTo
 * only hand this instance to the object's Texto2dWorldPropiedad_ControllerAsset. Its XML is an
 * empty Especifico node, and loading reads nothing from it. Interpolation copies From or To onto
 * this instance through CopyTo, and Clone keeps only Path.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using SolvotoCore;

[System.Serializable]
public class Texto2dWorldPropiedad : PropiedadObjetoPTW
{

    public Texto2dWorldPropiedad(PathGameObject Path = null)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Texto2dWorldPropiedad;
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        Asset.GameObject.GetComponent<Texto2dWorldPropiedad_ControllerAsset>().FromAsset(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<Texto2dWorldPropiedad_ControllerAsset>().AplicarTo(this);
    }

    public override StringBuilder Especifico_ToXML()
    {

        PTW_XML XML = new PTW_XML();

        // Writes an empty Especifico node, so loading has nothing specific to restore.
        return XML.CrearNodoFinal("Especifico");
    }

    public override void Especifico_FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        if (xml != "")
        {

        }

    }





    public void CopyPropiedadTo(PropiedadObjetoPTW prop)
    {
        this.CopyTo(prop);
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        // The receiver is overwritten and returned. From is used unless helperPTW.Porcentaje lies
        // from 0.002 below to 0.005 above To's PorcentajeSegmento.
        Texto2dWorldPropiedad propiedadSalida = this;

        Texto2dWorldPropiedad PropiedadFrom = (Texto2dWorldPropiedad)From;
        Texto2dWorldPropiedad PropiedadTo = (Texto2dWorldPropiedad)To;

        propiedadSalida.PorcentajeSegmento = PorcentajeSegmento;

        // Now interpolate the values
        if (PropiedadTo.PorcentajeSegmento == helperPTW.Porcentaje || PropiedadTo.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && PropiedadTo.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje)
        {

            PropiedadTo.CopyTo(propiedadSalida);
        }
        else
        {

            PropiedadFrom.CopyTo(propiedadSalida);
        }

        return propiedadSalida;
    }


    public Texto2dWorldPropiedad Clone(GameObject GameObject, PathGameObject Path)
    {
        // Only Path carries over to the clone.
        return new Texto2dWorldPropiedad( Path);
    }

    internal void ToController(Texto2dWorldPropiedad_ControllerAsset ControllerAsset)
    {

    }

    internal void FromController(Texto2dWorldPropiedad_ControllerAsset ControllerAsset)
    {
     
    }
}
