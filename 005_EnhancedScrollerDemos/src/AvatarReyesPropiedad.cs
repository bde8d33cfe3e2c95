/*
 * Wraps an AvatarReyesData block as a keyframed property. It is applied and captured through the
 * AvatarReyesPropiedad_ControllerAsset on the object and serialized as an "ARD" node inside
 * "Especifico". Between keys it takes one key's values unchanged rather than blending them.
 */
using System;
using System.Text;
using cakeslice;
using SolvotoCore;
using UnityEngine;
using Object = UnityEngine.Object;

public class AvatarReyesPropiedad : PropiedadObjetoPTW
{
    public AvatarReyesData AvatarReyesData = new AvatarReyesData();


    public AvatarReyesPropiedad(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.AvatarReyesPropiedad;
        this.Path = Path;
    }

    public override void FromAsset(AssetBase Asset)
    {
        Asset.GameObject.GetComponent<AvatarReyesPropiedad_ControllerAsset>().FromAsset(this);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<AvatarReyesPropiedad_ControllerAsset>().AplicarTo(this);
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xmlext = new PTW_XML();

        // The data's own XML is nested as the text of a single ARD node.
        xmlext.CrearNodo("ARD", AvatarReyesData.ToXML(), true);

        return xmlext.CrearNodoFinal("Especifico");
    }

    public override void Especifico_FromXML(string xml)
    {
        PTW_XML _xml = new PTW_XML(xml);

        // Empty input leaves AvatarReyesData untouched.
        if (xml != "")
        {
            AvatarReyesData.FromXML(_xml.Nodo("ARD", "", "0"));
        }
    }

    public void CopyPropiedadTo(PropiedadObjetoPTW prop)
    {
        this.CopyTo(prop);
    }

    /// <summary>
    /// Interpolacion entre AvatarReyesPropiedad key 1 y 2
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To,
        float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        // The result is this instance itself, overwritten in place by CopyTo.
        AvatarReyesPropiedad Interpolacion = this;
        AvatarReyesPropiedad Material1 = (AvatarReyesPropiedad) From;
        AvatarReyesPropiedad Material2 = (AvatarReyesPropiedad) To;

        Interpolacion.PorcentajeSegmento = this.PorcentajeSegmento;

        // helperPTW.Porcentaje from 0.005 below to 0.002 above To's PorcentajeSegmento selects To.
        // For example, To at 0.3 covers 0.295 to 0.302.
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
    /// The copy has only Path set; AvatarReyesData starts fresh.
    /// </summary>
    public AvatarReyesPropiedad Clone(GameObject GameObject, PathGameObject Path)
    {
        AvatarReyesPropiedad NuevaPropiedad = new AvatarReyesPropiedad(Path);


        return NuevaPropiedad;
    }
}
