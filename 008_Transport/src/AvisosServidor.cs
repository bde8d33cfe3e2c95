/*
 * Models server notices (invitations, text messages, new followers) and keeps them in a list that
 * merges new batches by notice ID. Each subclass constructor passes the receiver, sender, date, ID
 * and sender names to the AvisoServidor base constructor, then sets Tipo to its own kind.
 * Invitation and follower subclasses expose the sender ID under their own property name, which
 * reads and writes the base IDusuarioEnviaAviso field. AvisosServidor wraps a List<AvisoServidor>
 * marked for XML serialization; its count and indexer are hidden from it.
 */
using PorralCore;
using System;
using System.Collections.Generic;

[Serializable]
public class InvitacionRecibida : AvisoServidor
{
    /// <summary>
    /// Alias for the base sender field, so setting either one changes both.
    /// </summary>
    public string IDusuarioSolicitanteAmistad { get => IDusuarioEnviaAviso; set => IDusuarioEnviaAviso = value; }
    public InvitacionRecibida(string IDusuarioSolicitanteAmistad, string IDusuarioReceptor, DateTime Fecha, long IDAviso, string NombreUsuarioManda, string NombrePublicoManda) : base(IDusuarioReceptor, IDusuarioSolicitanteAmistad, Fecha, IDAviso, NombreUsuarioManda, NombrePublicoManda)
    {
        // The base constructor leaves Tipo at its default, so each subclass constructor must set
        // it.
        Tipo = TipoAvisoServidor.InviatacionRecibida;
        this.IDusuarioSolicitanteAmistad = IDusuarioSolicitanteAmistad;
    }
    /// <summary>
    /// The parameterless constructor does not set Tipo, so an instance built this way keeps the
    /// enum default until a value is assigned or deserialized.
    /// </summary>
    public InvitacionRecibida(): base()
    {
    }
}
[Serializable]
public class MensajeServidor : AvisoServidor
{
    [PTWXML_StringBase64]
    public string Mensaje = "";
    public MensajeServidor(string Mensaje, string IDusuarioReceptor, string IDUsuarioMandaMensaje, DateTime Fecha, long IDAviso , string NombreUsuarioManda, string NombrePublicoManda) : base(IDusuarioReceptor, IDUsuarioMandaMensaje, Fecha, IDAviso, NombreUsuarioManda, NombrePublicoManda)
    {
        Tipo = TipoAvisoServidor.MensajedelServidor;
       
        this.NombreUsuarioManda = NombreUsuarioManda;
        this.NombrePublicoManda = NombrePublicoManda;
        this.Mensaje = Mensaje;
    }
    public MensajeServidor():base()
    {
        // Unlike the other parameterless constructors, this one sets the type and stamps the
        // current local time.
        Tipo = TipoAvisoServidor.MensajedelServidor;
        Fecha = DateTime.Now;
    }
}

[Serializable]
public class FollowerAddicional : AvisoServidor
{
    public string IDusuarioFoller { get => IDusuarioEnviaAviso; set => IDusuarioEnviaAviso = value; }
    public FollowerAddicional(string IDusuarioFoller, string IDusuarioReceptor, DateTime Fecha, long IDAviso, string NombreUsuarioManda, string NombrePublicoManda) : base(IDusuarioReceptor, IDusuarioFoller, Fecha, IDAviso, NombreUsuarioManda, NombrePublicoManda)
    {
        Tipo = TipoAvisoServidor.FollowerAdicional;
        this.IDusuarioFoller = IDusuarioFoller;
    }
    public FollowerAddicional() : base()
    {
    }
}
/// <summary>
/// Clase generica de la que preceden los mensajes del servidor
/// </summary>
[Serializable]
public class AvisoServidor
{
    /// <summary>
    /// Siempre hay que informarlo en la clase que hereda esto
    /// </summary>
    public TipoAvisoServidor Tipo;
    /// <summary>
    /// Por si acaso en una base de datos metemos todos los avisos, asi que este id es solo para la base de datos
    /// </summary>
    public string IDusuarioReceptor;
    public string IDusuarioEnviaAviso = "";
    public string NombreUsuarioManda = "";
    public string NombrePublicoManda = "";
    public DateTime Fecha;
    public long IDAviso;

    public string NombreUsuarioyPublico
    {
        get
        {
            // With an empty public name only the user name is shown; otherwise, for example,
            // "user1" and "Player One" give "user1 (Player One)".
            if (NombrePublicoManda != "")
                return NombreUsuarioManda + " (" + NombrePublicoManda + ")";
            return NombreUsuarioManda;
        }
    }
    public bool Historico;
    /// <summary>
    /// Only code in the same assembly can change the selection mark.
    /// </summary>
    public bool Selected { get; internal set; }

    public AvisoServidor(string IDusuarioReceptor, string IDusuarioEnviaAviso, DateTime Fecha, long IDAviso, string NombreUsuarioManda, string NombrePublicoManda)
    {
        this.IDusuarioReceptor = IDusuarioReceptor;
        this.IDusuarioEnviaAviso = IDusuarioEnviaAviso;
        this.Fecha = Fecha;
        this.IDAviso = IDAviso;
        this.NombrePublicoManda = NombrePublicoManda;
        this.NombreUsuarioManda=NombreUsuarioManda;
    }
    public AvisoServidor() { }

}

public class AvisosServidor
{

  
    [PTWXML_SerializeInXML]
    List<AvisoServidor> Avisos = new List<AvisoServidor>();

    [PTWXML_HideField]
    public int Count => Avisos.Count;

    [PTWXML_HideField]
    public AvisoServidor this[int i]
    {
        get { return Avisos[i]; }
        set
        {
            Avisos[i] = value;
        }
    }
 
    internal void Dispose()
    {
        Avisos.Clear();
    }

    public void AddAviso(AvisoServidor Aviso)
    {
        Avisos.Add(Aviso);
    }
    internal void AddRange(AvisosServidor Nuevosavisos)
    {
  
        // The count is read once before the loop, and a notice is added only when no stored notice
        // has the same IDAviso. The check also sees notices added earlier in this call, so two
        // entries with ID 7 in one batch add only the first.
        for (int i = Nuevosavisos.Count, c = 0; c < i; c++)
        {
            long IdAviso = Nuevosavisos[c].IDAviso;
            if (Avisos.FindIndex((AvisoServidor q) => q.IDAviso == IdAviso) == -1)
                Avisos.Add(Nuevosavisos[c]);
        }
    }

    public void LoadAvisosFromDB(string IDusuario, bool Historico, string index, string numelementos)
    {
    }

    internal void RemoveAviso(AvisoServidor avisoServidor)
    {
        // Removes by reference equality, since AvisoServidor does not override Equals.
        Avisos.Remove(avisoServidor);
    }

    internal AvisoServidor DameAviso(int dataIndex)
    {
        return Avisos[dataIndex];
    }
}
