/*
 * Describes a metaverse, its regions and running instances, and the queue messages passed between
 * the server and the instance processes. MeetusVerseData derives server count and cost from its
 * user limits, keeps its per-instance data in an embedded MetaversoInstanciaData and can produce a
 * LobbyConexion. MeetusVerseInstancia tracks one instance's process, CPU use and active users,
 * which NetHelloRecibido and NetGoodBayRecibido update. Messages serialize a common header of
 * type, date and slot. MensajeColaBase.FromXML reads that header and builds the matching subclass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using PorralCore;
using static PorralCore.objectExtensions;
[System.Serializable]
public class MeetusVerseData
{
    public long IDMetaverso;
    public long IDSIX1;
    /// <summary>
    /// Defaults to -1 and is round-tripped through the IDP node.
    /// </summary>
    public long IDPublicador = -1;
    public long IDCreador;
    /// <summary>
    /// The name and the per-instance user limit live inside the MetaversoInstanciaData struct field
    /// and are changed there in place.
    /// </summary>
    public string Nombre { get { return MetaversoInstanciaData.NombreMetaverso; } set { MetaversoInstanciaData.NombreMetaverso = value; } }
    public MeetUsVerses_Regiones Regiones;
    public LogsServer LogServer;
    public bool Activo;
    /// <summary>
    /// Always the same as ServidoresNecesarios.
    /// </summary>
    public int InstanciasMaximas
    {
        get
        {
            return ServidoresNecesarios;
        }
    }
    public int UsuariosMaximosporInstancia { get { return MetaversoInstanciaData.UsuariosMaximos; } set { MetaversoInstanciaData.UsuariosMaximos = value; } }
    public int UsuariosMaximosTotales;
    /// <summary>
    /// Rounds up: 120 total users at 50 per instance gives 2.4, so 3 servers; the double division
    /// does not throw when the per-instance limit is 0.
    /// </summary>
    public int ServidoresNecesarios { get { return objectExtensions.ToInt(Math.Ceiling((double)UsuariosMaximosTotales / (double)UsuariosMaximosporInstancia)); } }
    public float PrecioPorServidor = 100;
    /// <summary>
    /// With 3 servers at the default price of 100, each region costs 300, and two regions cost 600
    /// in total.
    /// </summary>
    public float CosteTotalPorRegion { get { return ServidoresNecesarios * PrecioPorServidor; } }
    /// <summary>
    /// Both region properties throw while Regiones.Items is null, as it is after the parameterless
    /// constructor until FromXML runs.
    /// </summary>
    public int TotalRegiones { get { return Regiones.Count; } }
    public float CosteTotal { get { return Regiones.Count * CosteTotalPorRegion; } }
    public MetaversoInstanciaData MetaversoInstanciaData;
    
    /// <summary>
    /// Leaves LogServer.Log, Regiones.Items and the embedded ConectMetaverse null; FromXML fills
    /// the regions and the connection, and log adds create their list lazily.
    /// </summary>
    public MeetusVerseData()
    {

    }
    public MeetusVerseData(long IDMetaverso, long IDSIX1, long IDCreador, string Nombre, int UsuariosPorInstancia, MeetUsVerses_Regiones Regiones, bool Activo)
    {
        this.IDMetaverso = IDMetaverso;
        this.IDSIX1 = IDSIX1;
        this.IDCreador = IDCreador;
        this.Nombre = Nombre;
        this.UsuariosMaximosporInstancia = UsuariosPorInstancia;
        this.Regiones = Regiones;
        // The parameterless struct constructor leaves the log list null; LogsServer.Add creates it
        // on first use.
        LogServer = new LogsServer();
        this.Activo = Activo;
    }

    /// <summary>
    /// Copies the instance ID as a decimal string, plus the connection IP and port, and throws if
    /// ConectMetaverse is null. The host is fixed at -1, and Fecha comes from the LobbyConexion
    /// constructor.
    /// </summary>
    public LobbyConexion ToLobbyConexion()
    {
        return new LobbyConexion()
        {
            IDLobby_IDInstancia = this.MetaversoInstanciaData.IDInstancia.ToString(),
            IdusuarioHost = "-1",
            IDusuarioCreador = IDCreador.ToString(),
            IP = this.MetaversoInstanciaData.ConectMetaverse.IP,
            Puerto = this.MetaversoInstanciaData.ConectMetaverse.PuertoBase.ToString(),
            IDSIX = IDSIX1.ToString(),
            MetaversoPublico = true
        };
    }

    internal void LogMetaverseAdd(string Mensaje, TipoMensajeLog Tipo)
    {
        LogServer.Add(Mensaje, Tipo);
    }

    /// <summary>
    /// The log is not written. Regiones.ToXML runs on the field itself, so an empty region list is
    /// filled with España in this object as well as in the output.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("ID", IDMetaverso, true);
        xml.CrearNodo("IDS1", IDSIX1, true);
        xml.CrearNodo("IDP", IDPublicador, true);
        xml.CrearNodo("IDC", IDCreador, true);
        xml.CrearNodo("N", Nombre, true);
        xml.CrearNodo("A", Activo, true);
        // The per-instance limit is persisted here as UMPI, since the embedded
        // MetaversoInstanciaData writes no limit node of its own.
        xml.CrearNodo("UMPI", UsuariosMaximosporInstancia, true);
        xml.CrearNodo("UMT", UsuariosMaximosTotales, true);
        xml.CrearNodo("PPS", PrecioPorServidor, true);
        xml.XML.Append(Regiones.ToXML());
        xml.AppendXML(this.MetaversoInstanciaData.ToXML());
        return xml.CrearNodoFinal("MVD", xml.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        IDMetaverso = mimenix_XML.Nodo("ID").ToLong();
        IDSIX1 = mimenix_XML.Nodo("IDS1").ToLong();
        IDPublicador = mimenix_XML.Nodo("IDP").ToLong();
        IDCreador = mimenix_XML.Nodo("IDC").ToLong();
        // Nombre is set again from the MIDat node below, so the N node inside MIDat wins; the
        // limit read from UMPI survives because that FromXML does not touch it.
        Nombre = mimenix_XML.Nodo("N");
        Activo = mimenix_XML.Nodo("A").toBool();
        UsuariosMaximosporInstancia = mimenix_XML.Nodo("UMPI").ToINT();
        UsuariosMaximosTotales = mimenix_XML.Nodo("UMT").ToINT();
        PrecioPorServidor = mimenix_XML.Nodo("PPS").ToFloat();
        Regiones.FromXML(mimenix_XML.Nodo("Regs"));

        this.MetaversoInstanciaData.FromXML(mimenix_XML.Nodo("MIDat"));
    }
}
/// <summary>
/// Regions are stored in XML as their integer values, so reordering or inserting members changes
/// what saved data means.
/// </summary>
public enum RegionesMetaversos
{
    España,
    USA,
    China,
    Russia,
    Vietnam,
    Chile,
    Rumania,
    Japon,
    Francia,
    Turquia,
    Suecia,
    Alemania,
    Portugal
}
/// <summary>
/// A default struct has Items null, so Count, the indexer, Add and Clear throw until the bool
/// constructor, ToXML or FromXML creates the list. Add skips duplicates, but FromXML does not.
/// </summary>
public struct MeetUsVerses_Regiones
{
    public List<RegionesMetaversos> Items;
    public int Count
    {
        get
        {
            return Items.Count;
        }
    }
    public RegionesMetaversos this[int index]
    {
        get
        {
            return Items[index];
        }
    }
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        // An empty or missing list is replaced by one holding only España, so at least one Reg
        // node is always written.
        if (Items == null || Items.Count == 0)
        {
            Items = new List<RegionesMetaversos>();
            Items.Add(RegionesMetaversos.España);
        }
        int cc = Items.Count;
        for (int i = 0; i < cc; i++)
        {
            xml.CrearNodo("Reg", (int)Items[i], true);
        }
        return xml.CrearNodoFinal("Regs", xml.XML);
    }
    public void FromXML(string xml)
    {
        // Reuses the list when present but clears it first, so the result holds only the regions
        // in this XML.
        if (Items == null)
        {
            Items = new List<RegionesMetaversos>();
        }
        else
        {
            Items.Clear();
        }
        PTW_XML mimenix_XML = new PTW_XML(xml);
        xml = mimenix_XML.Nodo("Reg");
        while (!mimenix_XML.EOF)
        {
            Items.Add((RegionesMetaversos)xml.ToINT());
            xml = mimenix_XML.Nodo("Reg");
        }
    }
    public void Add(RegionesMetaversos i)
    {
        if (!Items.Contains(i))
        {
            Items.Add(i);
        }
    }
    public void Clear()
    {
        this.Items.Clear();
    }
    /// <summary>
    /// The flag is not read; any value gives an empty list.
    /// </summary>
    public MeetUsVerses_Regiones(bool CrearRegionesList)
    {
        Items = new List<RegionesMetaversos>();
    }

}
/// <summary>
/// Runtime view of one instance: its data, the process hosting it and the users connected to it.
/// </summary>
public class MeetusVerseInstancia
{
    public MetaversoInstanciaData MetaversoInstanciaData;
    public UsuariosActivosMetaverso UsuariosActivos = new UsuariosActivosMetaverso();
    public string NombreInstancia;
    public string UsuariosActivosStr
    {
        get
        {
            return MetaversoInstanciaData.UsuariosActivos.ToString() + "/" + MetaversoInstanciaData.MetaversoInstanciaEstadisticas.UsuariosActivos.ToString();
        }
    }
    public Process process;
    public int SlotIndex;

    public MeetusVerseInstancia(MetaversoInstanciaData MetaversoInstanciaData, Process Proceso, string NombreInstancia, int SlotIndex)
    {
        this.MetaversoInstanciaData = MetaversoInstanciaData;
        this.process = Proceso;
        // The slot number is appended to the display name, so Lobby with slot 2 becomes Lobby 2.
        this.NombreInstancia = NombreInstancia + " " + SlotIndex.ToString();
        this.SlotIndex = SlotIndex;
    }

    public MeetusVerseInstancia()
    {
    }

    /// <summary>
    /// A missing process counts as active; otherwise the process must be responding and not have
    /// exited, and any exception while querying it gives false.
    /// </summary>
    public bool ProcesoActivo
    {
        get
        {
            try
            {
                if (process != null)
                {
                    return process.Responding && process.HasExited == false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Time since the process started; with no process the result is about zero.
    /// </summary>
    public TimeSpan TiempoActivo
    {
        get
        {
            if (process != null)
            {
                return DateTime.Now - process.StartTime;
            }
            return DateTime.Now - DateTime.Now;
        }
    }

    private long LastPorcentajeUsoCPUCall;
    private long UserProcessorTime0;
    public float PorcentajeUsoCPU;

    /// <summary>
    /// Ratio of user CPU ticks to wall-clock ticks since the previous call: 50 ms of CPU over 1000
    /// ms gives 0.05, a fraction rather than a percentage, and it can exceed 1 across several
    /// cores. The first call measures from tick zero, and a null process throws.
    /// </summary>
    public void UpdatePorcentajeUso()
    {
        var currCpuCall = DateTime.Now.Ticks;
        var deltaCalls = (float)(currCpuCall - LastPorcentajeUsoCPUCall);
        var currUsage = process.UserProcessorTime.Ticks;
        var deltaCpu = (float)(currUsage - UserProcessorTime0);
        // When CPU time has not changed, the result is 0 and no division takes place.
        var cpuPercentage = deltaCpu != 0 ? deltaCpu / deltaCalls : 0;
        this.LastPorcentajeUsoCPUCall = currCpuCall;
        this.UserProcessorTime0 = currUsage;
        this.PorcentajeUsoCPU = cpuPercentage;
    }

    /// <summary>
    /// Counts user-mode CPU time only; with no process the result is about zero.
    /// </summary>
    public TimeSpan TiempoUsoCPU
    {
        get
        {
            if (process != null)
            {
                return process.UserProcessorTime;
            }
            return DateTime.Now - DateTime.Now;
        }
    }

    /// <summary>
    /// Only the instance data, name and slot are written; the process, users and CPU figures are
    /// not.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.AppendXML(this.MetaversoInstanciaData.ToXML());
        xml.CrearNodo("NombreInstancia", NombreInstancia, true);
        xml.CrearNodo("SlotIndex", SlotIndex, true);
        return xml.CrearNodoFinal("MeetusVerseInstancia", xml.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        // Starts from a fresh struct, so any previous instance data is discarded before the MIDat
        // node is read.
        this.MetaversoInstanciaData = new MetaversoInstanciaData();
        this.MetaversoInstanciaData.FromXML(mimenix_XML.Nodo("MIDat"));
        NombreInstancia = mimenix_XML.Nodo("NombreInstancia");

        SlotIndex = mimenix_XML.Nodo("SlotIndex").ToInt();
    }

    /// <summary>
    /// Adds the user, or replaces the entry with the same IDUsuario.
    /// </summary>
    internal void NetHelloRecibido(MensajeCola_HelloServer hello)
    {
        UsuariosActivos.Add(hello.UsuarioActivoMetaverso);
    }

    /// <summary>
    /// Removes by IDUsuario only; client ID and name are not compared.
    /// </summary>
    internal void NetGoodBayRecibido(MensajeCola_GoodBayServer goodbay)
    {
        UsuariosActivos.Remove(goodbay.UsuarioActivoMetaverso);
    }
}
/// <summary>
/// Generic queue envelope that carries its payload as an XML string under short tags.
/// </summary>
public struct MensajeCola
{
    public long ID;
    public TipoMensajesCola Tipo;
    public int SlotIndex;
    public DateTime Time;
    public string XML;
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        // The ID node gets a freshly generated key rather than the ID field, so each call to ToXML
        // writes a different ID.
        xml.CrearNodo("ID", PTW_XML.DameKeyNumerica_SuperFast_Int64(), true);
        xml.CrearNodo("T", Tipo.ToInt(), true);
        xml.CrearNodo("II", SlotIndex, true);
        xml.CrearNodo("Time", Time, true);
        xml.CrearNodo("XML", XML, true);

        return xml.CrearNodoFinal("MC", xml.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        ID = mimenix_XML.Nodo("ID").ToLong();
        Tipo = (TipoMensajesCola)mimenix_XML.Nodo("T").ToINT();
        SlotIndex = mimenix_XML.Nodo("II").ToINT();
        Time = mimenix_XML.Nodo("Time").ToDateTime();
        XML = mimenix_XML.Nodo("XML");
    }
}
/// <summary>
/// Base of the typed queue messages; holds the type, creation time and slot that all of them share.
/// </summary>
public class MensajeColaBase
{
    public TipoMensajesCola Tipo;
    public int SlotIndex;
    public DateTime Date = DateTime.Now;
    public MensajeColaBase(int SlotIndex, TipoMensajesCola Tipo)
    {        
        this.Tipo = Tipo;
        this.SlotIndex = SlotIndex;
    }
    /// <summary>
    /// Returns the header nodes without a root; each subclass appends its own nodes and wraps the
    /// result in a Mensaje node.
    /// </summary>
    public virtual StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("T", Tipo.ToInt(), true);
        xml.CrearNodo("DT", Date, true);
        xml.CrearNodo("II", SlotIndex, true);
        return xml.XML;
    }
    /// <summary>
    /// Works as a factory: it reads the header into this object, builds the subclass for Tipo,
    /// copies the date, and lets the subclass read its own nodes from the same XML. Call it on a
    /// MensajeColaBase, since the subclasses override it and read only their own fields. PararLobby
    /// and unlisted types return null.
    /// </summary>
    public virtual MensajeColaBase FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        this.Tipo = (TipoMensajesCola)mimenix_XML.Nodo("T").ToINT();
        this.Date = mimenix_XML.Nodo("DT").ToDateTime();
        this.SlotIndex = mimenix_XML.Nodo("II").ToInt();

        switch (Tipo)
        {
            case TipoMensajesCola.Six3dServerInformacion:
                MensajeCola_SIX3DServerInformacion MC_SerInfo = new MensajeCola_SIX3DServerInformacion(SlotIndex, Tipo);
                MC_SerInfo.Date = Date;
                MC_SerInfo.FromXML(xml);
                return MC_SerInfo;
            case TipoMensajesCola.TomaInstanciaMetaverso:
                MensajeCola_TomaInstanciaMetaverso MC_TomaInst = new MensajeCola_TomaInstanciaMetaverso(SlotIndex, Tipo);
                MC_TomaInst.Date = Date;
                MC_TomaInst.FromXML(xml);
                return MC_TomaInst;
            case TipoMensajesCola.DameInstanciaMetaverso:
                MensajeCola_DameInstanciaMetaverso MC_DameInst = new MensajeCola_DameInstanciaMetaverso(SlotIndex, Tipo);
                MC_DameInst.Date = Date;
                MC_DameInst.FromXML(xml);
                return MC_DameInst;
            case TipoMensajesCola.GoogBayServer:
                MensajeCola_GoodBayServer MC_GOODBAYSERVIDOR = new MensajeCola_GoodBayServer(SlotIndex, Tipo);
                MC_GOODBAYSERVIDOR.Date = Date;
                MC_GOODBAYSERVIDOR.FromXML(xml);
                return MC_GOODBAYSERVIDOR;



            case TipoMensajesCola.HelloServer:
                MensajeCola_HelloServer MC_HELLOSERVIDOR = new MensajeCola_HelloServer(SlotIndex, Tipo);
                MC_HELLOSERVIDOR.Date = Date;
                MC_HELLOSERVIDOR.FromXML(xml);
                return MC_HELLOSERVIDOR;

            case TipoMensajesCola.Log:
                MensajeCola_Log MC_LOG = new MensajeCola_Log("", TipoMensajeColaLOG.Normal, SlotIndex, Tipo);
                MC_LOG.Date = Date;
                MC_LOG.FromXML(xml);
                return MC_LOG;


            case TipoMensajesCola.DatosInstancia_To_Server:
                MensajeCola_DatosInstancia_To_Server MC_DatosInstancia_To_Server = new MensajeCola_DatosInstancia_To_Server(SlotIndex, Tipo);
                MC_DatosInstancia_To_Server.Date = Date;
                MC_DatosInstancia_To_Server.FromXML(xml);
                return MC_DatosInstancia_To_Server;


            case TipoMensajesCola.PararLobby:
                return null;



            case TipoMensajesCola.ModificarDatosInstancia:
                MensajeCola_ModificarDatosInstancia MC_ModificarDatosInstancia = new MensajeCola_ModificarDatosInstancia(SlotIndex, Tipo);
                MC_ModificarDatosInstancia.Date = Date;
                MC_ModificarDatosInstancia.FromXML(xml);
                return MC_ModificarDatosInstancia;


            default:
                break;
        }

        return null;
    }
}
public class MensajeCola_TomaInstanciaMetaverso : MensajeColaBase
{
    /// <summary>
    /// Filled by the XML constructor or by FromXML, which looks for the MeetusVerseInstancia root
    /// tag that MeetusVerseInstancia.ToXML writes.
    /// </summary>
    internal MeetusVerseInstancia MetaversoInstanciaData = new MeetusVerseInstancia();

    public MensajeCola_TomaInstanciaMetaverso(int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
    }
    public MensajeCola_TomaInstanciaMetaverso(string MeetusVerseInstanciaXML, int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
        this.MetaversoInstanciaData.FromXML(MeetusVerseInstanciaXML);
    }

    public override StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.AppendXML(base.ToXML());
        xml.AppendXML(this.MetaversoInstanciaData.ToXML());
        return xml.CrearNodoFinal("Mensaje", xml.XML);
    }
    public override MensajeColaBase FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        this.MetaversoInstanciaData.FromXML(mimenix_XML.Nodo("MeetusVerseInstancia"));
        return this;
    }
}
public class MensajeCola_DameInstanciaMetaverso : MensajeColaBase
{
    /// <summary>
    /// Created empty, so the regions and logs inside it start null until FromXML reads an MVD node.
    /// </summary>
    internal MeetusVerseData MeetusVerseData = new MeetusVerseData();


    public MensajeCola_DameInstanciaMetaverso(int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
    }
    public MensajeCola_DameInstanciaMetaverso(string MeetusVerseDataXML, int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
        this.MeetusVerseData.FromXML(MeetusVerseDataXML);
    }

    public override StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.AppendXML(base.ToXML());
        xml.AppendXML(this.MeetusVerseData.ToXML());
        return xml.CrearNodoFinal("Mensaje", xml.XML);
    }
    public override MensajeColaBase FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        this.MeetusVerseData.FromXML(mimenix_XML.Nodo("MVD"));
        return this;
    }


}
public class MensajeCola_SIX3DServerInformacion : MensajeColaBase
{
    /// <summary>
    /// Active user count, sent under the UA tag.
    /// </summary>
    internal int UsuariosActivos;
    public MensajeCola_SIX3DServerInformacion(int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
    }
    public MensajeCola_SIX3DServerInformacion(int UsuariosActivos, int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
        this.UsuariosActivos = UsuariosActivos;
    }

    public override StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.AppendXML(base.ToXML());
        xml.CrearNodo("UA", UsuariosActivos, true);
        return xml.CrearNodoFinal("Mensaje", xml.XML);
    }
    public override MensajeColaBase FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        UsuariosActivos = mimenix_XML.Nodo("UA").ToINT();
        return this;
    }

}

public class MensajeCola_GoodBayServer : MensajeColaBase
{
    /// <summary>
    /// Identity of the user who is leaving; these fields are turned into a UsuarioActivoMetaverso
    /// for the instance's user list.
    /// </summary>
    public ushort ClienteID;
    public long IDUsuario;
    public string NombreJugador;

    /// <summary>
    /// Builds a new struct on each read, so changes to the result do not reach these fields.
    /// </summary>
    public UsuarioActivoMetaverso UsuarioActivoMetaverso
    {
        get
        {
            return new UsuarioActivoMetaverso(ClienteID, IDUsuario, NombreJugador);
        }
    }

    public MensajeCola_GoodBayServer(int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {

    }
    public MensajeCola_GoodBayServer(ushort ClienteID, long IDUsuario, string NombreJugador, int SlotIndex, TipoMensajesCola Tipo) : base(SlotIndex, Tipo)
    {
        this.ClienteID = ClienteID;
        this.IDUsuario = IDUsuario;
        this.NombreJugador = NombreJugador;
    }

    public override StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.AppendXML(base.ToXML());
        xml.CrearNodo("CID", ClienteID, true);
        xml.CrearNodo("IDU", IDUsuario, true);
        xml.CrearNodo("NJ", NombreJugador, true);
        return xml.CrearNodoFinal("Mensaje", xml.XML);
    }
    public override MensajeColaBase FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        // The stored number is read as an int and cast to ushort, so in an unchecked context
        // values above 65535 wrap.
        this.ClienteID = (ushort)(mimenix_XML.Nodo("CID").ToINT());
        this.IDUsuario = mimenix_XML.Nodo("IDU").ToLong();
        this.NombreJugador = mimenix_XML.Nodo("NJ");
        return this;
    }
}
