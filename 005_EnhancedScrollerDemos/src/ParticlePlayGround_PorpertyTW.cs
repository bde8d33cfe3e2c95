/*
 * Stop trigger for a particle playground keyframe. EjecutarStop and FreePath are serialized under
 * "Especifico". PorcentajeDisparo is not serialized; it is only written during interpolation, with
 * the percentage of the key whose values were taken. Between keys the stop flag is held off, so it
 * fires only at a key.
 */
using System;
using System.Text;
using SolvotoCore;
using UnityEngine;
using Object = UnityEngine.Object;

public class ParticlePlayGround_PorpertyTW : PropiedadObjetoPTW
{
    public bool EjecutarStop = true;
    public bool FreePath;
    public float PorcentajeDisparo;

    public ParticlePlayGround_PorpertyTW()
    {
        this.TipoPropiedadObjeto = TipoPropiedadObjeto.ParticlePlayGround;
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xmlext = new PTW_XML();


        xmlext.CrearNodo("EjecutarStop", EjecutarStop, true);
        xmlext.CrearNodo("FreePath", FreePath, true);

        // The second argument passes the nodes just built as the content of Especifico.
        return xmlext.CrearNodoFinal("Especifico", xmlext.XML);
    }


    public override void Especifico_FromXML(string Nodo)
    {
        PTW_XML xmlext = new PTW_XML(Nodo);

        // There is no guard for empty input. A missing node yields the default text given here,
        // which buleano then parses.
        EjecutarStop = xmlext.Nodo("EjecutarStop", "", "true").buleano(false);
        FreePath = xmlext.Nodo("FreePath", "", "false").buleano(false);
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To,
        float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        ParticlePlayGround_PorpertyTW Propiedad;

        Propiedad = this;

        ParticlePlayGround_PorpertyTW IniciadorStop = (ParticlePlayGround_PorpertyTW) From;
        ParticlePlayGround_PorpertyTW DestinoStop = (ParticlePlayGround_PorpertyTW) To;

        Propiedad.PorcentajeSegmento = this.PorcentajeSegmento;
        Propiedad.InterPolarSubkey = true;
        // Inside To's window, from 0.005 below to 0.002 above its percentage, every value comes
        // from To, and PorcentajeDisparo records To's position.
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
            // Between keys EjecutarStop is forced false and PorcentajeDisparo is left as it was,
            // so the stop cannot fire mid-segment.
            Propiedad.InterPolarSubkey = IniciadorStop.InterPolarSubkey;
            Propiedad.EjecutarStop = false;
            Propiedad.FreePath = IniciadorStop.FreePath;
            Propiedad.enabled = IniciadorStop.enabled;
        }
        else
        {
            // At a sub-segment of exactly 0 the From key applies, with its own stop flag and
            // position.
            Propiedad.InterPolarSubkey = IniciadorStop.InterPolarSubkey;
            Propiedad.EjecutarStop = IniciadorStop.EjecutarStop;
            Propiedad.FreePath = IniciadorStop.FreePath;
            Propiedad.enabled = IniciadorStop.enabled;
            Propiedad.PorcentajeDisparo = IniciadorStop.PorcentajeSegmento;
        }

        return Propiedad;
    }
}
