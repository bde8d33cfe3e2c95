/*
 * Implements one network channel over a Unity Transport NetworkDriver: it holds the channel's
 * connections, packs outgoing bytes into fixed-length datagrams, and dispatches the messages found
 * inside received datagrams. Each frame, PreUpdatePTW resets per-connection counters.
 * UpdateDataGramasRecibidos then sorts, CRC-checks, filters and acknowledges each received
 * datagram before ProcesarMensajesDatagrama acts on its messages. Outgoing data queued with
 * ADDDataToSend into the shared DatagramasaEnviar set is pushed to every connection by
 * SendDatagramasaEnviar, and LateUpdatePTW clears the connection buffers and disposes that set.
 * Datagrams that ask for acknowledgement are answered by MandarACK and recorded per connection, so
 * a resent copy is acknowledged again but its messages are not run twice; the handshake of
 * NetHelloClient from the server and NetHelloServer from the client assigns the ClientID and user
 * ids.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Net;
using Unity.Collections;
using Unity.Networking.Transport;
using Unity.Networking.Transport.Error;
using System.Linq;
using PorralCore;

/// <summary>
/// Serializable so Unity can store and show the public fields, such as the ACK simulation toggles,
/// in the inspector.
/// </summary>
[System.Serializable]
public class CanalBase
{
    /// <summary>
    /// When true, MandarACK only logs and returns null, so no acknowledgement is ever queued, which
    /// reproduces a lost ACK.
    /// </summary>
    public bool SimularErrorACKMandado = false;
    /// <summary>
    /// When true, a received NetAcuseRecibo is only logged and is never passed to
    /// RemoveDatagramasQueSolicitanAcusedeRecibo, as if it had been lost on the way.
    /// </summary>
    public bool SimularErrorACKRecibido = false;
    public CanalComunicacion TipoCanal;
    private NetCoreBasePTW NetCoreBasePTW;
    /// <summary>
    /// Every connection served by this channel. Lookups by ClientID or user id scan it linearly and
    /// take the first match, and the send loops write each entry back after passing it by ref.
    /// </summary>
    public List<NetworkConnectionPTW> Conexiones = new List<NetworkConnectionPTW>();
    /// <summary>
    /// Set to 0 by SendData(byte[]) whenever a byte array of the correct length is about to be
    /// sent, before BeginSend is attempted.
    /// </summary>
    public float TimeWithoutSendData = 0;
    public bool ConexionesDirty = false;
    public NetworkDriver m_driver;
    internal string IPServer;
    public NetworkEndPoint EndPoint;
    public int Port;
    public string IP;
    /// <summary>
    /// Outgoing batch shared by all connections of this channel: ADDDataToSend and AddDatagrama
    /// fill it, SendDatagramasaEnviar sends each of its datagrams to each connection, and
    /// LateUpdatePTW disposes it.
    /// </summary>
    public DatagramasPTW DatagramasaEnviar;
    private List<NetMensajeBase> MensajesProcesadosCiclo = new List<NetMensajeBase>();
    /// <summary>
    /// Highest datagram number seen so far among Normal and Sync datagrams; a later arrival with a
    /// smaller number only increments DatagamaDesordenado.
    /// </summary>
    public uint UltimoDataGramaNormalEjecutado = 0;
    public int DatagamaDesordenado = 0;
    /// <summary>
    /// 65535 is ushort.MaxValue. The channel's ClientID is overwritten when a NetHelloClient
    /// arrives, and it is stamped as sender in the datagrams built by SendData and in the
    /// NetHelloClient sent by AddConexion.
    /// </summary>
    public ushort ClientID = 65535;
    /// <summary>
    /// An empty string means the name has not been derived yet; NombreCanal fills it on first read.
    /// </summary>
    private string _nombreCanal = "";

    public delegate void Conexiondata(CanalBase Canal, NetworkConnectionPTW c);
    public delegate void ConexiondataCerrada(CanalBase Canal, NetworkConnectionPTW c, DisconnectReason DisconnectReason);
    public delegate void AudiosRecibidosDelegate(NetworkConnectionPTW c);

    public delegate void MensajeStringErrorSend(CanalBase Canal, string mensaje, StatusCode StatusCode);
    public delegate void MensajeStringErrorPuerto(CanalBase Canal, string mensaje);
    /// <summary>
    /// All these events pass this channel as sender; the *Raise helpers below let other transport
    /// code fire them.
    /// </summary>
    public event MensajeStringErrorPuerto ErrorPuerto;
    public event MensajeStringErrorSend ErrorSend;
    public event Conexiondata ConexionAceptada;
    public event ConexiondataCerrada ConexionCerrada;

    public event AudiosRecibidosDelegate AudioRecibido;


    /// <summary>
    /// Builds the prefix for log lines. The server side ignores c, while the client side reads
    /// c.NombreJugador, so a client caller must pass a non-null connection.
    /// </summary>
    public string TipoCanalSTR(NetworkConnectionPTW c)
    {
        if (!SoyCliente)
            return "Servidor-> " + TipoCanal.ToString();
        else
        {
            return "Cliente-> " + c.NombreJugador + " " + TipoCanal.ToString() + " ";
        }
    }

    internal void ErrorPuertoRaise()
    {
        ErrorPuerto?.Invoke(this, "Failed to bind to port " + Port.ToString());
    }
    internal void ErrorSendRaise(StatusCode StatusCode)
    {
        ErrorSend?.Invoke(this, "Error SendData", StatusCode);
    }
    internal void ConexionAceptadaRaise(NetworkConnectionPTW Conexion)
    {
        ConexionAceptada?.Invoke(this, Conexion);
    }
    internal void ConexionCerradaRaise(NetworkConnectionPTW Conexion, DisconnectReason DisconnectReason)
    {
        ConexionCerrada?.Invoke(this, Conexion, Conexion.DisconnectReason);
    }
    internal void AudioRecibidoRaise(NetworkConnectionPTW Conexion)
    {
        AudioRecibido?.Invoke(Conexion);
    }

    long _Idusuario = 0;
    /// <summary>
    /// The base returns _Idusuario, which nothing here assigns, so the value stays 0 unless a
    /// subclass overrides it. It is stamped as the sender in ADDDataToSend, SendData, the hello
    /// replies and the acknowledgements.
    /// </summary>
    public virtual long IDUsuario
    { get { return _Idusuario; } }
    public string NombreCanal
    {
        get
        {
            // The name is derived lazily and cached, so changing TipoCanal or SoyClienteHost
            // afterwards does not alter a name that is already built; assigning an empty string
            // forces it to be derived again. Example: CanalAudio with SoyClienteHost true gives
            // "CanalAudio_ClienteHost".
            if (_nombreCanal == "")
            {
                _nombreCanal = TipoCanal.ToString() + (SoyClienteHost ? "_ClienteHost" : "");
            }
            return _nombreCanal;
        }
        set
        {
            _nombreCanal = value;
        }
    }
    public string NombreUsuario;
    /// <summary>
    /// Channel-wide role flag, and SoyServidor is its inverse. The send and receive paths make
    /// their per-connection decisions from NetworkConnectionPTW.IsClientSide instead.
    /// </summary>
    public bool SoyCliente = false;
    public bool SoyClienteHost = false;
    public bool SoyServidor
    {
        get { return !SoyCliente; }
    }
    public bool Inicializado = false;
    /// <summary>
    /// Set to true whenever a NetHelloClient is handled.
    /// </summary>
    private bool Reinicializado = false;
    /// <summary>
    /// The outgoing set is created only here, once for this channel type with TipoDatagrama.Normal;
    /// all later queuing goes through this instance.
    /// </summary>
    public CanalBase(CanalComunicacion Tipo)
    {
        TipoCanal = Tipo;
        DatagramasaEnviar = new DatagramasPTW(TipoCanal, TipoDatagrama.Normal, false);
    }

    /// <summary>
    /// Linear search by ClientID. It logs an error and returns null when nothing matches, so
    /// callers must check for null; with duplicate ClientIDs the first connection wins.
    /// </summary>
    internal NetworkConnectionPTW Damecliente(ushort ClienteID)
    {
        int i = Conexiones.FindIndex(q => q.ClientID == ClienteID);
        if (i != -1) return Conexiones[i];
        Debug.LogError("ClienteID " + ClienteID + " No encontrado!!!");
        return null;
    }

    /// <summary>
    /// Same search by user id, but a miss is silent. Connections still holding
    /// HelperNetWork.IDUsuarioNull match a query for that value.
    /// </summary>
    public NetworkConnectionPTW DameUsuario(long IDusuario)
    {
        int i = Conexiones.FindIndex(q => q.IDUsuario == IDusuario);
        if (i != -1) return Conexiones[i];
        return null;
    }
    internal StatusCode SendErrorStatus;
    internal DisconnectReason DisconnectReason;

    /// <summary>
    /// Start-of-frame step: resets each connection's per-cycle send state, updates its
    /// received-bytes counter, and adds Time.deltaTime to its idle and active timers. Example: at
    /// 60 fps, a connection that sends nothing for 30 frames reaches about 0.5 s in
    /// TimeWithoutSendData, until SendData resets it.
    /// </summary>
    internal virtual void PreUpdatePTW()
    {
        float DeltaTime = Time.deltaTime;
        int cc = Conexiones.Count;
        for (int i = 0; i < cc; i++)
        {
            var conexion = Conexiones[i];
            conexion.ClearCicloEnvio();
            conexion.UpdateBytesRecibidosCiclo();
            conexion.TimeWithoutSendData += DeltaTime;
            conexion.TiempoActivo += DeltaTime;
        }
        MensajesProcesadosCiclo.Clear();
    }

    /// <summary>
    /// End-of-frame step: clears each connection's buffers, then disposes the shared outgoing set,
    /// so data queued for this frame has to be sent before this call.
    /// </summary>
    internal virtual void LateUpdatePTW()
    {
        float DeltaTime = Time.deltaTime;
        int cc = Conexiones.Count;
        for (int i = 0; i < cc; i++)
        {
            Conexiones[i].ClearBuffers();
        }

        DatagramasaEnviar.Dispose();
    }

    /// <summary>
    /// Shutdown: disposes every connection, asks the driver to disconnect those still Connected,
    /// empties the list and disposes the driver if it was created. Any exception stops the
    /// remaining steps and is swallowed, so the method never throws.
    /// </summary>
    internal void Dispose()
    {
        try
        {
            if (Conexiones != null)
            {
                int cc = Conexiones.Count;
                for (int i = 0; i < cc; i++)
                {
                    Conexiones[i].Dispose();
                    if (Conexiones[i].state == NetworkConnection.State.Connected)
                        m_driver.Disconnect(Conexiones[i].m_connection);
                }
                Conexiones.Clear();
                if (m_driver.IsCreated)
                    m_driver.Dispose();
            }
        }
        catch (Exception)
        {

        }

    }



    /// <summary>
    /// Sends every queued datagram to every connection. Each connection goes through the send path
    /// by ref and is then stored back into the list.
    /// </summary>
    internal void SendDatagramasaEnviar()
    {
        // Nothing queued this frame means no connection is visited.
        if (DatagramasaEnviar.NumDatagramas == 0) return;

        int cc = Conexiones.Count;
        for (int i = 0; i < cc; i++)
        {
            var c = Conexiones[i];
            SendDatagramasaEnviar(ref c);
            Conexiones[i] = c;
        }
    }

    public void SendDatagramasaEnviar(ref NetworkConnectionPTW Conexion)
    {
        if (DatagramasaEnviar.NumDatagramas == 0) return;
        SendDatagramas(DatagramasaEnviar, ref Conexion);
    }


    /// <summary>
    /// Sends the datagrams of the set to one connection, in order, and writes the returned copy,
    /// with its updated Enviado flag and CRC, back into the set.
    /// </summary>
    internal void SendDatagramas(DatagramasPTW datagrama, ref NetworkConnectionPTW Conexion)
    {
        int cc = datagrama.Datagramas.Count;
        for (int i = 0; i < cc; i++)
        {
            var datagramaOriginal = datagrama.Datagramas[i];
            var enviado = SendDatagrama(datagramaOriginal, ref Conexion);
            // Once sent to an earlier connection of the channel it stays sent, so a failed send to
            // a later one does not send it to all of them again next frame.
            enviado.Enviado |= datagramaOriginal.Enviado;
            datagrama.Datagramas[i] = enviado;
        }
    }

    /// <summary>
    /// Decides per connection whether a datagram goes out. The outer test admits it when any of
    /// these holds: the connection has no user yet, a client is sending to the server, the server
    /// is sending to anyone but itself, the destination is everyone, or the destination is this
    /// connection's user. The inner test then keeps only what belongs to this connection. Returns
    /// the possibly updated datagram, with Enviado telling whether it counts as handled.
    /// </summary>
    public DatagramaPTW SendDatagrama(DatagramaPTW Datagrama, ref NetworkConnectionPTW Conexion, bool Reenviando = false)
    {
        bool soyServidor = !Conexion.IsClientSide;
        bool SoyCliente = Conexion.IsClientSide;
        if (Conexion.IDUsuario == HelperNetWork.IDUsuarioNull ||

            (SoyCliente && Datagrama.Cabecera.IDclienteDestino == HelperNetWork.IDUsuarioServidor) ||
            (soyServidor && Datagrama.Cabecera.IDclienteDestino != HelperNetWork.IDUsuarioServidor) ||
            Datagrama.Cabecera.IDclienteDestino == HelperNetWork.IDDestinoTodos ||
            Datagrama.Cabecera.IDclienteDestino == Conexion.IDUsuario

            )
        {
            // Server example: a datagram for user 42, which is not the server id, meets a
            // connection with user 7 and ClientID 3. Since 7, 3 and 0 all differ from 42, it is
            // skipped but still marked Enviado. On the client side everything admitted is sent,
            // and on the server a destination of 0 passes this test for every connection.
            if (SoyCliente || Conexion.IDUsuario == HelperNetWork.IDUsuarioNull ||

                (soyServidor && ((Conexion.IDUsuario == Datagrama.Cabecera.IDclienteDestino) ||


                (Conexion.ClientID == Datagrama.Cabecera.IDclienteDestino) ||
                (Datagrama.Cabecera.IDclienteDestino == 0))))
            {

                // Only a first send passes the datagram to
                // ADDtoDatagramasQueSolicitanAcusedeRecibo. A caller resending it passes
                // Reenviando true so it is not registered again.
                if (!Reenviando)
                {
                    HelperNetWork.ADDtoDatagramasQueSolicitanAcusedeRecibo(soyServidor, Datagrama, ref Conexion);
                }
                
                // The CRC is computed just before sending, so the receiver's CheckCRC32 sees the
                // bytes as they stand at this point.
                Datagrama = Datagrama.CalcularCRC32();

                Datagrama.Enviado = SendData(Datagrama.Datos, ref Conexion);
                if (!Datagrama.Enviado)
                {
                    DebugPTW.LogError(TipoCanalSTR(Conexion) + " :: Error en SendData del Datagrama: " + Datagrama.NumeroDatagrama);

                }
            }
            else
            {
                // Marked sent even though it was skipped, so SendDatagramas does not count this
                // connection as a failed delivery.
                Datagrama.Enviado = true;
                DebugPTW.LogWarning("No se manda el datagrama " + Datagrama.NumeroDatagrama + " a " + Conexion.IDUsuario + "(" + Conexion.ClientID + ") porque es para " + Datagrama.Cabecera.IDclienteDestino + " usuario ;-)");
            }
        }
        else
        {
            // Admitted by neither test: a client-side acknowledgement whose destination is not the
            // server has its destination rewritten to IDUsuarioServidor before it is sent.
            if (Datagrama.Tipo == TipoDatagrama.AcusedeRecibo &&
                SoyCliente == true &&
                Datagrama.Cabecera.IDclienteDestino != HelperNetWork.IDUsuarioServidor)
            {
                DebugPTW.LogError("Corrijo el Acuse de Recibo para mandarlo al servidor, porque no se poque se carga con otro IDusarioDestino.");
                Datagrama.Cabecera.IDclienteDestino = HelperNetWork.IDUsuarioServidor;
                Datagrama.Enviado = SendData(Datagrama.Datos, ref Conexion);
            }
            else
            {
                Datagrama.Enviado = SendData(Datagrama.Datos, ref Conexion);
                Datagrama.Enviado = true;
            }
        }


        return Datagrama;
    }

    /// <summary>
    /// Runs the messages of one accepted datagram against this connection. Datagrams flagged
    /// ignorar, meaning copies already executed, are only logged, and Sound datagrams return at
    /// once. Server-side branches relay sync messages by re-queuing them on DatagramasaEnviar,
    /// while client-side branches hand them to NetworkControllerPTW or the sync manager.
    /// </summary>
    private void ProcesarMensajesDatagrama(ref NetworkConnectionPTW c, DatagramaPTW datagramaPTW, NetworkSyncManagerPTW NetworkSyncManagerPTW)
    {
        if (!datagramaPTW.ignorar)
        {
            if (datagramaPTW.Cabecera.Tipo == TipoDatagrama.Sound)
            { return;}

            var maxMensajes = datagramaPTW.netDataObjecs.Count;
            if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogMensajesSIX && HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDatagramasEjecucion && maxMensajes > 0)
            {
                HelperNetWork.Log(TipoCanalSTR(c) + "::-> Recibido Datagrama" + datagramaPTW.Cabecera.NumeroDatagrana + " EJECUTANDO " + maxMensajes + " Mensajes ", TipoCanal);
            }
            for (int i = 0; i < maxMensajes; i++)
            {
                NetMensajeBase Mensaje = datagramaPTW.netDataObjecs[i];
                switch (Mensaje.Cabecera.Tipo)
                {

                    case TipoMensajeNetworkPTW.FinDatagrama:
                        break;

                    case TipoMensajeNetworkPTW.MensajesSIX:
                        {
                            // A MensajesSIX is acted on only inside a SyncForAll or
                            // SyncForAll_MandarAcuseRecibo datagram; in any other datagram it is
                            // dropped.
                            if (datagramaPTW.Cabecera.Tipo != TipoDatagrama.SyncForAll && datagramaPTW.Cabecera.Tipo != TipoDatagrama.SyncForAll_MandarAcuseRecibo)
                            { break; }

                            // Server side: on a connection that has no user id yet, the first such
                            // message adopts the original sender's id. A different sender on an
                            // already bound connection is logged, and the message is still relayed
                            // under the connection's user id.
                            if (c.IsClientSide == false)
                            {
                                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogMensajesSIX && maxMensajes > 0)
                                {
                                    HelperNetWork.Log(TipoCanalSTR(c) + "::-> Recibido MensajeSIX: " + datagramaPTW.Cabecera.NumeroDatagrana, TipoCanal);
                                }
                                NetMensajeBase mensajeSIX = Mensaje;
                                if (c.IDUsuario != datagramaPTW.Cabecera.IDUsuairoSenderOriginal)
                                {
                                    if (c.IDUsuario != HelperNetWork.IDUsuarioNull)
                                    {
                                        HelperNetWork.LogError(TipoCanalSTR(c) + " Un usuario con ID " + datagramaPTW.Cabecera.IDUsuairoSenderOriginal + " ha mandado un UDP_HombreVivo, por el canal asociado al usuario " + c.IDUsuario, TipoCanal);
                                    }
                                    else
                                    {
                                        c.IDUsuario = datagramaPTW.Cabecera.IDUsuairoSenderOriginal;
                                    }
                                }
                                // Relayed with the incoming datagram type, destination 0 and the
                                // connection's user as original sender. The returned set is only
                                // used to log the number of the active datagram.
                                var RespuestaDatagrama = ADDDataToSend(mensajeSIX, datagramaPTW.Cabecera.Tipo, 0, c.IDUsuario);


                                // Logs when either LogMensajesSIX or LogACK is on.
                                if (!(!HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogMensajesSIX && !HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogACK) && maxMensajes > 0)
                                {
                                    HelperNetWork.Log(TipoCanalSTR(c) + "::-> Reenviando mensaje a todos por el Datagrama: " + RespuestaDatagrama.DatagramaActivo.NumeroDatagrama.TostringWithColor(Color.green), TipoCanal);
                                }
                            }
                            else
                            {
                                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogMensajesSIX && maxMensajes > 0)
                                {
                                    HelperNetWork.Log(TipoCanalSTR(c) + "::-> Recibido MensajeSIX: " + datagramaPTW.Cabecera.NumeroDatagrana, TipoCanal);
                                }
                                NetMensajeBase mensajeSIX = Mensaje;
                                HelperNetWork.NetworkControllerPTW.MensajesSIXRecibido(mensajeSIX, datagramaPTW.Cabecera.IDUsuairoSenderOriginal);
                            }
                        }
                        break;


                    // AudioConfig and chat messages go to RecibidoMensajeReenviable_EnServidor
                    // together with their datagram and this channel.
                    case TipoMensajeNetworkPTW.AudioConfig:
                        NetAudioConfig NetAudioConfig = (NetAudioConfig)Mensaje;
                        HelperNetWork.NetworkControllerPTW.RecibidoMensajeReenviable_EnServidor(NetAudioConfig, datagramaPTW, this);
                        break;

                    case TipoMensajeNetworkPTW.NetMensajeChat:
                        NetMensajeChat NetMensajeChat = (NetMensajeChat)Mensaje;
                        HelperNetWork.NetworkControllerPTW.RecibidoMensajeReenviable_EnServidor(NetMensajeChat, datagramaPTW, this);
                        break;

                    case TipoMensajeNetworkPTW.MensajeDatosSincronizacionServer:
                        MensajeDatosSincronizacionServer MensajeDatosSincronizacionServer = (MensajeDatosSincronizacionServer)Mensaje;
                        HelperNetWork.NetworkControllerPTW.CambiarDatosSincronizacion(MensajeDatosSincronizacionServer);
                        break;
                    case TipoMensajeNetworkPTW.NetCargarNuevoAvatar:
                        NetCargarNuevoAvatarMensaje NetCargarNuevoAvatarMensaje = (NetCargarNuevoAvatarMensaje)Mensaje;
                        HelperNetWork.NetworkControllerPTW.CrerAvatarOrdenadoPorelServidor(NetCargarNuevoAvatarMensaje.IDusuario_IDRed, NetCargarNuevoAvatarMensaje.NombreJugador, NetCargarNuevoAvatarMensaje);
                        break;

                    case TipoMensajeNetworkPTW.TransformNetSyncPTW_Data:
                        TransformNetSyncPTW_Data NetSyncPTW_Data = (TransformNetSyncPTW_Data)Mensaje;
                        HelperNetWork.NetworkSyncManagerPTW.UpdateTransformada(NetSyncPTW_Data);
                        break;

                    // On the server, an AvatarSincronizacion inside a SyncForAll datagram binds or
                    // checks the connection's user id the same way as MensajesSIX, is re-queued to
                    // IDDestinoTodos, and handling stops there. On the client it is applied
                    // through UpdateTransformadaAvatar whatever the datagram type.
                    case TipoMensajeNetworkPTW.AvatarSincronizacion:
                        {
                            if (datagramaPTW.Cabecera.Tipo == TipoDatagrama.SyncForAll)
                            {
                                AvatarSincronizacionMensaje AvatarSincronizacionMensaje = (AvatarSincronizacionMensaje)Mensaje;
                                if (!c.IsClientSide)
                                {
                                    if (c.IDUsuario != datagramaPTW.Cabecera.IDUsuairoSenderOriginal)
                                    {
                                        if (c.IDUsuario != HelperNetWork.IDUsuarioNull)
                                        {
                                            HelperNetWork.LogError(TipoCanalSTR(c) + " Un usuario con ID " + datagramaPTW.Cabecera.IDUsuairoSenderOriginal + " ha mandado un UDP_HombreVivo, por el canal asociado al usuario " + c.IDUsuario, TipoCanal);
                                        }
                                        else
                                        {
                                            c.IDUsuario = datagramaPTW.Cabecera.IDUsuairoSenderOriginal;
                                        }
                                    }
                                    ADDDataToSend(AvatarSincronizacionMensaje, datagramaPTW.Cabecera.Tipo, HelperNetWork.IDDestinoTodos, c.IDUsuario);
                                }

                            }

                            if (!c.IsClientSide)
                                break;

                            AvatarSincronizacionMensaje AvatarSincronizacionMensaje2 = (AvatarSincronizacionMensaje)Mensaje;
                            HelperNetWork.NetworkControllerPTW.UpdateTransformadaAvatar(AvatarSincronizacionMensaje2);

                        }
                        break;

                    // Inside SyncForAll, a whole-transform message is checked against the
                    // connection's user id and re-queued as a plain Sync datagram to destination
                    // 0, on either side. In any other datagram type it is applied locally.
                    case TipoMensajeNetworkPTW.AvatarTransformada:
                        {
                            if (datagramaPTW.Cabecera.Tipo == TipoDatagrama.SyncForAll)
                            {
                                AvatarTransformadaEnteraMensaje AvatarTransformadaEnteraMensaje = (AvatarTransformadaEnteraMensaje)Mensaje;
                                if (c.IDUsuario != datagramaPTW.Cabecera.IDUsuairoSenderOriginal)
                                {
                                    if (c.IDUsuario != HelperNetWork.IDUsuarioNull)
                                    {
                                        HelperNetWork.LogError(TipoCanalSTR(c) + " Un usuario con ID " + datagramaPTW.Cabecera.IDUsuairoSenderOriginal + " ha mandado un UDP_HombreVivo, por el canal asociado al usuario " + c.IDUsuario, TipoCanal);
                                    }
                                    else
                                    {
                                        c.IDUsuario = datagramaPTW.Cabecera.IDUsuairoSenderOriginal;
                                    }
                                }

                                ADDDataToSend(AvatarTransformadaEnteraMensaje, TipoDatagrama.Sync, 0, c.IDUsuario);
                            }
                            else
                            {
                                AvatarTransformadaEnteraMensaje AvatarTransformadaEnteraMensaje = (AvatarTransformadaEnteraMensaje)Mensaje;
                                HelperNetWork.NetworkControllerPTW.UpdateTransformadaAvatar(AvatarTransformadaEnteraMensaje);
                            }

                        }
                        break;

                    // Acknowledgement from the peer: it is passed to
                    // RemoveDatagramasQueSolicitanAcusedeRecibo together with the side flag,
                    // unless SimularErrorACKRecibido is set, in which case it is only logged.
                    case TipoMensajeNetworkPTW.NetAcuseRecibo:
                        NetAcuseRecibo NetAcuseRecibo = (NetAcuseRecibo)Mensaje;
                        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogACK && maxMensajes > 0)
                        {
                            HelperNetWork.Log(TipoCanalSTR(c) + "::-> Recibido ACUSE DE RECIBO del DatagramaOriginal : " + NetAcuseRecibo.NumeroDatagrama.TostringWithColor(Color.green) + " Mandado por " + NetAcuseRecibo.IDusuarioQueMandaAcusedeRecibo, TipoCanal);
                        }
                        if (SimularErrorACKRecibido)
                        {
                            string cb;
                            if (c.IsClientSide)
                            {
                                cb = TipoCanalSTR(c) + " Acuse de Recibo " + NetAcuseRecibo.NumeroDatagrama + " Simulando Error en la recepcion del ACK recubido del Servidor " + IDUsuario;
                            }
                            else
                            {
                                cb = TipoCanalSTR(c) + " Datagrama " + NetAcuseRecibo.NumeroDatagrama + " Simulando Error en la recepción del ACK recibido del usuario Usuario " + NetAcuseRecibo.IDusuarioQueMandaAcusedeRecibo;
                            }
                            HelperNetWork.Log(cb, TipoCanal, new Color(1, 0, .5f));
                        }
                        else
                        {
                            HelperNetWork.RemoveDatagramasQueSolicitanAcusedeRecibo(!c.IsClientSide, NetAcuseRecibo, TipoCanal, ref c);
                        }
                        break;

                    // Client side of the handshake: the server's NetHelloClient assigns the
                    // ClientID, which is stored on the connection and on the channel and passed to
                    // the audio recorder. UpdateDataGramasRecibidos does not acknowledge datagrams
                    // that start with this message, so the ACK is sent here, and only when the
                    // ClientID changes; a repeated hello with the same id runs the reply again
                    // without a new ACK.
                    case TipoMensajeNetworkPTW.NetHelloClient:
                        NetHelloClient NetHelloClient = (NetHelloClient)Mensaje;
                        bool ClientIDcambio = c.ClientID != NetHelloClient.ClientID;
                        c.ClientID = NetHelloClient.ClientID;
                        this.ClientID = NetHelloClient.ClientID;
                        if (ClientIDcambio)
                        {
                            MandarACK(ref datagramaPTW, c, IDUsuario);
                        }
                        // A client connection should already carry its user id; if it does not,
                        // the channel's IDUsuario is used instead.
                        if (c.IDUsuario == HelperNetWork.IDUsuarioNull)
                        {
                            HelperNetWork.LogError(TipoCanalSTR(c) + " Conexion sin IDusuario Definido!!!, pongo el ClienteID como IDusuario, asegurate de porner el IDUsuario al Crear la Conexion de Cliente!!!!", TipoCanal);
                            c.IDUsuario = IDUsuario;
                        }
                        HelperNetWork.NetworkControllerPTW.AudioRECPTW.IDusuario_ClientID = NetHelloClient.ClientID;
                        // Both branches create the client avatar and answer with a NetHelloServer
                        // that asks for acknowledgement and is sent straight to the server. Only
                        // the audio channel fills in NombreUsuario and HelperNetWork.AvatarURL;
                        // other channels send them empty.
                        if (TipoCanal == CanalComunicacion.CanalAudio)
                        {
                            Reinicializado = true;
                            HelperNetWork.NetworkControllerPTW.CrearAvatarenClienteFromHelloClient(c);

                            var transformadaData = new TransformNetSyncPTW_Data(NetHelloClient.PosicionInicial, c.IDusuario_IDRed);
                            var HS = new NetHelloServer(c.ConectAs, NombreUsuario, IDUsuario, transformadaData, ClientID, HelperNetWork.AvatarURL);
                            if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogHello)
                            {
                                HelperNetWork.Log(TipoCanalSTR(c) + "::-> Recibido un HelloCliente del servidor con ClientID: " + NetHelloClient.ClientID, TipoCanal);
                                HelperNetWork.Log(TipoCanalSTR(c) + ":: Cliente  -> Enviando HelloServer al servidor con ConectAs: " + HS.ConectAs, TipoCanal);
                            }
                            SendData(HS, TipoDatagrama.MandameAcusedeRecibo, ref c, HelperNetWork.IDUsuarioServidor);
                        }
                        else
                        {
                            Reinicializado = true;
                            HelperNetWork.NetworkControllerPTW.CrearAvatarenClienteFromHelloClient(c);

                            var transformadaData = new TransformNetSyncPTW_Data(NetHelloClient.PosicionInicial, c.IDusuario_IDRed);
                            var HS = new NetHelloServer(c.ConectAs, "", IDUsuario, transformadaData, ClientID, "");
                            if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogHello)
                            {
                                HelperNetWork.Log(TipoCanalSTR(c) + "::-> Recibido un HelloCliente del servidor con ClientID: " + NetHelloClient.ClientID, TipoCanal);
                                HelperNetWork.Log(TipoCanalSTR(c) + ":: Cliente  -> Enviando HelloServer al servidor con ConectAs: " + HS.ConectAs, TipoCanal);
                            }
                            SendData(HS, TipoDatagrama.MandameAcusedeRecibo, ref c, HelperNetWork.IDUsuarioServidor);
                        }
                        break;

                    // Server side of the handshake, guarded by the channel's SoyCliente flag
                    // rather than by the connection. It copies the client's ConectAs, name, user
                    // id, initial transform and network id onto the connection. Only the audio
                    // channel reports the finished hello to NetworkControllerPTW.
                    case TipoMensajeNetworkPTW.NetHelloServer:
                        if (!SoyCliente)
                        {
                            NetHelloServer NetHelloServer = (NetHelloServer)Mensaje;
                            c.ConectAs = NetHelloServer.ConectAs;
                            c.NombreJugador = NetHelloServer.NombreUsuario;
                            c.IDUsuario = NetHelloServer.IDusuario_IDRed;
                            c.TransformadaData = NetHelloServer.TransformadaData;
                            if (c.IDusuario_IDRed != NetHelloServer.Cabecera.IDusuario_IDRed)
                            {
                                c.IDusuario_IDRed = NetHelloServer.Cabecera.IDusuario_IDRed;
                            }
                            if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogHello)
                            {
                                HelperNetWork.Log(TipoCanalSTR(c) + "::-> Recibido un HelloServer del ClientID " + c.ClientID + " con ConectAs: " + NetHelloServer.ConectAs + " e IDusuario:" + c.IDUsuario, TipoCanal);
                            }
                            if (TipoCanal == CanalComunicacion.CanalAudio)
                            {
                                HelperNetWork.NetworkControllerPTW.NetHelloServerRecibido(ref c, TipoCanal, NetHelloServer);
                            }
                        }
                        break;
                }
            }
        }
        else
        {
            if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDatagramasEjecucion)
            {
                HelperNetWork.Log(TipoCanalSTR(c) + ":: -> Recibido Datagrama" + datagramaPTW.Cabecera.NumeroDatagrana + " IGNORADO por ejecucion Anterior ", TipoCanal);
            }
        }
    }

    /// <summary>
    /// Processes every datagram received on one connection. They are sorted by datagram number into
    /// a new list, so processing follows number order while c.DatagramasRecibidos keeps its arrival
    /// order. Each datagram must pass CheckCRC32 and the addressing filter; its type then decides
    /// the acknowledgement and ordering bookkeeping before ProcesarMensajesDatagrama runs it.
    /// RemoveACKs_AcuseRecibo_Antiguos is called once after the whole pass, and on the audio
    /// channel received sound is then signalled.
    /// </summary>
    public virtual void UpdateDataGramasRecibidos(ref NetworkConnectionPTW c, ushort ClienteID, bool UpdateFromServerConection)
    {
        var SyncManager = HelperNetWork.NetworkSyncManagerPTW;
        var datagramas = c.DatagramasRecibidos.Datagramas;


        datagramas = datagramas.OrderBy(w => w.Cabecera.NumeroDatagrana).ToList();
        int cc = datagramas.Count;
        for (int i = 0; i < cc; i++)
        {
            DatagramaPTW datagramaPTW = datagramas[i];
            if (datagramaPTW.CheckCRC32)
            {
                // Datagrams read through a server connection are always accepted. Otherwise, a
                // ClienteID of 0 accepts everything, and any other ClienteID leaves the choice to
                // the header's DeboProcesarlo.
                if (UpdateFromServerConection || (!UpdateFromServerConection && (ClienteID == 0 || datagramaPTW.Cabecera.DeboProcesarlo(ClienteID))))
                {
                    bool Aignorar = false;
                    bool mandarAcuseRecibo = true;
                    switch (datagramaPTW.Tipo)
                    {
                        case TipoDatagrama.Normal:
                        case TipoDatagrama.Sync:
                            // Example: with UltimoDataGramaNormalEjecutado at 10, datagram 12
                            // raises it to 12, a second datagram 12 keeps it there, and datagram 8
                            // leaves it at 10 and increments DatagamaDesordenado.
                            if (datagramaPTW.Cabecera.NumeroDatagrana >= UltimoDataGramaNormalEjecutado)
                            {
                                UltimoDataGramaNormalEjecutado = datagramaPTW.Cabecera.NumeroDatagrana;
                            }
                            else
                            {
                                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDatagramasEjecucion)
                                {
                                    HelperNetWork.Log(TipoCanalSTR(c) + "-> Recibido Datagrama" + datagramaPTW.Cabecera.NumeroDatagrana + " IGNORADO por ser anterior a " + UltimoDataGramaNormalEjecutado + "  ", TipoCanal);
                                }
                                DatagamaDesordenado++;
                            }
                            break;
                        case TipoDatagrama.MandameAcusedeRecibo:
                        case TipoDatagrama.SyncForAll_MandarAcuseRecibo:
                            // Datagrams that ask for acknowledgement get one through MandarACK,
                            // which sets ignorar when this connection already executed a copy;
                            // that flag then decides whether the messages run again. A datagram
                            // whose first message is NetHelloClient is not acknowledged here and
                            // always runs, because its ACK comes from the NetHelloClient handler.
                            if (datagramaPTW.netDataObjecs.Count == 0)
                            {
                                MandarACK(ref datagramaPTW, c, IDUsuario);
                            }
                            else
                            if (datagramaPTW.netDataObjecs[0].Tipo != TipoMensajeNetworkPTW.NetHelloClient)
                            {
                                MandarACK(ref datagramaPTW, c, IDUsuario);
                                Aignorar = datagramaPTW.ignorar;
                            }
                            else
                            {
                                Aignorar = false;
                            }
                            break;
                        // Sound and Inicial datagrams need no acknowledgement or ordering check
                        // and go straight to ProcesarMensajesDatagrama.
                        case TipoDatagrama.Sound:
                        case TipoDatagrama.Inicial:
                            break;

                    }
                    if (mandarAcuseRecibo)
                    {
                        if (!Aignorar)
                        {
                            ProcesarMensajesDatagrama(ref c, datagramaPTW, SyncManager);
                        }
                        else
                        {
                            if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDatagramasEjecucion)
                            {
                                HelperNetWork.Log(TipoCanalSTR(c) + ":: -> Recibido Datagrama" + datagramaPTW.Cabecera.NumeroDatagrana + " IGNORADO por ejecucion Anterior ", TipoCanal);
                            }
                        }
                    }
                }
                else
                {
                    if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDatagramasEjecucion)
                    {
                        HelperNetWork.Log(TipoCanalSTR(c) + "-> Recibido Datagrama" + datagramaPTW.Cabecera.NumeroDatagrana + " IGNORADO por ser ENVIADO por mi, o reenviado por el servidor hacia mi de nuevo o porque soy un host y el servidor me lo envia.  ", TipoCanal);
                    }
                }
            }
            else
            {
                // A CRC mismatch drops the datagram without acknowledging it or running it.
                HelperNetWork.Log("ERROR:: ".TostringWithColor(Color.red) + TipoCanalSTR(c) + "-> Recibido Datagrama" + datagramaPTW.Cabecera.NumeroDatagrana.TostringWithColor(Color.white) + " IGNORADO por malformación al no coincidir el CRC32!!!", TipoCanal);
            }
        }
        c.RemoveACKs_AcuseRecibo_Antiguos();
        if (c.TipoCanal == CanalComunicacion.CanalAudio)
        {
            ProcesarDatagramasdeAudioRecibidos(c);
        }
    }


    /// <summary>
    /// Raises AudioRecibido when the first entry of the connection's received list, in arrival
    /// order, is a Sound datagram. Client and server connections behave the same way, and an empty
    /// list raises nothing.
    /// </summary>
    public void ProcesarDatagramasdeAudioRecibidos(NetworkConnectionPTW c)
    {
        if (c.IsClientSide)
        {
            if (c.DatagramasRecibidos.Datagramas.Count > 0)
            {
                if (c.DatagramasRecibidos.Datagramas[0].Tipo == TipoDatagrama.Sound)
                {
                    AudioRecibido?.Invoke(c);
                }
            }
        }
        else
        {
            if (c.DatagramasRecibidos.Datagramas.Count > 0)
            {
                if (c.DatagramasRecibidos.Datagramas[0].Tipo == TipoDatagrama.Sound)
                {
                    AudioRecibido?.Invoke(c);
                }
            }
        }

    }



    /// <summary>
    /// The base version only logs an error, so a channel driven through this overload has to
    /// override it.
    /// </summary>
    public virtual void ScheduleUpdate(NetCoreBasePTW NetCoreBasePTW)
    {
        Debug.LogError(" Se ha llamado directamente a CanalBase.ScheduleUpdate!!! " + TipoCanal.ToString());
    }
    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void ScheduleUpdate()
    {
    }

    /// <summary>
    /// Server-side acceptance of a new driver connection. It wraps the connection with the given
    /// ClientID and no user id yet (HelperNetWork.IDUsuarioNull), adds it to Conexiones, and starts
    /// the handshake with a NetHelloClient that asks for acknowledgement. The user id is filled in
    /// later from the client's NetHelloServer or from its first sync message. NetCoreBasePTW is
    /// kept so that SendData can report errors later.
    /// </summary>
    public void AddConexion(NetworkConnection c, ushort ClienteID, NetCoreBasePTW NetCoreBasePTW)
    {
        this.NetCoreBasePTW = NetCoreBasePTW;
        NetworkConnectionPTW NetworkConnectionPTW = new NetworkConnectionPTW(this, m_driver, true, ClienteID, TipoNetCoreConexion.Nodefinido, "", HelperNetWork.IDUsuarioNull);
        NetworkConnectionPTW.m_connection = c;

        Conexiones.Add(NetworkConnectionPTW);

        var HC = new NetHelloClient(NetworkConnectionPTW.ClientID, this.ClientID, HelperNetWork.PosicionInicialAvatars);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogHello)
        {
            HelperNetWork.Log(TipoCanalSTR(NetworkConnectionPTW) + " Servidor-> Mandando un HelloCliente con IDCliente: " + NetworkConnectionPTW.ClientID, TipoCanal);
        }

        // Sent directly rather than queued, so it goes out before the accepted events fire.
        SendData(HC, TipoDatagrama.MandameAcusedeRecibo, ref NetworkConnectionPTW, NetworkConnectionPTW.ClientID);
        this.NetCoreBasePTW?.ConexionAceptadaRaise(this, ref NetworkConnectionPTW, StatusCode.Success);
        ConexionAceptadaRaise(NetworkConnectionPTW);
    }


    /// <summary>
    /// Queues the message's serialized bytes through the byte overload.
    /// </summary>
    public DatagramasPTW ADDDataToSend(NetMensajeBase Mensaje, TipoDatagrama tipo, long IDUsuarioDestino, long IDusuarioOriginal)
    {
        return ADDDataToSend(Mensaje.Bytes, tipo, IDUsuarioDestino, IDusuarioOriginal);
    }



    /// <summary>
    /// Appends bytes to the shared outgoing set. The channel's IDUsuario goes in as the immediate
    /// sender, while IDusuarioOriginal keeps the user that produced the data, so relayed messages
    /// keep their author.
    /// </summary>
    public DatagramasPTW ADDDataToSend(byte[] datos, TipoDatagrama tipo, long IDUsuarioDestino, long IDusuarioOriginal)
    {
        return DatagramasaEnviar.AddDatos(TipoCanal, datos, tipo, IDUsuario, IDusuarioOriginal, IDUsuarioDestino);

    }

    /// <summary>
    /// Queues a ready-made datagram under its own Canal value rather than under this channel's
    /// TipoCanal.
    /// </summary>
    public void AddDatagrama(DatagramaPTW datagrama)
    {
        DatagramasaEnviar.AddDatagrama(datagrama, datagrama.Canal);

    }

    /// <summary>
    /// Builds a one-message datagram and sends it to a single connection at once, bypassing
    /// DatagramasaEnviar; the handshake uses it.
    /// </summary>
    public void SendData(NetMensajeBase NetdataObject, TipoDatagrama TipoDatagrama, ref NetworkConnectionPTW Conexion, long IDUsuairoDestino)
    {
        DatagramaPTW Datagrama = new DatagramaPTW(TipoCanal, TipoDatagrama, this.ClientID, IDUsuario, IDUsuairoDestino);
        Datagrama = Datagrama.AddDatos(NetdataObject.Bytes);

        Datagrama.CalcularCRC32();
        SendDatagrama(Datagrama, ref Conexion);
    }

    /// <summary>
    /// Low-level send of one datagram's bytes. Only arrays whose length equals
    /// LongitudTotalDatagrama for this channel are accepted; any other length is reported as
    /// NetworkPacketOverflow and returns false. A BeginSend that does not succeed raises ErrorSend
    /// and returns false, and an exception is reported as NetworkArgumentMismatch.
    /// </summary>
    internal bool SendData(byte[] dataO, ref NetworkConnectionPTW c)
    {
        try
        {
            int lenght = dataO.Length;
            if (lenght == HelperNetWork.NetworkSyncManagerPTW.LongitudTotalDatagrama(TipoCanal))
            {
                var localEndpoint = m_driver.LocalEndPoint();
                // The idle timers are cleared before BeginSend, so an attempt that fails at
                // BeginSend still resets them.
                c.TimeWithoutSendData = 0;
                var remoteEndpoint = m_driver.RemoteEndPoint(c.m_connection);
                TimeWithoutSendData = 0;
                c.SendErrorStatus = (StatusCode)m_driver.BeginSend(c.m_connection, out DataStreamWriter writer);
                if (c.SendErrorStatus != StatusCode.Success)
                {
                    ErrorSend?.Invoke(this, "Error send " + c.SendErrorStatus.ToString(), c.SendErrorStatus);
                    HelperNetWork.LogError((SoyCliente ? "Cliente:" : "Servidor") + "-> " + "Error Send".TostringWithColor(Color.red) + " " +
                        localEndpoint.Port + " Canal: " + c.TipoCanal.ToString() + "Error: " +
                        c.SendErrorStatus.ToString(), TipoCanal);
                    return false;
                }

                // Allocator.Temp memory is released by Unity at the end of the frame, so this
                // array is not disposed here.
                NativeArray<byte> Destino2 = new NativeArray<byte>(lenght, Allocator.Temp);
                Destino2.CopyFrom(dataO);

                writer.WriteBytes(Destino2);

                m_driver.EndSend(writer);
                // Adds the full datagram length to the connection's per-frame sent-bytes counter.
                c.BytesEnviadosCiclo += (uint)lenght;

                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDataConnection)
                {
                    HelperNetWork.Log((SoyCliente ? "Cliente:" : "Servidor")
                    + "-> m_driver asociado al puerto " + localEndpoint.Port + " Canal: " + c.TipoCanal.ToString(), TipoCanal);
                }

                return true;
            }
            else
            {
                string mensaje = "Se están intentdo enviar " + lenght + " bytes que son distintos a la longitud del Datagrama " + HelperNetWork.NetworkSyncManagerPTW.LongitudTotalDatagrama(TipoCanal) + ". No se debe llamar directamente a esta funcion con un array de bytes, se deben introducir previamente en un datagrama y mandar el datagrama completo";
                Debug.LogError(mensaje);
                NetCoreBasePTW?.ErrorSendRaise(this, mensaje, StatusCode.NetworkPacketOverflow);
                return false;
            }

        }
        catch (Exception e)
        {
            Debug.LogError("Error en SendData: " + e.Message);
            NetCoreBasePTW?.ErrorSendRaise(this, e.Message, StatusCode.NetworkArgumentMismatch);
            return false;
        }
    }

    /// <summary>
    /// Answers a datagram that asked for acknowledgement. The ACK is queued on DatagramasaEnviar
    /// every time, duplicates included; it goes to the server from a client connection, or to the
    /// datagram's sender from a server connection. The connection's record of executed datagrams
    /// then decides the outcome: the first time, ignorar is cleared, the datagram is recorded and
    /// the ACK is returned; a copy already recorded gets ignorar set and the method returns null.
    /// Example: datagram 57 resent after a lost ACK is acknowledged again, but its messages do not
    /// run twice.
    /// </summary>
    public NetAcuseRecibo MandarACK(ref DatagramaPTW datagramaconAcusederecibo, NetworkConnectionPTW c, long IDUsuario)
    {
        if (SimularErrorACKMandado)
        {
            string cb;
            if (c.IsClientSide)
            {
                cb = TipoCanalSTR(c) + " Datagrama " + datagramaconAcusederecibo.Cabecera.NumeroDatagrana + " Simulando Error al Mandar el ACK al Servidor " + IDUsuario;
            }
            else
            {
                cb = TipoCanalSTR(c) + " Datagrama " + datagramaconAcusederecibo.Cabecera.NumeroDatagrana + " Simulando Error al Mandar el ACK Usuario " + datagramaconAcusederecibo.Cabecera.IDusuarioSender;
            }
            HelperNetWork.Log(cb, TipoCanal, new Color(1, 0, .5f));
            return null;
        }
        // A datagram flagged ProcesadoError gets no ACK, and its ignorar flag is left unchanged.
        if (datagramaconAcusederecibo.ProcesadoError == false)
        {
            var DatagramaAConfirmar = datagramaconAcusederecibo.Cabecera.NumeroDatagrana;
            var IdDestino = c.IsClientSide ? HelperNetWork.IDUsuarioServidor : datagramaconAcusederecibo.Cabecera.IDusuarioSender;

            var NetAcuseRecibo = new NetAcuseRecibo(datagramaconAcusederecibo, IDUsuario, c.ClientID);
            ADDDataToSend(NetAcuseRecibo.Bytes, TipoDatagrama.AcusedeRecibo, IdDestino, IDUsuario);
            int idx = c.DatagramaYaProcesadoIndex(datagramaconAcusederecibo, TipoCanal);
            if (idx == -1)
            {
                datagramaconAcusederecibo.ignorar = false;
                c = c.DatagramasConAcusedeReciboEjecutados_ADD(datagramaconAcusederecibo, TipoCanal);
                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogACK)
                {
                    string cb;
                    if (c.IsClientSide)
                    {
                        cb = TipoCanalSTR(c) + " Datagrama " + datagramaconAcusederecibo.Cabecera.NumeroDatagrana.TostringWithColor(Color.green) + " con Solicitando ACK del Servidor, Mandando el ACK al Servidor " + IDUsuario;
                    }
                    else
                    {
                        cb = TipoCanalSTR(c) + " Datagrama " + datagramaconAcusederecibo.Cabecera.NumeroDatagrana.TostringWithColor(Color.green) + " con Solicitando ACK. Mandando el ACK al Usuario " + datagramaconAcusederecibo.Cabecera.IDusuarioSender;
                    }
                    HelperNetWork.Log(cb, TipoCanal);
                }
                return NetAcuseRecibo;
            }
            else
            {
                datagramaconAcusederecibo.ignorar = true;
                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.DataGramasIgnorados)
                {
                    string cb;
                    if (c.IsClientSide)
                    {
                        cb = TipoCanalSTR(c) + " Datagrama " + datagramaconAcusederecibo.Cabecera.NumeroDatagrana.TostringWithColor(new Color(1, 1, 0)) + " del Servidor " + datagramaconAcusederecibo.Cabecera.IDUsuairoSenderOriginal + " recibido del Servidor y  YA PROCESADO , reenviando el ACK!!!";
                    }
                    else
                    {
                        cb = TipoCanalSTR(c) + " Datagrama " + datagramaconAcusederecibo.Cabecera.NumeroDatagrana.TostringWithColor(new Color(1, 1, 0)) + " recibido del cliente " + datagramaconAcusederecibo.Cabecera.IDUsuairoSenderOriginal + " y  YA PROCESADO , reenviando el ACK!!!";
                    }
                    HelperNetWork.Log(cb, TipoCanal);
                }
                return null;
            }
        }

        return null;
    }

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void UpdateHombreVivo()
    {

    }
}
