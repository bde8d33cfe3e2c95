/*
 * Holds water settings in Data for one object on a path and moves them between the scene, XML and
 * other instances. FromAsset and AplicarTo hand this instance to the object's
 * AguaHQ_ControllerAsset, which reads the live values into it or applies them. Data's own XML is
 * wrapped in an Especifico node. Interpolation takes the whole From or To property rather than
 * blending.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using Aura2API;
using LuxWater;
using SolvotoCore;

[System.Serializable]
public class AguaHQ : PropiedadObjetoPTW
{
    public WaterSystemKiptoFXData Data;
    public AguaHQ(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.AguaHQ;
        Data = new WaterSystemKiptoFXData();
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        Asset.GameObject.GetComponent<AguaHQ_ControllerAsset>().FromAsset(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<AguaHQ_ControllerAsset>().AplicarTo(this);
    }

    public override StringBuilder Especifico_ToXML()
    {

        PTW_XML XML = new PTW_XML();

        XML.XML.Append(Data.ToXML());

        return XML.CrearNodoFinal("Especifico");
    }

    public override void Especifico_FromXML(string xml)
    {
        if (xml != "")
        {
            Data.FromXML(xml);
        }
    }




    public void CopyPropiedadTo(AguaHQ prop)
    {
        this.CopyTo(prop);
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        // The receiver is the output, so the copy below overwrites this instance and the caller
        // gets the same object back.
        AguaHQ propiedadSalida = this;

        AguaHQ PropiedadFrom = (AguaHQ)From;
        AguaHQ PropiedadTo = (AguaHQ )To;

        propiedadSalida.PorcentajeSegmento = PorcentajeSegmento;

        // Now interpolate the values
        if (PropiedadTo.PorcentajeSegmento == helperPTW.Porcentaje || PropiedadTo.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && PropiedadTo.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje)
        {
            
            // Taken when helperPTW.Porcentaje lies from 0.002 below to 0.005 above To's
            // PorcentajeSegmento. For To at 0.5, a value of 0.503 picks To, while 0.49 falls back
            // to From.
            PropiedadTo.CopyTo(propiedadSalida);
        }
        else
        {
            
            PropiedadFrom.CopyTo(propiedadSalida);
        }

        return propiedadSalida;
    }


    public AguaHQ Clone(GameObject GameObject, PathGameObject Path)
    {
        AguaHQ Nueva = new AguaHQ(Path);
        // Data is copied by writing it to XML and parsing that into the new instance's own Data
        // object, which the constructor created.
        Nueva.Data.FromXML(this.Data.ToXML().ToString());

        return Nueva;
    }

    internal void ToController(AguaHQ_ControllerAsset ControllerAsset)
    {

    }

    internal void FromController(AguaHQ_ControllerAsset ControllerAsset)
    {
     
    }
}
