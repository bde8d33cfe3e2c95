/*
 * Defines the serializable data of metaverse instances: connected users, server log entries,
 * instance statistics and connection settings. Each type writes itself with PTW_XML under a short
 * root tag. A parent embeds a child's XML, so the parent's FromXML can pick the child out by that
 * same tag, as MetaversoInstanciaData does with MIE and ConectMetaverse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PorralCore;
public struct UsuarioActivoMetaverso
{
    public ushort IDCliente;
    public long IDUsuario;
    public string Nombrejugador;

    public UsuarioActivoMetaverso(ushort IDCliente, long IDusuario, string Nombrejugador)
    {
        this.IDCliente = IDCliente;
        this.IDUsuario = IDusuario;
        this.Nombrejugador = Nombrejugador;
    }
}
public struct LogServer
{
    public DateTime Fecha;
    public string Mensaje;
    public TipoMensajeLog Tipo;
    public LogServer(string Mensaje, TipoMensajeLog Tipo)
    {
        this.Fecha = DateTime.Now;
        this.Mensaje = Mensaje;
        this.Tipo = Tipo;
    }
    public StringBuilder ToXML()
    {

        PTW_XML xml = new PTW_XML();
        // The short tags F, M and T keep each entry small; the log type is stored as its integer
        // value.
        xml.CrearNodo("F", Fecha, true);
        xml.CrearNodo("M", Mensaje, true);
        xml.CrearNodo("T", (int)Tipo, true);

        return xml.CrearNodoFinal("Log", xml.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        Fecha = mimenix_XML.Nodo("F").ToDateTime();
        Mensaje = mimenix_XML.Nodo("M");
        Tipo = (TipoMensajeLog)mimenix_XML.Nodo("T").ToINT();
    }
}
public struct LogsServer
{
    public List<LogServer> Log;

    /// <summary>
    /// The flag is not read; any value creates an empty list, unlike new LogsServer(), which leaves
    /// Log null.
    /// </summary>
    public LogsServer(bool init)
    {
        Log = new List<LogServer>();
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        // Creates the list if it is missing, so a default struct serializes without a null
        // dereference.
        if (Log == null)
        {
            Log = new List<LogServer>();
        }
        int c = Log.Count;
        for (int i = 0; i < c; i++)
        {
            xml.XML.Append(Log[i].ToXML());
        }
        return xml.CrearNodoFinal("Logs", xml.XML);
    }
    /// <summary>
    /// Appends to any entries already in Log instead of replacing them.
    /// </summary>
    public void FromXML(string xml)
    {
        if (Log == null)
        {
            Log = new List<LogServer>();
        }
        PTW_XML mimenix_XML = new PTW_XML(xml);
        xml = mimenix_XML.Nodo("Log");
        // Reads the first Log node before the test and the next one at the end of each pass,
        // stopping once PTW_XML reports EOF.
        while (!mimenix_XML.EOF)
        {
            LogServer logServer = new LogServer();
            logServer.FromXML(xml);
            Log.Add(logServer);
            xml = mimenix_XML.Nodo("Log");
        }
    }

    /// <summary>
    /// Creates the list lazily so Add works on a default-initialized struct; each new entry gets
    /// the current local time.
    /// </summary>
    internal LogServer Add(string Mensaje, TipoMensajeLog Tipo)
    {
        if (Log == null)
        {
            Log = new List<LogServer>();
        }

        LogServer lns = new LogServer(Mensaje, Tipo);
        Log.Add(lns);
        return lns;
    }
}
public struct MetaversoInstanciaEstadisticas
{
    public int UsuariosTotales;
    public int UsuariosActivos;
    public DateTime TiempoInicio;

    /// <summary>
    /// Recomputed from the clock on each read; on a default struct TiempoInicio is
    /// DateTime.MinValue, so the span is huge.
    /// </summary>
    public TimeSpan TiempoActivo
    {
        get
        {
            return DateTime.Now - TiempoInicio;
        }
    }

    public MetaversoInstanciaEstadisticas(DateTime Now)
    {
        UsuariosActivos = 0;
        UsuariosTotales = 0;
        TiempoInicio = Now;
    }
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("UA", UsuariosActivos, true);
        xml.CrearNodo("UT", UsuariosTotales, true);
        xml.CrearNodo("TI", TiempoInicio, true);
        return xml.CrearNodoFinal("MIE", xml.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);
        UsuariosActivos = mimenix_XML.Nodo("UA").ToINT();
        UsuariosTotales = mimenix_XML.Nodo("UT").ToINT();
        TiempoInicio = mimenix_XML.Nodo("TI").ToDateTime();
    }

}


public struct MetaversoInstanciaData
{
    public string NombreMetaverso;
    public long IDMetaverso;
    public long IDInstancia;
    public long IDServidor;
    public MetaversoInstanciaEstadisticas MetaversoInstanciaEstadisticas;
    /// <summary>
    /// Forwards into the nested statistics struct; because that struct is a field, the setter
    /// changes it in place rather than a copy.
    /// </summary>
    public int UsuariosActivos { get { return MetaversoInstanciaEstadisticas.UsuariosActivos; } set { MetaversoInstanciaEstadisticas.UsuariosActivos = value; } }
    public ConectMetaverse ConectMetaverse;

    public int UsuariosMaximos;

    public MetaversoInstanciaData(string MetaversoNombre, long MetaversoIDMetaverso, string URLServidor, long IDServidor, int PuertoBase, int usuariosmaximos)
    {
        this.NombreMetaverso = MetaversoNombre;
        this.IDMetaverso = MetaversoIDMetaverso;
        // IDInstancia starts at -1 and UsuariosMaximos at 50.
        this.IDInstancia = -1;
        this.IDServidor = IDServidor;
        this.MetaversoInstanciaEstadisticas = new MetaversoInstanciaEstadisticas(DateTime.Now);
        this.ConectMetaverse = new ConectMetaverse();
        this.ConectMetaverse.ServerURL = URLServidor;
        this.ConectMetaverse.PuertoBase = PuertoBase;
        this.UsuariosMaximos = 50;
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("N", NombreMetaverso, true);
        xml.CrearNodo("IDM", IDMetaverso, true);
        xml.CrearNodo("IDI", IDInstancia, true);
        xml.CrearNodo("IDS", IDServidor, true);
        xml.AppendXML(this.MetaversoInstanciaEstadisticas.ToXML());
        // A default struct has a null ConectMetaverse, so it is created here before its ToXML is
        // called.
        if (ConectMetaverse == null)
        {
            ConectMetaverse = new ConectMetaverse();
        }
        xml.AppendXML(this.ConectMetaverse.ToXML());

        return xml.CrearNodoFinal("MIDat", xml.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);

        NombreMetaverso = mimenix_XML.Nodo("N");
        IDMetaverso = mimenix_XML.Nodo("IDM").ToLong();
        IDInstancia = mimenix_XML.Nodo("IDI").ToLong();
        IDServidor = mimenix_XML.Nodo("IDS").ToLong();
        // The nested nodes are found by the root tags their own ToXML writes, MIE and
        // ConectMetaverse.
        MetaversoInstanciaEstadisticas.FromXML(mimenix_XML.Nodo("MIE"));
        if (this.ConectMetaverse == null)
        {
            this.ConectMetaverse = new ConectMetaverse();
        }
        this.ConectMetaverse.FromXML(mimenix_XML.Nodo("ConectMetaverse"));
    }
}
/// <summary>
/// Server address and base port of an instance; PuertoBase is -1 until set, and FromXML reads it
/// back from the Port node.
/// </summary>
public class ConectMetaverse
{
    public string ServerURL = "";
    public string IP = "";
    public int PuertoBase = -1;
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("url", ServerURL, true);
        xml.CrearNodo("IP", IP, true);
        xml.CrearNodo("Port", PuertoBase, true);
        return xml.CrearNodoFinal("ConectMetaverse", xml.XML);
    }
    public void FromXML(string xml)
    {
        PTW_XML mimenix_XML = new PTW_XML(xml);

        ServerURL = mimenix_XML.Nodo("url");
        IP = mimenix_XML.Nodo("IP");
        PuertoBase = mimenix_XML.Nodo("Port").ToInt();
    }
}
