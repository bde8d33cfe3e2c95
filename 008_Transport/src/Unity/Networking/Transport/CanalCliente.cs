/*
 * Client side of one communication channel. It keeps a single connection in slot 0 of the
 * inherited connection list and opens it with InitCliente. On each tick it runs the driver update
 * synchronously and raises a port error when the driver reports the link as disconnected.
 * InitCliente has to run first, because it creates the driver and the connection that
 * ScheduleUpdate, UpdateHombreVivo and LateUpdatePTW read. Keep-alive and avatar sync queue
 * datagrams through the inherited ADDDataToSend, and LateUpdatePTW moves the cycle's sent byte
 * count into the connection's total.
 */
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Networking.Transport;
using Unity.Networking.Transport.Error;
using UnityEngine;
namespace Unity.Networking.Transport
{
    public class CanalCliente : CanalBase
    {
        /// <summary>
        /// The client has at most one connection, held in slot 0. Reading returns null while the
        /// list is empty, and writing appends the first connection or replaces the existing one.
        /// </summary>
        public NetworkConnectionPTW ConexionCliente {
            get {
                if (Conexiones.Count > 0)
                    return Conexiones[0];
                else
                    return null;

            }
            set {
                if (Conexiones.Count == 0)
                    Conexiones.Add(value);
                else
                    Conexiones[0] = value;
            }
        }

        public override long IDUsuario => ConexionCliente.IDUsuario;

        public CanalCliente(CanalComunicacion Tipo) : base(Tipo)
        {
            SoyCliente = true;
            SoyClienteHost = HelperNetWork.IsHost;
        }

        public override void ScheduleUpdate() {
            if (m_driver.IsCreated)
            {
                JobHandle handle = default;
                // Completing the handle right away makes the update synchronous, so the connection
                // state read below already reflects this tick's network events.
                handle = m_driver.ScheduleUpdate(handle);
                handle.Complete();
                if (ConexionCliente.IsCreated)
                {
                    // A dropped link to the server is reported through ErrorPuertoRaise, not
                    // through the connection-closed event.
                    if (ConexionCliente.Disconected)
                    {
                        ErrorPuertoRaise();
                    }
                }
            }
        }

        public void InitCliente(ushort ClientID, TipoNetCoreConexion ConectAs, string NombreUsuario, long IDUsuario)
        {

            ushort port = (ushort)Port;
            this.NombreUsuario = NombreUsuario;

            try
            {
                // This is set before the attempt, so it stays true even when an exception below is
                // caught and logged.
                Inicializado = true;
                if (m_driver.IsCreated)
                {
                    // Reinitialising tears down the previous driver first, disconnecting the old
                    // handle while that driver still exists.
                    if (ConexionCliente != null)
                        m_driver.Disconnect(ConexionCliente.m_connection);
                    m_driver.Dispose();
                }

                m_driver = NetworkDriver.Create();

                if (ConexionCliente == null || !ConexionCliente.IsCreated)
                {
                    // An existing wrapper is reused and rebound to the new driver and user ID. A
                    // new one is built only when none exists.
                    if (ConexionCliente != null)
                        ConexionCliente = ConexionCliente.Reset(ConexionCliente.m_connection, m_driver, IDUsuario);
                    else
                        ConexionCliente = new NetworkConnectionPTW(this, m_driver, true, ClientID, ConectAs, NombreUsuario, IDUsuario);
                }
                // Clears the handle so that the result of Connect below is the only live one.
                ConexionCliente.m_connection = default;
                IPServer = IP;

                // Host and server roles reach the local server through loopback on this channel's
                // port. A plain client parses the configured IPv4 address with the same port.
                if (ConectAs == TipoNetCoreConexion.Host || ConectAs == TipoNetCoreConexion.Servidor)
                {
                    ConexionCliente.EndPoint = NetworkEndPoint.LoopbackIpv4;
                    ConexionCliente.EndPoint.Port = port;
                }
                else
                {
                    ConexionCliente.EndPoint = NetworkEndPoint.Parse(IP, port, NetworkFamily.Ipv4);

                }
                // Connect only starts the handshake. The state is marked Connecting here, and
                // completion shows up in later driver updates.
                ConexionCliente.m_connection = m_driver.Connect(ConexionCliente.EndPoint);
                ConexionCliente.state = NetworkConnection.State.Connecting;
                ConexionCliente.ConectAs = ConectAs;
            }
            catch (System.Exception e)
            {
                // Failures are logged and swallowed, so callers never see an exception from this
                // method.
                HelperNetWork.LogError("Error en init Cliente!!:" + e.Message, TipoCanal);
            }

        }

