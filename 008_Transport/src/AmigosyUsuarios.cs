/*
 * Holds social profile data and user lists and converts them to and from XML through PTW_XML.
 * ProfileIconData carries one profile with its follower statistics and lobby link. Usuario and its
 * subclasses Amigo, Following and Follower each wrap a ProfileIconData plus an ID and a date.
 * Usuarios keeps a list of these entries, and when parsing it reads each Amigo node's own Tipo to
 * decide which subclass to build. The subclasses mostly differ in the XML tags they read and in
 * the Tipo their constructors set.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class EstadisticasFollowers
{
    public int Seguidores;
    public int Siguiendo;
    public int Amigos;
}

[Serializable]
public class ProfileIconData
{
    // No se graba
    public bool ConectadoaLobby
    {
        // True only when Lobby is non-null and its IDLobby_IDInstancia is neither null nor empty.
        get
        {
            if (Lobby != null)
            {
                if (Lobby.IDLobby_IDInstancia != "" && Lobby.IDLobby_IDInstancia != null) return true;
                return false;
            }
            return false;
        }
    }
    public string IDusuario;
    public bool SoyYo;
    public EstadoAceptacionAmistad EstadoAmistad;
    public string IDSIX = "";
    public string NombreUsuario = "";
    public string NombrePublico = "";
    public string IDusuarioCreadordelSIX = "";
    public bool Siguiendole;
    /// <summary>
    /// AvisosPendientesServidor is neither written by ToXML nor read by FromXML, so it does not
    /// survive a round trip.
    /// </summary>
    public int AvisosPendientesServidor;
    public EstadisticasFollowers Estadisticas = new EstadisticasFollowers();
    public LobbyConexion Lobby = new LobbyConexion();
  

    /// <summary>
    /// Reads each field from the tag of the same name, except EstadoAmistad, which comes from the
    /// EsAmigo tag as an integer cast to EstadoAceptacionAmistad. Estadisticas and Lobby are each
    /// handed their own sub-node.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML_Temporal = new PTW_XML(xml);
     
        IDusuario = XML_Temporal.Nodo("IDusuario");
        SoyYo = XML_Temporal.Nodo("SoyYo").ToBool();
        EstadoAmistad = (EstadoAceptacionAmistad)XML_Temporal.Nodo("EsAmigo").ToInt();
        IDSIX = XML_Temporal.Nodo("IDSIX");
        NombreUsuario = XML_Temporal.Nodo("NombreUsuario");
        NombrePublico = XML_Temporal.Nodo("NombrePublico");
        IDusuarioCreadordelSIX = XML_Temporal.Nodo("IDusuarioCreadordelSIX");
        Siguiendole = XML_Temporal.Nodo("Siguiendole").toBool();

        Estadisticas.FromXML(XML_Temporal.Nodo("Estadisticas"));


        Lobby.FromXML(XML_Temporal.Nodo("Lobby"));
    }
    /// <summary>
    /// Writes the same tags that FromXML reads, so a ToXML then FromXML round trip keeps every
    /// field listed there. The whole set is closed in a ProfileIconData node.
    /// </summary>
    public StringBuilder ToXML()
    {        
        PTW_XML XML_Temporal = new PTW_XML();

        XML_Temporal.CrearNodo("IDusuario", IDusuario, true);
        XML_Temporal.CrearNodo("SoyYo", SoyYo, true);
        XML_Temporal.CrearNodo("EsAmigo", EstadoAmistad.ToInt(), true);
        XML_Temporal.CrearNodo("IDSIX", IDSIX, true);
        XML_Temporal.CrearNodo("NombreUsuario", NombreUsuario, true);
        XML_Temporal.CrearNodo("NombrePublico", NombrePublico, true);
        XML_Temporal.CrearNodo("IDusuarioCreadordelSIX", IDusuarioCreadordelSIX, true);
        XML_Temporal.CrearNodo("Siguiendole", Siguiendole, true);
        XML_Temporal.CrearNodo("Estadisticas", Estadisticas.ToXML(), true);
        XML_Temporal.CrearNodo("Lobby", Lobby.ToXML(), true);
        return XML_Temporal.CrearNodoFinal("ProfileIconData", XML_Temporal.XML);
    }

    public void ClearAvisosServidor()
    {

    }
}






/// <summary>
/// Keeps a list of Usuario entries together with the PanelUsuarioTab it represents. FromXML
/// replaces that tab value from the XML's outer Tipo node.
/// </summary>
public class Usuarios
{
    public PanelUsuarioTab PanelUsuarioTab;
    public List<Usuario> Lista = new List<Usuario>();

    public Usuarios(PanelUsuarioTab PanelUsuarioTab)
    {
        this.PanelUsuarioTab = PanelUsuarioTab;
    }

    /// <summary>
    /// Appends only entries whose IDUsuario is not yet in Lista. The check runs against the growing
    /// list, so a duplicate inside usuariosAdd is also added only once. Example: Lista {5} plus {5,
    /// 7, 7} gives {5, 7}. Entries are added by reference.
    /// </summary>
    internal void AddRange(Usuarios usuariosAdd)
    {
        int n = usuariosAdd.Lista.Count;
        for (int i = 0; i < n; i++)
        {
            Usuario TMP = usuariosAdd.Lista[i];
            if (Lista.FindIndex(q => q.IDUsuario == TMP.IDUsuario) == -1)
            {
                Lista.Add(TMP);
            }
        }
    }

    /// <summary>
    /// Converts with Convert.ToDecimal, so a non-numeric string throws FormatException before any
    /// lookup.
    /// </summary>
    public bool ExisteSolitiudEnviadaoRecibida(string Idusario)
    {
        return ExisteSolitiudEnviadaoRecibida(Convert.ToDecimal(Idusario));
    }

    /// <summary>
    /// Returns true when any entry has this ID. Each long IDUsuario is converted to decimal for the
    /// comparison.
    /// </summary>
    public bool ExisteSolitiudEnviadaoRecibida(decimal Idusuario)
    {
        if (Lista.Find(e => e.IDUsuario == Idusuario) != null)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Unlike AddRange, this adds the entry without checking for an existing ID.
    /// </summary>
    public void Add(Usuario Amigo)
    {
        Lista.Add(Amigo);
    }

    public void Clear()
    {
        Lista.Clear();
    }

    public int Count
    {
        get
        {
            return Lista.Count;
        }
    }

    /// <summary>
    /// With BorrarListaAnterior false, parsed entries are appended to the current ones without the
    /// duplicate check that AddRange applies. The first Amigo node is read before the loop, and
    /// each later one is read only after the current one is handled, until the reader reports EOF.
    /// </summary>
    public void FromXML(string XML1, bool BorrarListaAnterior = true)
    {
        if (BorrarListaAnterior)
        {
            Lista.Clear();
        }

        PTW_XML N = new PTW_XML();
        N.XML = new StringBuilder(XML1);
        PanelUsuarioTab = (PanelUsuarioTab)N.Nodo("Tipo").ToInt();
        string nodo = N.Nodo("Amigo");
        while (!N.EOF)
        {
            // The entry's own Tipo node picks the subclass. Both Amigos and AmigosPendiente become
            // Amigo, and a value that matches no case is skipped without error.
            switch (Dametipo(nodo))
            {
                case global::PanelUsuarioTab.Amigos:
                case global::PanelUsuarioTab.AmigosPendiente:
                    Amigo A = new Amigo("");
                    A.FromXML(nodo);
                    Lista.Add(A);
                    break;
                case global::PanelUsuarioTab.Following:
                    Following FO = new Following("");
                    FO.FromXML(nodo);
                    Lista.Add(FO);
                    break;
                case global::PanelUsuarioTab.Followers:
                    Follower F = new Follower("");
                    F.FromXML(nodo);
                    Lista.Add(F);
                    break;
                case global::PanelUsuarioTab.Usuarios:
                    Usuario TMPUSUARIO = new Usuario("");
                    TMPUSUARIO.FromXML(nodo);
                    Lista.Add(TMPUSUARIO);
                    break;
            }
            nodo = N.Nodo("Amigo");
        }
    }

    /// <summary>
    /// Parses the given entry fragment with a fresh PTW_XML, so the Tipo it returns is the one
    /// inside that entry.
    /// </summary>
    public PanelUsuarioTab Dametipo(string xml)
    {
        return (PanelUsuarioTab)new PTW_XML(xml).Nodo("Tipo").ToInt();
    }

    /// <summary>
    /// Writes the list's Tipo followed by each entry's XML into one buffer and wraps it in an
    /// Amigos node, the shape FromXML reads back.
    /// </summary>
    public StringBuilder ToXML()
    {

        PTW_XML N = new PTW_XML();

        StringBuilder Temporal = new StringBuilder("");
        N.CrearNodo("Tipo", this.PanelUsuarioTab.ToInt(), true);
        for (int i = 0; i < Lista.Count; i++)
        {
            N.XML.Append(Lista[i].ToXML());
        }

        return N.CrearNodo("Amigos", N.XML);

    }

    /// <summary>
    /// Indexes Lista directly, so any i outside 0..Count-1 throws ArgumentOutOfRangeException.
    /// </summary>
    public Usuario DameAmigo(int i)
    {
        return Lista[i];
    }

}


[System.Serializable]
public class Follower : Usuario
{
    /// <summary>
    /// Alias for the base Fecha, so setting either one changes both.
    /// </summary>
    public DateTime FechaInicioSeguimiento
    {
        get
        {
            return Fecha;
        }

        set
        {
            Fecha = value;
        }
    }
    public Follower(string IDUsuarioSolicitante) : base(IDUsuarioSolicitante)
    {
        Tipo = PanelUsuarioTab.Followers;
    }
    override public StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();

        return TM.CrearNodo("Amigo", TM.XML);
    }

    /// <summary>
    /// Returns false and changes nothing for "0" or an empty string. Otherwise it reads IDUsuario
    /// and Fecha tags, which differ in case from the idusuario and fechaalta tags that the base
    /// Usuario reads.
    /// </summary>
    internal override bool FromXML(string p)
    {
        if (p != "0" && p != "")
        {
            PTW_XML N = new PTW_XML();
            N.XML = new StringBuilder(p);
            IDUsuario = N.Nodo("IDUsuario").ToLong();
            FechaInicioSeguimiento = N.Nodo("Fecha").ToDateTime();
            ProfileIconData.FromXML(N.Nodo("ProfileIconData"));
            return true;

        }
        return false;
    }
}



[System.Serializable]
public class Following : Usuario
{
    /// <summary>
    /// Alias for the base Fecha, so setting either one changes both.
    /// </summary>
    public DateTime FechaInicioSeguimiento
    {
        get
        {
            return Fecha;
        }

        set
        {
            Fecha = value;
        }
    }
    public Following(string IDUsuarioSolicitante) : base(IDUsuarioSolicitante)
    {
        Tipo = PanelUsuarioTab.Following;
    }
    override public StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();

        return TM.CrearNodo("Amigo", TM.XML);
    }

    /// <summary>
    /// Same tags and same "0" or empty-string rule as Follower.FromXML.
    /// </summary>
    internal override bool FromXML(string p)
    {
        if (p != "0" && p != "")
        {
            PTW_XML N = new PTW_XML();
            N.XML = new StringBuilder(p);
            IDUsuario = N.Nodo("IDUsuario").ToLong();
            FechaInicioSeguimiento = N.Nodo("Fecha").ToDateTime();
            ProfileIconData.FromXML(N.Nodo("ProfileIconData"));
            return true;

        }
        return false;
    }
}

[System.Serializable]
public class Amigo : Usuario
{
    /// <summary>
    /// FechaSolicitudAmistad and IDAmigo are aliases for the base Fecha and IDUsuario, so
    /// FechaAceptacion is the only value Amigo stores beyond the base fields.
    /// </summary>
    public DateTime FechaSolicitudAmistad
    {
        get { return Fecha; }
        set { Fecha = value; }
    }
    public DateTime FechaAceptacion;

    public long IDAmigo
    {
        get { return IDUsuario; }
        set { IDUsuario = value; }
    }

    public Amigo(string IDUsuarioSolicitante) : base(IDUsuarioSolicitante)
    {
        Tipo = PanelUsuarioTab.Amigos;
    }
    override public StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();

        return TM.CrearNodo("Amigo", TM.XML);
    }

    /// <summary>
    /// Reads the ID from the Idamigo tag instead of the base idusuario tag, and reads both dates.
    /// Input of "0" or an empty string returns false with no change.
    /// </summary>
    internal override bool FromXML(string p)
    {
        if (p != "0" && p != "")
        {
            PTW_XML N = new PTW_XML();
            N.XML = new StringBuilder(p);
            IDAmigo = N.Nodo("Idamigo").ToLong();
            FechaAceptacion = N.Nodo("FechaAceptacion").ToDateTime();
            FechaSolicitudAmistad = N.Nodo("FechaSolicitudAmistad").ToDateTime();            
            ProfileIconData.FromXML(N.Nodo("ProfileIconData"));
            return true;

        }
        return false;
    }
}


[System.Serializable]
public class Usuario
{
    public long IDUsuario;
    public string Nombre = "";
    /// <summary>
    /// When ProfileIconData is present, returns NombreUsuario colored black at 0.78 alpha followed
    /// by " (NombrePublico)" at 0.5 alpha. If NombrePublico is empty, it returns NombreUsuario
    /// alone in solid black. For example, "ana" and "Ana P" give "ana" then " (Ana P)". Nombre is
    /// used only when ProfileIconData is null.
    /// </summary>
    public string NombreUsuarioyPublico
    {
        get
        {
            if (ProfileIconData != null)
            {
                if (ProfileIconData.NombrePublico != "")
                    return ProfileIconData.NombreUsuario.TostringWithColor(new Color(0f, 0f, 0f, .78f)) + (" (" + ProfileIconData.NombrePublico + ")").TostringWithColor(new Color(0, 0, 0, 0.5f));
                else
                    return ProfileIconData.NombreUsuario.TostringWithColor(Color.black);
            }
            return Nombre;

        }
    }

    public string IDusuarioSolicitante;
    public DateTime Fecha;
    public PanelUsuarioTab Tipo = PanelUsuarioTab.Usuarios;
    public bool Selected;
    public ProfileIconData ProfileIconData = new ProfileIconData();


    /// <summary>
    /// Sets Tipo to Usuarios; subclass constructors run after this and overwrite it.
    /// </summary>
    public Usuario(string IDusuarioSolicitante)
    {
        this.IDusuarioSolicitante = IDusuarioSolicitante;
        Tipo = PanelUsuarioTab.Usuarios;
    }
    virtual public StringBuilder ToXML()
    {
        PTW_XML TM = new PTW_XML();

        return TM.CrearNodo("Amigo", TM.XML);
    }

    /// <summary>
    /// Reads the lowercase idusuario and fechaalta tags. Input of "0" or an empty string returns
    /// false and leaves every field unchanged.
    /// </summary>
    virtual internal bool FromXML(string p)
    {
        if (p != "0" && p != "")
        {
            PTW_XML N = new PTW_XML();
            N.XML = new StringBuilder(p);
            IDUsuario = N.Nodo("idusuario").ToLong();
            Fecha = N.Nodo("fechaalta").ToDateTime();            
            ProfileIconData.FromXML(N.Nodo("ProfileIconData"));
            return true;

        }
        return false;
    }

}
