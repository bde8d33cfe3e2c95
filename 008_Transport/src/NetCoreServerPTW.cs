/*
 * Runs the server side of the transport. Each frame it polls every channel's connections for data
 * and disconnect events, hands connections with buffered data to DatosRecibidosServidor
 * subscribers, processes received datagrams, flushes queued sends and resends datagrams whose
 * acknowledgement has not arrived. Channels live in the Canales collection, set up by the
 * constructor, and Init starts a channel's listener on a port. Connections are copied out of each
 * channel's list and written back after any call that takes them by ref. Resend bookkeeping is a
 * list held by HelperNetWork.NetworkControllerPTW, shared by all channels, each entry tagged with
 * its channel and frame.
 */
using System;
using System.Collections.Generic;
using Unity.Collections;
using Unity.Networking.Transport;
using Error = Unity.Networking.Transport.Error;
using PorralCore;
using UnityEngine;
using Image = UnityEngine.UI.Image;
using Button = UnityEngine.UI.Button;
using I2.Loc;

public class NetCoreServerPTW : NetCoreBasePTW
{
    public event MensajeString EscuchandoOK;

    /// <summary>
    /// This is the last issued client ID. ClienteIDCount advances it, while
    /// UpdateDataGramasRecibidosServidor passes its current value without advancing it.
    /// </summary>
    private ushort ClienteID;
    public ushort ClienteIDCount
    {
        get
        {
            // Each read advances the ID and wraps modulo 65535. Starting at 0, the first read
            // returns 1; after 65534 the next read returns 0, so 65535 is never handed out.
            ClienteID = (ushort)((ClienteID + 1) % ushort.MaxValue);
            return ClienteID;
        }
    }
    public bool EnvetosAsociados = false;

    public NetCoreServerPTW() : base()
    {  
        // An existing Canales from the base is reused. Handlers are attached only while the
        // channels report none attached yet, guarding against subscribing the same collection
        // twice.
        if (Canales == null) { Canales = new Canales(); }
        Canales.CrearCanales(false);
        if (!Canales.AsociadosEventos)
        {
            this.Canales.ConexionCerrada+= Canales_ConexionCerrada;
            this.Canales.ConexionAceptada += Canales_ConexionAceptada;
            this.Canales.AudioRecibido += Canales_AudioRecibido;
            this.Canales.ErrorPuerto += Canales_ErrorPuerto;         
            this.Canales.ErrorSend += Canales_ErrorSend;
            this.Canales.PuertoEscuchando += Canales_PuertoEscuchando;          
        }
        
    }

    /// <summary>
    /// Sums sent and received byte counters for one user across all channels. Channels where the
    /// user has no connection add nothing, so both totals end at zero when the user is found
    /// nowhere.
    /// </summary>
    internal void BytesEnviadosRecibidos(long IDUsuario, ref float bytesEnviados, ref float bytesRecibidos)
    {
        bytesEnviados = 0;
        bytesRecibidos = 0;
        for (int i = 0; i < Canales.Count; i++)
        {
            NetworkConnectionPTW networkConnectionPTW = Canales[i].DameUsuario(IDUsuario);
            if (networkConnectionPTW != null)
            {
                bytesEnviados += networkConnectionPTW.BytesEnviados;
                bytesRecibidos += networkConnectionPTW.BytesRecibidos;
            }           
        }

    }

    /// <summary>
    /// Wraps a single datagram in a one-item batch so it takes the same broadcast path as
    /// SendDatagramasATodos.
    /// </summary>
    internal void SendDatagramaATodos(CanalComunicacion Canal, DatagramaPTW datagrama)
    {
        DatagramasPTW datagramas = new DatagramasPTW(Canal, datagrama.Tipo, false);
        datagramas.AddDatagrama(datagrama,Canal);
        SendDatagramasATodos(Canal, datagramas);
    }

