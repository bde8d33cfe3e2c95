/*
 * Property with no data of its own: it writes an empty Especifico node, reads nothing and applies
 * nothing to the object. Interpolation only decides which key's enabled and InterPolarSubkey flags
 * hold.
 */
using System.Text;
using SolvotoCore;
using UnityEngine;
using Object = UnityEngine.Object;

public class PropiedadNormal : PropiedadObjetoPTW
{
    /// <summary>
    /// CargandoFromXML is not used, and TipoPropiedadObjeto is not set here.
    /// </summary>
    public PropiedadNormal(bool CargandoFromXML, PathGameObject Path)
    {
        this.Path = Path;
    }

    public override void AplicarTo(GameObject Objeto)
    {
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xmlext = new PTW_XML();

        return xmlext.CrearNodoFinal("Especifico");
    }

    public override void Especifico_FromXML(string xml)
    {
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To,
        float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        PropiedadNormal Pprop = this;
        PropiedadNormal PropiedadDesde = (PropiedadNormal) From;
        PropiedadNormal PropiedadHasta = (PropiedadNormal) To;

        Pprop.PorcentajeSegmento = this.PorcentajeSegmento;

        // When From is marked to interpolate, both flags keep their current values.
        if (!PropiedadDesde.InterPolarSubkey)
        {
            // To's flags take over from 0.005 below to 0.002 above its percentage; elsewhere
            // From's flags hold.
            if (PropiedadHasta.PorcentajeSegmento == helperPTW.Porcentaje ||
                (PropiedadHasta.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje &&
                 PropiedadHasta.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje))
            {
                Pprop.InterPolarSubkey = PropiedadHasta.InterPolarSubkey;
                Pprop.enabled = PropiedadHasta.enabled;
            }
            else
            {
                Pprop.InterPolarSubkey = PropiedadDesde.InterPolarSubkey;
                Pprop.enabled = PropiedadDesde.enabled;
            }
        }


        return Pprop;
    }

    /// <summary>
    /// The GameObject argument is unused; the copy is made through an XML round trip.
    /// </summary>
    public PropiedadNormal Clone(GameObject GameObject, PathGameObject Path)
    {
        PropiedadNormal PropiedadClone = new PropiedadNormal(false, Path);

        PropiedadClone.FromXML(ToXML());

        return PropiedadClone;
    }
}
