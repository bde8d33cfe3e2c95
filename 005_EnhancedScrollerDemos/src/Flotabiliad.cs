/*
 * Stores buoyancy settings for an object: a mass defaulting to 1, a vertical offset and a
 * TogglePTWValor switch. Nothing is applied to a GameObject here; the values live only in XML and
 * in interpolation. When the From key asks for it, mass and offset are blended; otherwise the
 * switches of whichever key has been reached are taken.
 */
using System;
using System.Text;
using SolvotoCore;
using UnityEngine;
using Object = UnityEngine.Object;

public class Flotabiliad : PropiedadObjetoPTW
{
    public float Masa = 1;
    public float Offset_Y;
    public TogglePTWValor Flotabilidad;

    /// <summary>
    /// GameObject and CargandoFromXML are accepted but not used.
    /// </summary>
    public Flotabiliad(GameObject GameObject, bool CargandoFromXML, PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Flotabiliad;

        this.Path = Path;
    }

    public override void AplicarTo(GameObject Objeto)
    {
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xmlext = new PTW_XML();

        xmlext.CrearNodo("M", Masa, true);
        xmlext.CrearNodo("OY", Offset_Y, true);
        xmlext.CrearNodo("F", Flotabilidad, true);

        return xmlext.CrearNodoFinal("Especifico");
    }

    public override void Especifico_FromXML(string xml)
    {
        PTW_XML _xml = new PTW_XML(xml);

        if (xml != "")
        {
            Masa = _xml.Nodo("M", "", "0").ToFloat();
            Offset_Y = _xml.Nodo("OY", "", "0").ToFloat();
            Flotabilidad = _xml.Nodo("F", "", "0").ToTogglePTW();
        }
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To,
        float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        Flotabiliad Pprop = this;
        Flotabiliad From2 = (Flotabiliad) From;
        Flotabiliad To2 = (Flotabiliad) To;

        Pprop.PorcentajeSegmento = this.PorcentajeSegmento;

        // Blending uses this instance's PorcentajeSegmento field as the factor, not the
        // PorcentajeSUBsegmento argument, eased by From's TweenType. In this branch enabled and
        // InterPolarSubkey keep their current values, and the switch comes from From.
        if (From2.InterPolarSubkey)
        {
            Pprop.Masa = floatExtensions.Lerp(From2.Masa, To2.Masa, PorcentajeSegmento, From2.TweenType);
            Pprop.Offset_Y = floatExtensions.Lerp(From2.Offset_Y, To2.Offset_Y, PorcentajeSegmento, From2.TweenType);
            Pprop.Flotabilidad = From2.Flotabilidad;
        }
        else if (To2.PorcentajeSegmento == helperPTW.Porcentaje ||
            (To2.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje &&
             To2.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje))
        {
            // Without blending, To's flags apply only inside its window, from 0.005 below to 0.002
            // above To's percentage; otherwise From's flags apply.
            Pprop.InterPolarSubkey = To2.InterPolarSubkey;
            Pprop.enabled = To2.enabled;
            Pprop.Flotabilidad = To2.Flotabilidad;
        }
        else
        {
            Pprop.InterPolarSubkey = From2.InterPolarSubkey;
            Pprop.enabled = From2.enabled;
            Pprop.Flotabilidad = From2.Flotabilidad;
        }


        return Pprop;
    }

    /// <summary>
    /// Copies by round-tripping through ToXML and FromXML, so every serialized field is carried
    /// over.
    /// </summary>
    public Flotabiliad Clone()
    {
        Flotabiliad PropiedadClone = new Flotabiliad(GameObject, false, Path);

        PropiedadClone.FromXML(ToXML());


        return PropiedadClone;
    }
}
