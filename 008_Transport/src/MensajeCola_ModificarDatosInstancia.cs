/*
 * A queue message that carries a MetaversoInstanciaData. ToXML writes the base fields plus the
 * instance data under an MD node inside a Mensaje node, while FromXML passes the XML straight to
 * the base implementation and returns its result.
 */
using PorralCore;
using System;
using System.Text;


public class MensajeCola_ModificarDatosInstancia : MensajeColaBase
{
    public MetaversoInstanciaData InstanciaData;

    public MensajeCola_ModificarDatosInstancia(int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
    }

    public MensajeCola_ModificarDatosInstancia(MetaversoInstanciaData MetaversoInstanciaData_Nuevo, int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
        Tipo = TipoMensajesCola.ModificarDatosInstancia;
        this.InstanciaData = MetaversoInstanciaData_Nuevo;
    }
    public override StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();
        TM.AppendXML(base.ToXML());
        TM.CrearNodo("MD", this.InstanciaData.ToXML(), true);
        return TM.CrearNodoFinal("Mensaje", TM.XML);
    }

    override public MensajeColaBase FromXML(String xml)
    {
        return base.FromXML(xml);
    }
}