    /// <summary>
    /// Sends every datagram of the batch to each connection on the channel whose ConectAs is set.
    /// Nodefinido connections are skipped, and an empty batch sends nothing.
    /// </summary>
    internal void SendDatagramasATodos(CanalComunicacion Canal,  DatagramasPTW datagramas)
    {
        if (datagramas.Datagramas.Count > 0)
        {
            CanalBase CanalBase = Canales[Canal];
            List<NetworkConnectionPTW> Conexiones = CanalBase.Conexiones;
            int Count = Conexiones.Count;
            for (int j = 0; j < Count; j++)
            {
                NetworkConnectionPTW Conexion = Conexiones[j];
                if (Conexion.ConectAs != TipoNetCoreConexion.Nodefinido)
                {
                    SendDatagramasPorelCanalAlaConexion(CanalBase, datagramas, ref Conexion);
                    // The send takes the connection by ref and may replace it, so the result is
                    // stored back into the channel's list.
                    Conexiones[j] = Conexion;

                }

            }
        }
    }

    /// <summary>
    /// Broadcasts like SendDatagramasATodos. As written, the inner test passes for any batch type,
    /// SyncForAll included.
    /// </summary>
    internal void SendDatagramasSynCaTodos(CanalComunicacion Canal, DatagramasPTW datagramas)
    {
        if (datagramas.Datagramas.Count > 0)
        {
            CanalBase CanalBase = Canales[Canal];
            List<NetworkConnectionPTW> Conexiones = CanalBase.Conexiones;
            int Count = Conexiones.Count;
            for (int j = 0; j < Count; j++)
            {
                NetworkConnectionPTW Conexion = Conexiones[j];
                if (Conexion.ConectAs != TipoNetCoreConexion.Nodefinido)
                {
                    bool dddd = false;
                    if (datagramas.Tipo != TipoDatagrama.SyncForAll || !dddd)
                    {
                        SendDatagramasPorelCanalAlaConexion(CanalBase, datagramas, ref Conexion);
                        Conexiones[j] = Conexion;

                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Envia los datagramas por el canal indicado a una conexion cliente en concreto
    /// </summary>
    /// <param name="Canal">Canal de comunicacion</param>
    /// <param name="datagramas">Datagramas a enviar</param>
    /// <param name="C">Conexion cliente</param>
    public void SendDatagramasPorelCanalAlaConexion(CanalComunicacion Canal, DatagramasPTW datagramas, ref NetworkConnectionPTW C)
    {

        // Resolves the channel enum to its channel object and defers to the overload below.
        CanalBase CanalBase = Canales[Canal];
        SendDatagramasPorelCanalAlaConexion(CanalBase, datagramas, ref C);
       
    }

    public void SendDatagramasPorelCanalAlaConexion(CanalBase CanalBase, DatagramasPTW datagramas, ref NetworkConnectionPTW C)
    {
        // Each datagram is sent on its own through SendData, in list order, all on the same
        // connection passed by ref.
        if (datagramas.Datagramas.Count > 0)
        {           
            int Count = datagramas.Datagramas.Count;
            for (int j = 0; j < Count; j++)
            {
                CanalBase.SendData(datagramas.Datagramas[j].Datos, ref C);
            }

        }
    }

    public void Init(CanalComunicacion Canal)
    {
        // Uses the port already configured on that channel.
        Init(Canal,Canales[Canal].Port);
    }

    public void Init(CanalComunicacion Canal, int Port)
    {
        // The channel must be a Canalservidor or the cast throws. The server's user ID is set
        // before the listener starts on the port.
        Canalservidor canalservidor = (Canalservidor)Canales[Canal];
        IDUsuario = HelperNetWork.IDUsuarioServidor;
        canalservidor.InitServer(Port);

    }

    public override void LateUpdatePTW()
    {
        base.LateUpdatePTW();
        Canales.LateUpdatePTW();
    }

    public override void PreUpdatePTW()
    {
        base.PreUpdatePTW();
    }

    public override void Dispose(CanalComunicacion Canal)
    {
        base.Dispose(Canal);      
    }

    /// <summary>
    /// For each channel, in this order: add the frame time to its idle counter, schedule the driver
    /// update, drain events (which also processes and sends datagrams), then resend unacknowledged
    /// ones.
    /// </summary>
    public override void UpdatePTW()
    {      
        base.UpdatePTW();

        int Count = this.Canales.Count;
        for (int i = 0; i < Count; i++)
        {
            CanalBase CanalBase = this.Canales[i];
            CanalBase.TimeWithoutSendData += Time.deltaTime;
            ScheduleUpdate(CanalBase);
            UpdateEvents(CanalBase);
            ReEnviarDatagramasSinAcusedeRecibo(CanalBase);
            
        }


    }

    /// <summary>
    /// Walks the shared resend list and picks entries on this channel that are older than
    /// FotogramasReenvio frames. It resends each one, falling back to a fresh lookup of the user's
    /// connection when the stored connection did not send.
    /// </summary>
    internal override void ReEnviarDatagramasSinAcusedeRecibo(CanalBase CanalBase)
    {
        base.ReEnviarDatagramasSinAcusedeRecibo(CanalBase);
        int Count = HelperNetWork.NetworkControllerPTW.ListaDatagramasSolicitantesAcuseRecibo.Count;
        CanalComunicacion Canal = CanalBase.TipoCanal;
        for (int i = 0; i < Count; i++)
        {
            try
            {
                DatagramasSolicitantesAcuseRecibo DatagramasSolicitantesAcuseRecibo = HelperNetWork.NetworkControllerPTW.ListaDatagramasSolicitantesAcuseRecibo[i];
                // Example: with FotogramasReenvio at 5 and an entry stamped at frame 100, the
                // entry is resent at frame 106, then restamped so the next try waits again.
                if (HelperNetWork.NumFrame > DatagramasSolicitantesAcuseRecibo.Frame + FotogramasReenvio
                    && DatagramasSolicitantesAcuseRecibo.Canal == Canal)
                {
                    NetworkConnectionPTW Conexion = DatagramasSolicitantesAcuseRecibo.Conexion;
                    
                    // Only a connected stored connection gets the first attempt. Otherwise Enviado
                    // keeps its previous value and the fallback below runs if that value is false.
                    if (Conexion.state == NetworkConnection.State.Connected)
                    {
                        DatagramasSolicitantesAcuseRecibo.Datagrama = CanalBase.SendDatagrama(DatagramasSolicitantesAcuseRecibo.Datagrama, ref Conexion, true);
                    }
                    // The retry count grows on every pass that reaches here, whether or not a send
                    // happened.
                    DatagramasSolicitantesAcuseRecibo.Reenvios ++ ;
                    if (!DatagramasSolicitantesAcuseRecibo.Datagrama.Enviado)
                    {
                        // The user's connection is looked up again by user ID on this channel.
                        // When found, it is used for a second attempt and stored in the entry.
                        Conexion = DameNuevaConexiondeUsuario(DatagramasSolicitantesAcuseRecibo.IDusuarioQueDebeMandarAcusedeRecibo, CanalBase);
                        if (Conexion != null)
                        {
                            DatagramasSolicitantesAcuseRecibo.Datagrama = CanalBase.SendDatagrama(DatagramasSolicitantesAcuseRecibo.Datagrama, ref Conexion, true);
                            DatagramasSolicitantesAcuseRecibo.Conexion = Conexion;
                            if (!DatagramasSolicitantesAcuseRecibo.Datagrama.Enviado)
                            {                                
                                HelperNetWork.Log(CanalBase.TipoCanalSTR(Conexion).TostringWithColor(Color.white) + "Servidor-> Datagrama " + DatagramasSolicitantesAcuseRecibo.Datagrama.NumeroDatagrama.TostringWithColor(Color.white) + " no Reenviado!!! al usuario " + DatagramasSolicitantesAcuseRecibo.IDusuarioQueDebeMandarAcusedeRecibo, CanalBase.TipoCanal, Color.red);
                            }
                        }
                        else
                        {
                            // With no connection for the user, the entry stays queued until it
                            // exceeds 100 retries and is then dropped.
                            if (DatagramasSolicitantesAcuseRecibo.Reenvios > 100)
                            {

                                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogReenvioDatagramas)
                                {
                                    HelperNetWork.Log(CanalBase.TipoCanalSTR(Conexion).TostringWithColor(Color.white) + ":: -> Reenvio el Datagrama" + DatagramasSolicitantesAcuseRecibo.Datagrama.Cabecera.NumeroDatagrana.ToString() + " al usuario " + Conexion.NombreJugador + "  del Cual no he recibido el ACK ", CanalBase.TipoCanal, new Color(1, 0, 1));
                                }
                                
                                // Removing at i shifts the later entries down, so Count is
                                // refreshed and i stepped back to visit the next entry at the same
                                // index.
                                HelperNetWork.NetworkControllerPTW.ListaDatagramasSolicitantesAcuseRecibo.RemoveAt(i);
                                Count = HelperNetWork.NetworkControllerPTW.ListaDatagramasSolicitantesAcuseRecibo.Count;
                                i--;
                                continue;
                            }
                        }                      
                    }
                    else
                    {
                        // After a successful first send, the connection (possibly updated through
                        // ref) is stored in the entry.
                        DatagramasSolicitantesAcuseRecibo.Conexion = Conexion;
                    }

                    // Restamps the frame so the next resend waits another FotogramasReenvio
                    // frames, then writes the entry back into the list.
                    DatagramasSolicitantesAcuseRecibo.Frame = HelperNetWork.NumFrame;
                    HelperNetWork.NetworkControllerPTW.ListaDatagramasSolicitantesAcuseRecibo[i] = DatagramasSolicitantesAcuseRecibo;


                    // Entries whose responsible user is IDUsuarioNull are dropped after more than
                    // 10 retries. The log below still runs for them, after the removal.
                    if (DatagramasSolicitantesAcuseRecibo.Reenvios > 10 && DatagramasSolicitantesAcuseRecibo.IDusuarioQueDebeMandarAcusedeRecibo == HelperNetWork.IDUsuarioNull)
                    {
                        HelperNetWork.NetworkControllerPTW.ListaDatagramasSolicitantesAcuseRecibo.RemoveAt(i);
                        Count = HelperNetWork.NetworkControllerPTW.ListaDatagramasSolicitantesAcuseRecibo.Count;
                        i--;
                    }

                    if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogReenvioDatagramas)
                    {
                        
                        if (Conexion != null)
                        {
                            HelperNetWork.Log(CanalBase.TipoCanalSTR(Conexion).TostringWithColor(Color.white) + ":: -> Reenvio el Datagrama" + DatagramasSolicitantesAcuseRecibo.Datagrama.Cabecera.NumeroDatagrana.ToString() + " al usuario " + (Conexion).NombreJugador + "  del Cual no he recibido el ACK ", CanalBase.TipoCanal, new Color(1, 0, 1));
                        }
                        else
                        {
                            HelperNetWork.Log(CanalBase.TipoCanalSTR(DatagramasSolicitantesAcuseRecibo.Conexion).TostringWithColor(Color.white) + ":: -> Reenvio el Datagrama" + DatagramasSolicitantesAcuseRecibo.Datagrama.Cabecera.NumeroDatagrana.ToString() + " al usuario " + (DatagramasSolicitantesAcuseRecibo.Conexion).NombreJugador + "  del Cual no he recibido el ACK ", CanalBase.TipoCanal, new Color(1, 0, 1));
                        }
                       
                    }

                }
            }
            catch (Exception e)
            {
                // A failure on one entry is logged, and the loop moves on to the next index.
                DebugPTW.LogError("Error al reeviar el datagrama!!!:" + e.StackTrace);
            }

        }
    }

    /// <summary>
    /// Returns the first connection on the channel with the given user ID, or null when there is
    /// none.
    /// </summary>
    private NetworkConnectionPTW DameNuevaConexiondeUsuario(long IDusuarioQueDebeMandarAcusedeRecibo, CanalBase Canal)
    {

        int IndexOF = Canal.Conexiones.FindIndex(q => q.IDUsuario == IDusuarioQueDebeMandarAcusedeRecibo);
        if (IndexOF != -1)
        {
            return Canal.Conexiones[IndexOF];
        }
        return null;

    }

    private void SendDatagramasaEnviar(CanalBase Canal)
    {
        Canal.SendDatagramasaEnviar();
    }

    int Frame_UpdateDataGramasRecibidosServidor = 0;
    /// <summary>
    /// Lets the channel process the datagrams received on each connection, passing the current
    /// client ID. Each possibly replaced connection is stored back.
    /// </summary>
    public void UpdateDataGramasRecibidosServidor(CanalBase canal)
    {
        Frame_UpdateDataGramasRecibidosServidor = Time.frameCount;

        for (int i = 0; i < canal.Conexiones.Count; i++)
        {
            NetworkConnectionPTW Conexion = canal.Conexiones[i];
            canal.UpdateDataGramasRecibidos(ref Conexion, ClienteID, true);
            canal.Conexiones[i] = Conexion;
        }
    }

    protected  override void ScheduleUpdate(CanalBase CanalBase)
    {
        ((Canalservidor)CanalBase).ScheduleUpdate(this);
    }

    /// <summary>
    /// Drains network events for every created connection on the channel and gathers the
    /// connections whose buffer holds data. It raises DatosRecibidosServidor if any data arrived,
    /// then processes received datagrams and flushes queued sends.
    /// </summary>
    protected override void UpdateEvents(CanalBase TipoCanal)
    {
        List<NetworkConnectionPTW> ConexionesConMensajeNuevo = new List<NetworkConnectionPTW>();
        DataStreamReader m_Reader;
        bool HayDatosNuevos = false;
        CanalBase Canal = TipoCanal;

        int Count = Canal.Conexiones.Count;
        for (int i = 0; i < Count; i++)
        {
            NetworkConnectionPTW Conexion = Canal.Conexiones[i];
            if (!Conexion.IsCreated)
            {
                // A connection that is not created is skipped; the later connections, the data
                // event, datagram processing and sending still run for this frame.
                continue;
            }        
            bool referente_Refference_to_a_break_out_of_while = false;
            NetworkEvent.Type eventrecived;

            // The channel's full datagram length is fetched once per connection and sizes the
            // buffer for every data event.
            int Longitud = HelperNetWork.NetworkSyncManagerPTW.LongitudTotalDatagrama(TipoCanal.TipoCanal);            
            // Polling ends when the connection has no more events, or right after a disconnect,
            // leaving any later events unread this frame.
            while (!referente_Refference_to_a_break_out_of_while 
                && (eventrecived = Canal.m_driver.PopEventForConnection(Conexion.m_connection, out m_Reader)) != NetworkEvent.Type.Empty)
            {
                if (eventrecived == NetworkEvent.Type.Data)
                {
                    // The buffer uses Allocator.Temp, so it lives only for the current frame.
                    NativeArray<byte> Datos = new NativeArray<byte>(Longitud,Allocator.Temp, HelperNetWork.NativeArrayOptions);
                    m_Reader.ReadBytes(Datos);
                    // AddDataToBuffer returns the updated connection, which replaces the local
                    // copy.
                    Conexion = Conexion.AddDataToBuffer(Datos, false, Canal);

                    HayDatosNuevos = true;
                }
                else if (eventrecived == NetworkEvent.Type.Disconnect)
                {
                    // The disconnect payload is read as one byte. If indexing it fails, the reason
                    // stays 0.
                    NativeArray<byte> NA_Datos = new NativeArray<byte>(1, Allocator.Temp, HelperNetWork.NativeArrayOptions);
                    m_Reader.ReadBytes(NA_Datos);
                    Error.DisconnectReason Reason = 0;
                    try
                    {
                        Reason = (Error.DisconnectReason)NA_Datos.ToArray()[0];
                    }
                    catch (Exception) { }

                    // Subscribers are told about the close before the local copy is reset to its
                    // default state.
                    ConexionCerradaRaise(Canal, Conexion, Reason);
                    Conexion = Conexion.SetDefault();
                    referente_Refference_to_a_break_out_of_while = true;
                }
            }
            // A connection is listed whenever its buffer is non-empty, even if its bytes arrived
            // on an earlier frame.
            if (Conexion.LongitudBuffer != 0)
            {
                ConexionesConMensajeNuevo.Add(Conexion);
            }

        }


        // The event fires only when some data event arrived this frame, but the list may also
        // include connections holding older buffered data.
        if (HayDatosNuevos)
        {
            DatosRecibidosServidor?.Invoke(ConexionesConMensajeNuevo);
        }

        // Received datagrams are processed after subscribers see the new data, and queued outgoing
        // datagrams are sent last.
        UpdateDataGramasRecibidosServidor(TipoCanal);

        SendDatagramasaEnviar(TipoCanal);

     
    }

    public delegate void ConexionDataServer(List<NetworkConnectionPTW> Conexiones);
    public event ConexionDataServer DatosRecibidosServidor;

    /// <summary>
    /// Sends one audio datagram to a single client over the audio channel, with the flag false
    /// where the resend path passes true.
    /// </summary>
    internal void SendAudioToClient(DatagramaPTW datagramaPTW, ref NetworkConnectionPTW conexion)
    {       
        Canales[CanalComunicacion.CanalAudio].SendDatagrama(datagramaPTW, ref conexion, false);
    }

    /// <summary>
    /// Returns true for any speaker and listener pair.
    /// </summary>
    internal bool PuedeOirme(long Charlatan, long Oyente)
    {
        return true;
    }

    /// <summary>
    /// Builds one avatar-creation message for the new connection's user and sends it, requesting
    /// acknowledgement, to every other connection on the channel. An exception is logged and ends
    /// the loop.
    /// </summary>
    internal void EnviarNuevoAvatarATodoslosClientes(NetworkConnectionPTW c, CanalComunicacion CanalComunicacion ,NetHelloServer NHS)
    {
        try
        {
            NetCargarNuevoAvatarMensaje NCNAM = new NetCargarNuevoAvatarMensaje(c.IDUsuario, c.NombreJugador, c.TransformadaData,c.Avatar ,NHS.AvatarURL);
            var Canal = Canales[CanalComunicacion];
            int Count = Canal.Conexiones.Count;
            for (int j = 0; j < Count; j++)
            {
                NetworkConnectionPTW Conexion = Canal.Conexiones[j];   
                if(Conexion.IDUsuario != c.IDUsuario)
                {
                    // Each send may replace the connection through ref, so it is written back into
                    // the list right after.
                    Canal.SendData(NCNAM, TipoDatagrama.MandameAcusedeRecibo, ref Conexion, HelperNetWork.IDDestinoTodos);
                    Canal.Conexiones[j] = Conexion;
                }             
            }
        }
        catch (Exception e)
        {
            HelperNetWork.LogError("EnviarNuevoAvatarATodoslosClientes: " + e.Message, CanalComunicacion);
        }
    }

    /// <summary>
    /// Sends the new client one batch, marked as requesting acknowledgement, with an
    /// avatar-creation message for every known avatar except its own.
    /// </summary>
    internal void MandarAlClienteNuevoCrearTodosLosAvataresExistentes(ref NetworkConnectionPTW ConexionClienteNuevo , CanalComunicacion CanalComunicacion)
    {
        DatagramasPTW Datagramas = new DatagramasPTW(CanalComunicacion, TipoDatagrama.MandameAcusedeRecibo, false);
        List<AvatarSyncPTWController> Avatares = HelperNetWork.NetworkControllerPTW.AvataresIncluidoYO;
        int Count = Avatares.Count;
        for (int j = 0; j < Count; j++)
        {
            AvatarSyncPTWController AvatarSyncPTWController = Avatares[j];          
            try
            {
                if (AvatarSyncPTWController.IDusuario_IDRed != ConexionClienteNuevo.IDUsuario)
                {
                    
                    // The transform is serialized with the forcing flag first, since the message
                    // copies its bytes.
                    AvatarSyncPTWController.T.Serializar(true);
                    NetCargarNuevoAvatarMensaje NCNAM = new NetCargarNuevoAvatarMensaje(AvatarSyncPTWController.IDusuario_IDRed, AvatarSyncPTWController.NombreJugador,AvatarSyncPTWController.T,AvatarSyncPTWController, AvatarSyncPTWController.AvatarURL);                   
                    Datagramas.AddDatos(CanalComunicacion, NCNAM);
                }
            }
            catch (Exception e)
            {
                // A failing avatar is logged and skipped, so the remaining avatars still go out.
                DebugPTW.LogError("Error en MandarAlClienteNuevoCrearTodosLosAvataresExistentes: " + e.Message);
            }
        }
        // The batch is sent even when empty, in which case nothing is transmitted.
        SendDatagramasPorelCanalAlaConexion(CanalComunicacion, Datagramas, ref ConexionClienteNuevo);
    }
}
