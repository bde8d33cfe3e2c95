/*
 * Defines three queue message types that turn their payload into XML and back through PTW_XML.
 * Each ToXML first appends the base class XML, then its own short-tag nodes, and closes everything
 * in a Mensaje node. Each FromXML reads those tags back and returns the same instance.
 * MensajesMSQM builds these messages with the (SlotIndex, Tipo) constructor and then calls FromXML
 * on the stored XML.
 */
using PorralCore;
using System;
using System.Text;


public class MensajeCola_HelloServer : MensajeColaBase
{
    public ushort ClienteID;
    public long IDUsuario;
    public string NombreJugador;

    public MensajeCola_HelloServer(int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
    }

    public MensajeCola_HelloServer(ushort ClienteID, long IDUsuario, string NombreJugador, int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
        this.ClienteID = ClienteID;
        this.IDUsuario = IDUsuario;
        this.NombreJugador = NombreJugador;
    }
    /// <summary>
    /// Builds a new UsuarioActivoMetaverso from the three current fields on every read, so field
    /// changes show up in the next read.
    /// </summary>
    public UsuarioActivoMetaverso UsuarioActivoMetaverso { get { return new UsuarioActivoMetaverso(ClienteID, IDUsuario, NombreJugador); } }
   
   
    public override StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();
        TM.AppendXML(base.ToXML());
        TM.CrearNodo("CID", ClienteID, true);
        TM.CrearNodo("IDU", IDUsuario, true);
        TM.CrearNodo("NJ", NombreJugador, true);
        return TM.CrearNodoFinal("Mensaje", TM.XML);
    }

    override public MensajeColaBase FromXML(String xml)
    {
        PTW_XML TM = new PTW_XML(xml);
        // The number is cast to ushort, so the CID value must fit in 0–65535 for ClienteID to come
        // back unchanged.
        ClienteID = (ushort)TM.Nodo("CID").ToINT();
        IDUsuario = TM.Nodo("IDU").ToLong();
        NombreJugador = TM.Nodo("NJ");
        return this;
    }
}









public class MensajeCola_Log : MensajeColaBase
{
    public string Log;
    public TipoMensajeColaLOG TipoMensaje;
    public MensajeCola_Log(int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
    }

    public MensajeCola_Log(string LogMensaje, TipoMensajeColaLOG TipoMensaje, int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
        Tipo = TipoMensajesCola.Log;
        this.TipoMensaje = TipoMensaje;
        this.Log = LogMensaje;
    }
    public override StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();
        TM.AppendXML(base.ToXML());
        TM.CrearNodo("L", Log, true);
        TM.CrearNodo("TM", TipoMensaje.ToInt(), true);
        return TM.CrearNodoFinal("Mensaje", TM.XML);
    }

    override public MensajeColaBase FromXML(String xml)
    {
        PTW_XML TM = new PTW_XML(xml);
        Log = TM.Nodo("L").ToString();
        // TipoMensaje is stored as its integer and cast back here, so the member order of
        // TipoMensajeColaLOG fixes what each stored number means.
        TipoMensaje = (TipoMensajeColaLOG)TM.Nodo("TM").ToInt();
        return this;
    }
}


public class MensajeCola_DatosInstancia_To_Server : MensajeColaBase
{
    public MensajeDatosInstancia MensajeDatosInstancia;

    public MensajeCola_DatosInstancia_To_Server(int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
    }

    public MensajeCola_DatosInstancia_To_Server(MensajeDatosInstancia MensajeDatosInstancia, int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
        Tipo = TipoMensajesCola.DatosInstancia_To_Server;
        this.MensajeDatosInstancia = MensajeDatosInstancia;
    }
    public override StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();
        TM.AppendXML(base.ToXML());
        TM.CrearNodo("MDIS", MensajeDatosInstancia.ToXML(), true);
      
        return TM.CrearNodoFinal("Mensaje", TM.XML);
    }

    /// <summary>
    /// MensajeDatosInstancia is a struct field, so calling FromXML on it updates this message's own
    /// value in place. With the short constructor it starts at its default, with UsuariosActivos
    /// equal to 0.
    /// </summary>
    override public MensajeColaBase FromXML(String xml)
    {
        PTW_XML TM = new PTW_XML(xml);
        MensajeDatosInstancia.FromXML(TM.Nodo("MDIS"));
        return this;
    }
}
