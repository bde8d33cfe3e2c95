/*
 * Runs a standalone server instance and reports its activity through message-queue and log calls.
 * Awake picks the base port, turns on server mode, subscribes to the network controller's events
 * and then creates the server. This order lets the ServidorAloneCreado handler catch the creation
 * event. That handler activates the controller object and starts a periodic report of the number
 * of avatar-sync connections. Each HelloServer message from a client is forwarded to the queue and
 * the user is recorded in UsuariosActivos.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using UnityEngine;
using static HelperNetWork;
using Unity.Networking.Transport;

public class PruebaServidor : MonoBehaviour
{
    public UsuariosActivosMetaverso UsuariosActivos = new UsuariosActivosMetaverso();
    public NetworkControllerPTW NetworkControllerPTW;
    public string NombreJugador;
    public string IDUsuario;

    public string Puerto;
    public string IDSIX;
    public string IDSIXCreador;

    public string Sharelink;
    public int SlotIndex => ServerArgumentos.SlotIndex;
    
    public bool IniciadoServidor {
        // True only while this component is enabled and the network controller's object is still
        // inactive; once ServidorAloneCreado activates that object, it reads false.
        get { return enabled && NetworkControllerPTW.gameObject.activeInHierarchy == false; }
        set { enabled = value; }
    }
    private void Awake()
    {
        // A base port from the server arguments takes priority; the Puerto field is parsed only
        // when that value is -1.
        ServerArgumentos.PuertoBase = (ServerArgumentos.PuertoBase == -1) ? Puerto.ToInt(0) : ServerArgumentos.PuertoBase;
        PorralCore.PorralCore.ServerMode = true;
        // Writes back the value read from the getter, so the component stays enabled only if it
        // was enabled and the controller object is inactive.
        enabled = (IniciadoServidor);
        this.NetworkControllerPTW.ServidorConexionCerrada += NetworkControllerPTW_ServidorConexionCerrada;
        this.NetworkControllerPTW.ServidorConexionAceptada += NetworkControllerPTW_ServidorConexionAceptada;
        this.NetworkControllerPTW.NetHelloServerRecividoEvent += NetworkControllerPTW_NetHelloServerRecividoEvent;
        this.NetworkControllerPTW.ServidorAloneCreado += NetworkControllerPTW_ServidorAloneCreado;
        // The log target gets its slot index and server before the server is created, so messages
        // logged during creation carry them.
        LogtoServer.InstanciaIndex = ServerArgumentos.SlotIndex;
        LogtoServer.Server = ServerArgumentos.Server;
        IniciarServidorAlone(ServerArgumentos.PuertoBase);
    }

    public void SendEstadisticastoMIS()
    {
        try
        {
            // Reports the connection count of the avatar-sync channel together with this
            // instance's slot index.
            MensajesMSQM.SendMensajeServidor(new MensajeCola_SIX3DServerInformacion(NetworkControllerPTW.Servidor.Canales[CanalComunicacion.CanalSincAvatar].Conexiones.Count, ServerArgumentos.SlotIndex, TipoMensajesCola.Six3dServerInformacion), SlotIndex);
        }
        catch(Exception ex)
        {
        }
    }

    private void NetworkControllerPTW_ServidorAloneCreado()
    {
        LogtoServer.Send("Servidor Alone Creado!!!", TipoMensajeColaLOG.Normal);
        NetworkControllerPTW.gameObject.SetActive(true);
        // InvokeRepeating finds the method by its name string, so renaming SendEstadisticastoMIS
        // stops the reports; the first report runs after one second.
        this.InvokeRepeating("SendEstadisticastoMIS", 1, ServerArgumentos.repeatRateStadicticas);
   }

    private void NetworkControllerPTW_NetHelloServerRecividoEvent(NetworkConnectionPTW c, CanalComunicacion TipoCanal, NetHelloServer NHS)
    {
         MensajeCola_HelloServer oMensajeCola_HelloServer = new MensajeCola_HelloServer(c.ClientID, c.IDUsuario, c.NombreJugador, SlotIndex, TipoMensajesCola.HelloServer);
        MensajesMSQM.SendMensajeServidor(oMensajeCola_HelloServer, SlotIndex);
        // The active user comes from the same queue message just sent, so the local list and the
        // queue get the same data.
        UsuariosActivos.Add(oMensajeCola_HelloServer.UsuarioActivoMetaverso);
    }
    private void NetworkControllerPTW_ServidorConexionAceptada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c)
    {
        try
        {
            // If building the detailed text throws, for example on a null channel or connection
            // field, the catch logs a shorter line instead.
            LogtoServer.Send("Conexion Aceptada" + Canal.NombreCanal + "::" + c.NombreJugador + "(" + c.IDUsuario.ToString() + ")", TipoMensajeColaLOG.Normal);
        }
        catch
        {
            LogtoServer.Send("Conexion Aceptada", TipoMensajeColaLOG.Normal);
        }//canal x ::nombre (ID)
    }

    private void NetworkControllerPTW_ServidorConexionCerrada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c, Unity.Networking.Transport.Error.DisconnectReason DisconnectReason)
    {
        try
        {
            LogtoServer.Send("Conexion Cerrada" + Canal.NombreCanal + "::" + c.NombreJugador + "(" + c.IDUsuario.ToString() + ") ::  DisconnectReason: " + DisconnectReason.ToString(), TipoMensajeColaLOG.Normal);
        }
        catch
        {
            LogtoServer.Send("Conexion Cerrada", TipoMensajeColaLOG.Normal);
        }//canal x ::nombre (ID)
    }
 
    public void Inicializar(MensajeCola_ModificarDatosInstancia Mensaje)
    {
         IniciarServidorAlone(Mensaje.InstanciaData.ConectMetaverse.PuertoBase);
    }

   public void IniciarServidorAlone(int PuertoBase)
    {
            CrearServidorAlone(PuertoBase);
    }
    public bool CrearServidorAlone(int PuertoBase)
    {
        try
        {
            // ConectAs is set before AwakeINT and Init, so the controller starts in standalone
            // server mode. Any exception is logged to the server and locally, and the method
            // returns false.
            NetworkControllerPTW.ConectAs = TipoNetCoreConexion.ServidorAlone;
            NetworkControllerPTW.AwakeINT();
            return NetworkControllerPTW.Init(TipoNetCoreConexion.ServidorAlone, PuertoBase, "", "", -1, "");
        }
        catch (Exception Ex)
        {
            string Error = "Error es CrearServidorAlone: " + Ex.Message;
            LogtoServer.Send(Error, TipoMensajeColaLOG.Error);
            DebugPTW.logError(Error);
            return false;
        }
    }

    #region EVENTOS_SERVIDOR
    void Lobby_CreadoLobbyKO_Event()
    {
        string Error = "Error creando Lobby";
        DebugPTW.LogError(Error);
        LogtoServer.Send(Error, TipoMensajeColaLOG.Error);
    }

    #endregion EVENTOS_SERVIDOR
   
}
