/*
 * Keyframed stop marker. EjecutarStop, defaulting to true, says whether to stop, FreePath is a
 * second flag, and PorcentajeDisparo records the percentage of the key that last supplied the
 * values. Only the two flags are serialized. Interpolation keeps the stop off between keys, so it
 * triggers only when a key is reached.
 */
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public class StopSubkey : PropiedadObjetoPTW
{
    public bool EjecutarStop = true;
    public bool FreePath;
    public float PorcentajeDisparo;

    public StopSubkey()
    {
        this.TipoPropiedadObjeto = TipoPropiedadObjeto.StopSubkey;
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xmlext = new PTW_XML();


        xmlext.CrearNodo("EjecutarStop", EjecutarStop, true);
        xmlext.CrearNodo("FreePath", FreePath, true);

        // The built nodes are passed as the body of the Especifico node.
        return xmlext.CrearNodoFinal("Especifico", xmlext.XML);
    }


    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML xmlext = new PTW_XML(Nodo);

        // There is no guard for empty input. Absent nodes fall back to the default text given here
        // before buleano parses it.
        EjecutarStop = xmlext.Nodo("EjecutarStop", "", "true").buleano(false);
        FreePath = xmlext.Nodo("FreePath", "", "false").buleano(false);
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To,
        float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        StopSubkey Propiedad;

        Propiedad = this;

        StopSubkey IniciadorStop = (StopSubkey) From;
        StopSubkey DestinoStop = (StopSubkey) To;

        Propiedad.PorcentajeSegmento = this.PorcentajeSegmento;
        Propiedad.InterPolarSubkey = true;
        // To counts as reached when helperPTW.Porcentaje lies between 0.005 below and 0.002 above
        // To's percentage; with To at 0.4 that is 0.395 to 0.402. All values and the firing
        // position then come from To.
        if (DestinoStop.PorcentajeSegmento == helperPTW.Porcentaje ||
            (DestinoStop.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje &&
             DestinoStop.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje))
        {
            Propiedad.InterPolarSubkey = DestinoStop.InterPolarSubkey;
            Propiedad.EjecutarStop = DestinoStop.EjecutarStop;
            Propiedad.FreePath = DestinoStop.FreePath;
            Propiedad.enabled = DestinoStop.enabled;
            Propiedad.PorcentajeDisparo = DestinoStop.PorcentajeSegmento;
        }

        else if (PorcentajeSUBsegmento != 0)
        {
            // Mid-segment the stop is suppressed, and the firing position is kept from before.
            Propiedad.InterPolarSubkey = IniciadorStop.InterPolarSubkey;
            Propiedad.EjecutarStop = false;
            Propiedad.FreePath = IniciadorStop.FreePath;
            Propiedad.enabled = IniciadorStop.enabled;
        }
        else
        {
            // A fraction of exactly 0 means sitting on From, so From's own flag and position are
            // used.
            Propiedad.InterPolarSubkey = IniciadorStop.InterPolarSubkey;
            Propiedad.EjecutarStop = IniciadorStop.EjecutarStop;
            Propiedad.FreePath = IniciadorStop.FreePath;
            Propiedad.enabled = IniciadorStop.enabled;
            Propiedad.PorcentajeDisparo = IniciadorStop.PorcentajeSegmento;
        }

        return Propiedad;
    }
}
