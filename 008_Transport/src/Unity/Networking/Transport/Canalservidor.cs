/*
 * Server side of one communication channel. InitServer binds a fresh driver to all IPv4 interfaces
 * on the given port and starts listening. After that, each ScheduleUpdate runs the driver update
 * synchronously, drops dead connections, accepts pending ones and watches for a first connection.
 * A port error is raised when the bind fails, or, unless the server runs alone, when no client
 * connects within the configured timeout. UpdateHombreVivo queues keep-alive datagrams while
 * clients are connected, and LateUpdatePTW disposes the cycle's outgoing datagrams.
 */
using System.Collections.Generic;
using PorralCore;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using UnityEngine;

namespace Unity.Networking.Transport
{
    public class Canalservidor : CanalBase
    {

        /// <summary>
        /// True from InitServer until the first accepted connection or the first-connection
        /// timeout. While it is true, elapsed time is added to TiempoAntesPrimeraConexion.
        /// </summary>
        private bool ComprobandoPuertos = true;

        public float TiempoAntesPrimeraConexion;
        public delegate void MensajeString(Canalservidor Canalservidor,string mensaje);
        public event MensajeString PuertoEscuchando;

        public override long IDUsuario => HelperNetWork.IDUsuarioServidor;
        public Canalservidor(CanalComunicacion Tipo) : base(Tipo)
        {
            SoyCliente = false;
            SoyClienteHost = HelperNetWork.IsHost;
        }
        public override void ScheduleUpdate(NetCoreBasePTW NetCoreBasePTW1)
        {
            // The argument has to be a NetCoreServerPTW or null. With null, client IDs fall back
            // to the current connection count.
            var NetCoreServerPTW = (NetCoreServerPTW)NetCoreBasePTW1;
            if (m_driver.IsCreated)
            {
                JobHandle handle = default;
                handle = m_driver.ScheduleUpdate(handle);
                handle.Complete();

                for (int i = 0; i < Conexiones.Count; i++)
                {
                    // Swap-back removal moves the last connection into slot i, so i is decremented
                    // to check that moved entry as well. For example, with [A, B, C] and A dead, C
                    // moves to slot 0 and is checked next. List order is not kept.
                    if (!Conexiones[i].IsCreated || Conexiones[i].Disconected)
                    {
                        ConexionCerradaRaise(Conexiones[i], Conexiones[i].DisconnectReason);
                        Conexiones[i].Dispose();
                        Conexiones.RemoveAtSwapBack(i);
                        ConexionesDirty = true;
                        i--;
                    }
                }

                // Accept new connections
                NetworkConnection c;
                // Accept returns a default handle when nothing is pending, so this loop drains
                // every pending connection in one tick.
                while ((c = m_driver.Accept()) != default)
                {
                    // A ClientID already set on the channel is kept. Otherwise it comes from the
                    // server's ClienteIDCount, or from the connection count when no server object
                    // is given.
                    ClientID = ClientID != HelperNetWork.clientNonePTW ? ClientID : (NetCoreServerPTW == null ? (ushort)Conexiones.Count : NetCoreServerPTW.ClienteIDCount);


                    AddConexion(c, ClientID, NetCoreServerPTW);
                    ConexionesDirty = true;
                    ComprobandoPuertos = false;

                }

                // A standalone server turns the first-connection check off. Otherwise the port
                // error is raised once, after TiempoTimeOutPrimeraConexion seconds pass without a
                // connection.
                if (!HelperNetWork.ServidorAlone)
                {
                    if (ComprobandoPuertos)
                    {
                        TiempoAntesPrimeraConexion += Time.deltaTime;

                        if (TiempoAntesPrimeraConexion > HelperNetWork.TiempoTimeOutPrimeraConexion)
                        {
                            ErrorPuertoRaise();
                            ComprobandoPuertos = false;
                        }
                    }
                }
                else
                    ComprobandoPuertos = false;
            }
        }

        public void InitServer(int Port)
        {
            this.Port = Port;
            // Starting the server replaces both the connection list and any existing driver.
            Conexiones = new List<NetworkConnectionPTW>();
            if (m_driver.IsCreated)
                m_driver.Dispose();
            m_driver = NetworkDriver.Create();

            EndPoint = NetworkEndPoint.AnyIpv4;
            EndPoint.Port = (ushort)Port;
            // Bind returns 0 on success. Any other value is logged and raised as a port error, and
            // Listen is not called.
            if (m_driver.Bind(EndPoint) != 0)
            {
                LogtoServer.Send("Failed to bind to Puerto = " + EndPoint.Port, TipoMensajeColaLOG.Error);
                ErrorPuertoRaise(); 
            }
            else
            {
                m_driver.Listen();
                var mensaje = "";
                // The bound port is compared with the requested one. A mismatch is logged as an
                // error, but listening continues.
                if (EndPoint.Port != Port)
                {
                    mensaje = $"Server Lisenning Canal{ NombreCanal}Por un puerto Distinto al solicitado" +
                          $" PuertoDado = {EndPoint.Port} PuertoSolicitado= {Port}";
                    LogtoServer.Send(mensaje, TipoMensajeColaLOG.Error);
                }
                else
                {
                    mensaje = $"Server Lisenning Canal{ NombreCanal}: Puerto = " + EndPoint.Port;
                    LogtoServer.Send(mensaje, TipoMensajeColaLOG.Normal);

                }
                PuertoEscuchando?.Invoke(this, mensaje);
            }

            // The first-connection watch restarts on every call, even after a failed bind.
            TiempoAntesPrimeraConexion = 0;
            ComprobandoPuertos = true;
        }

        public override void UpdateHombreVivo()
        {
            base.UpdateHombreVivo();
            if (Conexiones.Count > 0)
            {
                TimeWithoutSendData += Time.deltaTime;

                // Once the time since the last send exceeds SegundosHombreVivo, a 10-byte
                // HombreVivo datagram is queued with destination 0.
                if (TimeWithoutSendData > HelperNetWork.NetworkSyncManagerPTW.SegundosHombreVivo)
                {
                    ADDDataToSend(new byte[10],TipoDatagrama.HombreVivo,0, HelperNetWork.IDUsuarioServidor);
                }
            }
        }
        internal override void LateUpdatePTW()
        {
            base.LateUpdatePTW();
            // Outgoing datagrams for this cycle are released after the base late update.
            DatagramasaEnviar = DatagramasaEnviar.Dispose();
        }
    }
}