        public override void UpdateHombreVivo()
        {

            if (ConexionCliente.IsCreated)
            {
                TimeWithoutSendData += Time.deltaTime;

                // Time since the last keep-alive accumulates per frame. Once it passes
                // SegundosHombreVivo, an empty HombreVivo datagram is queued to the server and the
                // counter restarts.
                if (TimeWithoutSendData > HelperNetWork.NetworkSyncManagerPTW.SegundosHombreVivo)
                {
                    var vs = new byte[0];
                    // With an empty payload this adds zero to the per-second statistic.
                    HelperNetWork.NetworkSyncManagerPTW.Estadisticas.BytesProcesadosClientePorSegundo += (uint)vs.Length *
                        HelperNetWork.NetworkSyncManagerPTW.Estadisticas.CiclosPorSegundo;
                    ADDDataToSend(vs, TipoDatagrama.HombreVivo, HelperNetWork.IDUsuarioServidor, IDUsuario);

                    TimeWithoutSendData = 0;
                }
            }
        }

        public void SincronizarAvatar()
        {
            // Only the avatar-sync channel sends, and only once the local avatar is loaded.
            if (TipoCanal == CanalComunicacion.CanalSincAvatar)
            {
                if (HelperNetWork.NetworkControllerPTW.MiAvatarSyncController == null || !HelperNetWork.NetworkControllerPTW.MiAvatarSyncController.CargadoAvatar)
                    return;

                byte[] vs;
                // In full-transform mode the complete transform goes to every user on each call
                // whenever its bytes are non-empty, independent of the timer below.
                if (HelperNetWork.SincronizarTransformadaEnteraAvatars)
                {
                    vs = HelperNetWork.NetworkControllerPTW.MiAvatarSyncController.BytesTransformadaEntera;
                    if (vs.Length > 0)
                    {
                        var mensaje = new AvatarTransformadaEnteraMensaje(vs, HelperNetWork.NetworkControllerPTW.MiAvatarSyncController);
                        vs = mensaje.Bytes;
                        ADDDataToSend(vs, TipoDatagrama.SyncForAll, HelperNetWork.IDDestinoTodos, IDUsuario);
                    }
                }


                // This is a countdown throttle. With TiempoSincronizacionAvatares at 0.1, a dirty
                // transform goes out at most about every 0.1 s. The timer keeps falling while
                // nothing is dirty, so the next change is sent at once.
                TiempoSyncAvatar -= Time.deltaTime;

                if (HelperNetWork.TransformadaAvatarDirty && TiempoSyncAvatar <= 0)
                {
                    TiempoSyncAvatar = HelperNetWork.Sincronizaciones.TiempoSincronizacionAvatares;
                    var mensaje = new AvatarSincronizacionMensaje(HelperNetWork.NetworkControllerPTW.MiAvatarSyncController, HelperNetWork.TransformadaAvatarDirty);
                    vs = mensaje.Bytes;
                    // The dirty flags are cleared only when the message reports that it carried
                    // the change. Otherwise they stay set and the next window sends again.
                    if (mensaje.Dirty)
                    {
                        HelperNetWork.TransformadaAvatarSerializar.hasChanged = false;
                        HelperNetWork.TransformadaAvatarDirty = false;
                    }

                    ADDDataToSend(vs, TipoDatagrama.SyncForAll, 0, IDUsuario);
                }
            }

        }

        internal override void LateUpdatePTW()
        {
            base.LateUpdatePTW();


            if (Inicializado)
            {
                // Moves this cycle's sent bytes into the running total once per late update, after
                // the base work.
                ConexionCliente = ConexionCliente.ClearCicloEnvio();
            }
        }

        public DisconnectReason RazonDesconexion;
        public float TiempoSyncAvatar;
    }


}
