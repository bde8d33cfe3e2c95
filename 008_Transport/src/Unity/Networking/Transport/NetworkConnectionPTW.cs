/*
 * Holds the per-connection state for one channel: the transport NetworkConnection with its driver
 * and endpoint, the user identity, received-datagram storage, acknowledgement bookkeeping and byte
 * counters. Incoming data enters through AddDataToBuffer, which passes full-length datagrams on to
 * DatagramasRecibidos. Repeats of acknowledged datagrams are detected with
 * DatagramaYaProcesadoIndex, recorded through DatagramasConAcusedeReciboEjecutados_ADD and aged
 * out by RemoveACKs_AcuseRecibo_Antiguos. Byte counts gather per cycle and are moved into totals
 * by ClearCicloEnvio and UpdateBytesRecibidosCiclo. Several methods return the instance itself, so
 * callers write x = x.Method().
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Unity.Collections;
using Unity.Networking.Transport.Error;
using PorralCore;
namespace Unity.Networking.Transport
{
    [Serializable]
    public class NetworkConnectionPTW
    {
        public float TimeWithoutSendData = 0;
        public float TiempoActivo;
        public NetworkConnection m_connection;
        /// <summary>
        /// Set to Connecting on creation and to Disconnected by SetDefault and Dispose. Unlike
        /// Disconected, it is not read back from the driver.
        /// </summary>
        internal NetworkConnection.State state;
        public TransformNetSyncPTW_Data TransformadaData;
        public NativeArray<byte> Buffer;

        CanalBase Canal;
        /// <summary>
        /// Until a name is stored, the getter copies the avatar's player name once the avatar can
        /// be found. A name set explicitly replaces it.
        /// </summary>
        public string NombreJugador {
            get {
                if (_nombrejugador == "" && Avatar != null) //Buscar el nobrfe del avatar
                    _nombrejugador = Avatar.NombreJugador;
                return _nombrejugador;
            }
            set { _nombrejugador = value; }
        }

        public long IDUsuario
        {
            get => _IDusuario;
            // Changing an already-assigned ID to a different value is logged as an error but still
            // applied. The value is also mirrored into IDusuario_IDRed.
            set {
                if (_IDusuario != HelperNetWork.IDUsuarioNull && _IDusuario != value)
                {
                    HelperNetWork.LogError($"Se está cambiado el IDusuario de {_IDusuario} a {value}",Canal.TipoCanal);
                }

                _IDusuario= value;
                IDusuario_IDRed = _IDusuario;
            }
        }

        public long IDusuario_IDRed;

        public bool IsClient;
        public List<DatagramasSolicitantesAcuseRecibo> ListaDatagramasSolicitantesAcuseRecibo = new List<DatagramasSolicitantesAcuseRecibo>();

        /// <summary>
        /// A non-zero endpoint port is taken to mean the client side. InitCliente sets the port,
        /// while the full constructor leaves EndPoint at its default.
        /// </summary>
        public bool IsClientSide => EndPoint.Port != 0;
        public DatagramasPTW DatagramasRecibidos;
        public List<ACKEjecutado> DatagramasConAcusedeReciboEjecutados;
        public CanalComunicacion TipoCanal;

        public ushort ClientID = HelperNetWork.clientNonePTW;
        public NetworkDriver Driver;
        public NetworkEndPoint EndPoint;

        /// <summary>
        /// Moves this cycle's sent bytes into BytesEnviados and restarts the cycle count.
        /// </summary>
        internal NetworkConnectionPTW ClearCicloEnvio()
        {
            BytesEnviados += BytesEnviadosCiclo;
            BytesEnviadosCiclo = 0;
            return this;
        }

        public bool IsCreated => m_connection.IsCreated;
        /// <summary>
        /// Queries the driver on every read, so Driver must be the driver that owns m_connection.
        /// </summary>
        public bool Disconected => m_connection.GetState(Driver) == Unity.Networking.Transport.NetworkConnection.State.Disconnected;
        public bool ConexionClienteHost => HelperNetWork.IsHost && IDUsuario == HelperNetWork.IDUsuario;

        AvatarSyncPTWController _avatar;
        /// <summary>
        /// Looked up lazily by IDUsuario. A null result is not cached, so the lookup repeats until
        /// an avatar exists.
        /// </summary>
        public AvatarSyncPTWController Avatar {
            get {
                if (_avatar == null)
                    _avatar = HelperNetWork.DameAvatar(IDUsuario, true);
                return _avatar;
            }
        }
        string _nombrejugador = "";
        public int LongitudBuffer;
        [SerializeField] private long _IDusuario = HelperNetWork.IDUsuarioNull;
        /// <summary>
        /// The send status and the disconnect reason below live on the owning channel. The
        /// one-argument constructor leaves Canal unset.
        /// </summary>
        public StatusCode SendErrorStatus {
            get => Canal.SendErrorStatus;
            set => Canal.SendErrorStatus = value;
        }

        internal DisconnectReason DisconnectReason => Canal.DisconnectReason;
        public TipoNetCoreConexion ConectAs;

        public uint BytesEnviados;
        public uint BytesEnviadosCiclo;

        public uint BytesRecibidos;
        private uint BytesRecibidosCiclo;

        internal bool m_Done;

        /// <summary>
        /// Rebinds an existing wrapper to a new handle, driver and user, and sets ClientID back to
        /// none.
        /// </summary>
        internal NetworkConnectionPTW Reset(NetworkConnection c, NetworkDriver Driver, long Idusuario)
        {
            IDUsuario = Idusuario;
            m_connection =  c;
            this.Driver = Driver;
            ClientID = HelperNetWork.clientNonePTW;
            return this;
        }

        /// <summary>
        /// Records a processed acknowledged datagram, stamped with the current frame and keyed by
        /// datagram number, original sender and channel.
        /// </summary>
        internal NetworkConnectionPTW DatagramasConAcusedeReciboEjecutados_ADD(DatagramaPTW tmp,CanalComunicacion Canal)
        {
            ACKEjecutado ackEjecutado = default;

            
            ackEjecutado.numeroFotograma =Time.frameCount;
            ackEjecutado.NumeroDatagrana = tmp.Cabecera.NumeroDatagrana;
            ackEjecutado.IDUsuairoSenderOriginal = tmp.Cabecera.IDUsuairoSenderOriginal;
            ackEjecutado.Canal = Canal;
            DatagramasConAcusedeReciboEjecutados.Add(ackEjecutado);
            return this;
        }
        /// <summary>
        /// Returns the index of an earlier record of the same datagram from the same original
        /// sender on the same channel, or -1 if the datagram is new. Records stamped with the
        /// current frame do not match.
        /// </summary>
        internal int DatagramaYaProcesadoIndex(DatagramaPTW datagramaconAcusederecibo, CanalComunicacion Tipocanal)
        {
            long framecount = HelperNetWork.NumFrame;
            var numdatagrama = datagramaconAcusederecibo.Cabecera.NumeroDatagrana;
            var IDUsuairoSenderOriginal = datagramaconAcusederecibo.Cabecera.IDUsuairoSenderOriginal;
            int id = DatagramasConAcusedeReciboEjecutados.FindIndex(q => {
                return (q.NumeroDatagrana == numdatagrama && q.IDUsuairoSenderOriginal == IDUsuairoSenderOriginal && q.numeroFotograma != framecount && q.Canal == Tipocanal);
            });
            if (id != -1)
            {
                //Actualizamos el Framecount de los datagramas Ejecutados para el clear y evitar que un cacho sea borrado demasiado pronto y este se vuelva a ejecutar,
                //si el cliente pierde el acuse de recibo:
                var d = DatagramasConAcusedeReciboEjecutados[id];
                d.numeroFotograma = framecount;
                DatagramasConAcusedeReciboEjecutados[id] = d;
            }
            return id;
        }


        public void Cliente_AddDatagramaSolicitanteAcuseRecibo(DatagramasSolicitantesAcuseRecibo tMP)
        {
            ListaDatagramasSolicitantesAcuseRecibo.Add(tMP);
        }

        /// <summary>
        /// Minimal constructor that sets only TipoCanal. It leaves Canal, DatagramasRecibidos and
        /// DatagramasConAcusedeReciboEjecutados unset.
        /// </summary>
        public NetworkConnectionPTW(CanalBase Canal)
        {
            TipoCanal = Canal.TipoCanal;
        }
        public NetworkConnectionPTW(CanalBase Canal, NetworkDriver Driver, bool isClient, ushort ClientID, TipoNetCoreConexion ConectAs, string NombreUsuario, long IDUsuario)
        {
            TipoCanal = Canal.TipoCanal;
            this.Driver = Driver;
            IsClient = isClient;
            this.ClientID = ClientID;
            this.Canal= Canal;
            // Starts with an empty native buffer allocated with Allocator.Temp. LongitudBuffer
            // tracks its logical length.
            Buffer = new NativeArray<byte>(0, Allocator.Temp);
            LongitudBuffer = 0;
            DatagramasRecibidos = new DatagramasPTW(TipoCanal, TipoDatagrama.Inicial, true);
            EndPoint = default;
            DatagramasConAcusedeReciboEjecutados = new List<ACKEjecutado>();
            NombreJugador = NombreUsuario;
            this.ConectAs = ConectAs;
            BytesEnviados = 0;
            BytesEnviadosCiclo = 0;

            BytesRecibidosCiclo = 0;
            BytesRecibidos = 0;
            state = NetworkConnection.State.Connecting;
            TransformadaData = new TransformNetSyncPTW_Data();
            // Assigned last and through the property. The change check then sees the initial null
            // ID and does not log, and Canal is already set.
            this.IDUsuario = IDUsuario;
        }

        /// <summary>
        /// Removes every pending acknowledgement request for the same datagram number on the same
        /// channel whose sender matches by user ID or by ClientID. k is the number removed, and
        /// zero means the incoming acknowledgement matched nothing.
        /// </summary>
        public void Cliente_RemoveDatagramaSolicitanteAcuseRecibo(NetAcuseRecibo AcuseReciboRecibido, CanalComunicacion Canal)
        {
            int k= ListaDatagramasSolicitantesAcuseRecibo.RemoveAll(q => {
                    return(q.NumeroDatagrama == AcuseReciboRecibido.NumeroDatagrama          //Chequeamos numero
                    && (q.IDusuarioQueDebeMandarAcusedeRecibo == AcuseReciboRecibido.IDusuarioQueMandaAcusedeRecibo      //Chequeamos la procedencia por IDusuario
                    || q.ClientID == AcuseReciboRecibido.ClientID_QueMandaAcuseRecibo)     //Chequeamos tambien la procedencia por ClienID
                    && q.Canal == Canal);
                });
            if (k == 0)
            {
                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogACK)
                    HelperNetWork.Log(($"{HelperNetWork.NumFrame}"+" :: " + NombreJugador +"("+Canal+")").TostringWithColor(Color.white) + "  ::-> Recibido un ACUSE DE RECIBO del datagrama " +AcuseReciboRecibido.NumeroDatagrama.TostringWithColor(Color.white) +
                                        " del usaurio: " + AcuseReciboRecibido.IDusuarioQueMandaAcusedeRecibo + ". No encotrado para su eliminación!!!", Canal,Color.red);
            }
            else
            {
                if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogACK)
                    HelperNetWork.Log(($"{HelperNetWork.NumFrame}" + " :: " + NombreJugador + "("+Canal+")").TostringWithColor(Color.white) + "  ::-> Eliminando " + k +  " Solicitude de ACUSE DE RECIBO del Datagrama " + AcuseReciboRecibido.NumeroDatagrama.TostringWithColor(Color.white) +
                                        "  del usaurio: " + AcuseReciboRecibido.IDusuarioQueMandaAcusedeRecibo,Canal, new Color(1,.75f,0));
            }
                
        }

        internal NetworkConnectionPTW SetDefault()
        {
            m_connection = default(NetworkConnection);
            state = NetworkConnection.State.Disconnected;
            return this;
        }

        internal NetworkConnectionPTW AddDataToBuffer(NativeArray<byte> data, bool ClientSide, CanalBase CC)
        {
            LongitudBuffer = data.Length;
            // Only buffers of exactly the channel's total datagram length are parsed. For example,
            // if that length is 1024, a 1000-byte buffer is counted as erroneous, logged and
            // dropped.
            if (LongitudBuffer == HelperNetWork.NetworkSyncManagerPTW.LongitudTotalDatagrama(TipoCanal))
            {
                BytesRecibidosCiclo += (uint)LongitudBuffer;
                // The parser receives the bytes along with ClientSide, this connection, the
                // channel and IDUsuario, and returns the updated collection.
                DatagramasRecibidos = DatagramasRecibidos.AddDatagramaFromBytes(TipoCanal, data.ToArray(), ClientSide, this, CC , IDUsuario);
            }
            else
            {
                HelperNetWork.NetworkSyncManagerPTW.Estadisticas.DatagramasErroneos++;
                HelperNetWork.LogError("Datagrama con longitud " + LongitudBuffer + " cuando deberia ser " + HelperNetWork.NetworkSyncManagerPTW.LongitudTotalDatagrama(TipoCanal) + " será ignorado!!!",Canal.TipoCanal);
            }
            return this;
        }
        /// <summary>
        /// Disconnects through the driver only while the driver exists. It then clears the
        /// acknowledgement records and the buffer and marks the state Disconnected.
        /// </summary>
        public void Dispose()
        {
            if (Driver.IsCreated)
                Driver.Disconnect(m_connection);
            DatagramasConAcusedeReciboEjecutados.Clear();
            DisposeBuffer();
            state = NetworkConnection.State.Disconnected;
        }
        internal void DisposeBuffer()
        {
            // Resets the buffer to a new empty Temp array with zero logical length.
            Buffer = new NativeArray<byte>(0, Allocator.Temp);
            LongitudBuffer = 0;
        }


        internal void ClearBuffers()
        {
            // Releases the received datagrams through their own Dispose, which returns the value
            // to store back.
            DatagramasRecibidos = DatagramasRecibidos.Dispose();
            DisposeBuffer();

        }

        internal void UpdateBytesRecibidosCiclo()
        {
            BytesRecibidos += BytesRecibidosCiclo;
            BytesRecibidosCiclo = 0;
        }

        /// <summary>
        /// Drops acknowledgement records older than the configured frame window. For example, a
        /// record stamped at frame 100 with a window of 30 is removed once Time.frameCount reaches
        /// 131. Records matched by DatagramaYaProcesadoIndex are restamped, which keeps them alive
        /// longer.
        /// </summary>
        internal void RemoveACKs_AcuseRecibo_Antiguos()
        {
            long numFrame = Time.frameCount;
            var FramesClearAcuseRecivoACks = HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.FramesClearDatagramasSolicitantesAcusedeReciboEjecutados;
            int k = DatagramasConAcusedeReciboEjecutados.RemoveAll(q => {
                    return numFrame > (q.numeroFotograma + FramesClearAcuseRecivoACks);
                });
            if (k != 0 && HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.DatagramasconACKEjecutados)
                Debug.Log($"Eliminando {k} de la lista de datagramas ejecutados. Por exceder el numero de {FramesClearAcuseRecivoACks} FramesClearAcuseRecivoACks");
        }
    }



}
