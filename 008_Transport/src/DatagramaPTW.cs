/*
 * Builds outgoing datagrams and unpacks incoming ones for the network channels. An outgoing
 * DatagramaPTW gets a fixed-size buffer for its channel and writes its 37-byte CabeceraDatagrama
 * at the front. It then takes message bytes through AddDatos, with CanAddBytes telling in advance
 * whether they fit, and CalcularCRC32 stamps a checksum into the header. A received byte array
 * goes through DatagramaPTWFromBytes, which parses the header and walks the messages after it,
 * turning each into a typed object in netDataObjecs or NetSoundsData. Both types are structs, and
 * their changing methods return this, so a caller can keep the updated copy.
 */
using static HelperNetWork;
using PorralCore;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;





[Serializable]
public struct DatagramaPTW
{
    /// <summary>
    /// The datagram header size; it is also the offset where the first message starts, in both
    /// built and parsed datagrams.
    /// </summary>
    public static int LongitudBytesControls { get => CabeceraDatagrama.LongitudCabecera; }
    /// <summary>
    /// Lets CalcularCRC32 run only once per datagram.
    /// </summary>
    public   bool CalculadoCRC32;
    /// <summary>
    /// Cache for the checksum CheckCRC32 computes over Datos; -1 means it has not been computed
    /// yet.
    /// </summary>
    long DatosCRC32Calculado;
    /// <summary>
    /// Esta propiedad sirve a otros sistemas en el programa a controlar si ha pasado un frame para  poder mandar un datagrama
    /// </summary>
    public long NumFrame;        
    public bool Eliminado;
    [UnityEngine.SerializeField]
    int LongitudDatagrama;
    [UnityEngine.SerializeField]
    int Posicion;
    
    public CabeceraDatagrama Cabecera;
    public byte[] Datos;
    public bool IsCreated;
    [UnityEngine.SerializeField]
    bool _procesadoerror;
    public string ErrMsg;
    /// <summary>
    /// Si contiene mensajes de DataSync, IDUsuario = USUARIO DEL QUE LOS MENSAJES SE REFIEREN
    /// </summary>
    public List<NetMensajeBase> netDataObjecs;
    public List<NetSoundData> NetSoundsData;


    public TipoDatagrama Tipo => Cabecera.Tipo;

    /// <summary>
    /// El numero que se va usando en la red para poder identificar los datagramas
    /// </summary>
    public uint NumeroDatagrama => Cabecera.NumeroDatagrana;
    /// <summary>
    /// Setting true logs an error with the datagram number on Canal; setting false is silent, so
    /// the constructor and Dispose can reset it without producing a log entry.
    /// </summary>
    public bool ProcesadoError
    {
        get => _procesadoerror;
        set
        {
            _procesadoerror = value;
            if (_procesadoerror)
                HelperNetWork.LogError("Datagrama Nº: " + Cabecera.NumeroDatagrana.ToString() + " procesado error!!!", Canal);

        }
    }

    /// <summary>
    /// True only for the two datagram types that ask the receiver for an acknowledgement.
    /// </summary>
    public bool SolicitanteAcuseRecibo => Tipo == TipoDatagrama.MandameAcusedeRecibo || Tipo == TipoDatagrama.SyncForAll_MandarAcuseRecibo;


    /// <summary>
    /// Compares the CRC stored in the received header with one computed over the whole Datos
    /// buffer. The computed value is cached and recomputed only while the cache holds -1. Any
    /// exception is logged and reported as a mismatch.
    /// </summary>
    public bool CheckCRC32
    {
        get
        {
            try
            {
                if (DatosCRC32Calculado==-1)
                    DatosCRC32Calculado = PorralCore.ArrayExtensions.CRC32(Datos);

                return Cabecera.CRC32 == DatosCRC32Calculado;
            }
            catch (Exception e)
            {
                DebugPTW.logError("Error en CheckCRC32 de datagrama!!!");
                return false;
            }

        }
    }

    public bool Enviado;
    internal bool ignorar;
    internal CanalComunicacion Canal;

    /// <summary>
    /// Reads from the current Posicion without moving it, because the reader is a new local on each
    /// call, so a repeated call starts from the same place.
    /// </summary>
    public byte[] ReadBytes(int numbytes)
    {
        BytesReaderPTW reader = new BytesReaderPTW(Datos, Posicion);
        return reader.Bytes_Read(numbytes);
    }

    /// <summary>
    /// Sizes the buffer for the channel and takes a datagram number through CabeceraDatagrama. It
    /// then copies the header bytes to offset 0, so Posicion ends at 37 and messages follow it. The
    /// CRC field in those copied bytes is still zero at this point.
    /// </summary>
    public DatagramaPTW(CanalComunicacion Canal,TipoDatagrama Tipo, long IDUsuaurioSender, long IDUsuarioSenderOriginal, long IDUsuarioDestino)
    {
        LongitudDatagrama = HelperNetWork.NetworkSyncManagerPTW.LongitudTotalDatagrama(Canal);
        CalculadoCRC32 = false;
        DatosCRC32Calculado = -1;
        Cabecera = new CabeceraDatagrama(Canal, Tipo, IDUsuaurioSender, IDUsuarioSenderOriginal, IDUsuarioDestino);
        Datos = new byte[LongitudDatagrama];
        Posicion = 0;
        IsCreated = true;
        ErrMsg = "";
        _procesadoerror = false;
        netDataObjecs = null;

        Enviado = false;
        NumFrame = HelperNetWork.NumFrame;
        ignorar = false;

        NetSoundsData = new List<NetSoundData>();
        this.Canal = Canal;

        Eliminado =false;
        ProcesadoError = false;

        AddDatos(Cabecera.Cabecera);
    }



    /// <summary>
    /// Fills this value from a complete received datagram: the header from its first 37 bytes,
    /// parsing from offset 37, and Datos replaced by the received array itself. Parse problems show
    /// up in ProcesadoError, ErrMsg and IsCreated; none is thrown.
    /// </summary>
    public DatagramaPTW DatagramaPTWFromBytes(byte[] DatagramaCompleto, bool ClientSide)
    {
        Cabecera = new CabeceraDatagrama(DatagramaCompleto);
        Posicion = CabeceraDatagrama.LongitudCabecera;
        netDataObjecs = new List<NetMensajeBase>();
        NetSoundsData = new List<NetSoundData>();
        IsCreated = true;
        LongitudDatagrama = (ushort)DatagramaCompleto.Length;
        NumFrame = HelperNetWork.NumFrame;

        return SacarMensajesdelDatagrama(DatagramaCompleto, ClientSide);

    }

    /// <summary>
    /// Walks the message area. Each round reads an 11-byte CabeceraMensaje, then exactly
    /// LongitudDatos body bytes, and builds the matching object. Example: a header declaring total
    /// length 31 gives LongitudDatos 20, so 20 bytes go to the constructor and the next header
    /// starts 31 bytes after the previous one. Reading stops at end of data, at a FinDatagrama
    /// marker, at an unreadable header or at an unhandled type.
    /// </summary>
    private DatagramaPTW SacarMensajesdelDatagrama(byte[] datos,bool ClientSide)
    {
        try
        {
            this.Datos = datos;
            BytesReaderPTW reader = new BytesReaderPTW(datos, Posicion);
            bool FIN = false;
            while (!FIN && !reader.EOF)
            {
                // This local shadows the datagram header field for the rest of the loop body, so
                // Cabecera inside the switch means the message header.
                CabeceraMensaje Cabecera = new CabeceraMensaje();

                if (Cabecera.CabezaMensajeFromBytes(reader.Bytes_Read(CabeceraMensaje.LongitudCabecera)))
                {
                    switch (Cabecera.Tipo)
                    {

                        // Rebuilds a generic message as header bytes plus body and raises the
                        // extraction event. The flag tells handlers whether the message may be
                        // consumed now (client side) or not yet (server side).
                        case TipoMensajeNetworkPTW.MensajesSIX:
                            NetMensajeBase NetMensajeDataBase = new NetMensajeBase();
                            NetMensajeDataBase.writer.WriteBytes(Cabecera.Bytes);
                            NetMensajeDataBase.writer.WriteBytes(reader.Bytes_Read(Cabecera.LongitudDatos));
                            NetMensajeDataBase.Cabecera = Cabecera;                            


                            Debug.ClearDeveloperConsole();
                            if (ClientSide)
                                HelperNetWork.MensajeSacadodeDatagramaRaiseEvent(NetMensajeDataBase, true);//Que ya me lo puedo gastar 
                            else
                                HelperNetWork.MensajeSacadodeDatagramaRaiseEvent(NetMensajeDataBase, false);//No me lo puedo gastar aun, porque soy server

                            netDataObjecs.Add(NetMensajeDataBase);                                                        
                            continue;



                        case TipoMensajeNetworkPTW.AudioConfig:
                            NetAudioConfig audioconfig = new NetAudioConfig(reader.Bytes_Read(Cabecera.LongitudDatos),Cabecera);
                            netDataObjecs.Add(audioconfig);
                            continue;


                        case TipoMensajeNetworkPTW.NetMensajeChat:
                            NetMensajeChat mensajeChat =
                                new NetMensajeChat(reader.Bytes_Read(Cabecera.LongitudDatos), Cabecera);
                            netDataObjecs.Add(mensajeChat);
                            continue;


                        case TipoMensajeNetworkPTW.MensajeDatosSincronizacionServer:
                            MensajeDatosSincronizacionServer DatosSincronizacion =
                                new MensajeDatosSincronizacionServer(reader.Bytes_Read(Cabecera.LongitudDatos), Cabecera);
                            netDataObjecs.Add(DatosSincronizacion);
                            continue;


                        case TipoMensajeNetworkPTW.FinDatagrama:
                            FIN = true;
                            continue;


                        case TipoMensajeNetworkPTW.AvatarSincronizacion:
                            //Estraamos de mensaje             
                            AvatarSincronizacionMensaje mensajeAvatar =
                                new AvatarSincronizacionMensaje(reader.Bytes_Read(Cabecera.LongitudDatos),Cabecera);
                            netDataObjecs.Add(mensajeAvatar);
                            continue;


                        case TipoMensajeNetworkPTW.AvatarTransformada:
                            AvatarTransformadaEnteraMensaje mensajeTotalTransformada =
                                new AvatarTransformadaEnteraMensaje(reader.Bytes_Read(Cabecera.LongitudDatos), Cabecera);

                            netDataObjecs.Add(mensajeTotalTransformada);

                            continue;


                        case TipoMensajeNetworkPTW.NetCargarNuevoAvatar:
                            //Estraamos de mensaje             
                            NetCargarNuevoAvatarMensaje mensajeNetCargarNuevoAvatar =
                                new NetCargarNuevoAvatarMensaje(reader.Bytes_Read(Cabecera.LongitudDatos), Cabecera);
                            netDataObjecs.Add(mensajeNetCargarNuevoAvatar);

                            continue;


                        // Audio is the one type stored in NetSoundsData rather than netDataObjecs.
                        case TipoMensajeNetworkPTW.Audio:
                            var mensajeAudio = new NetSoundData(reader.Bytes_Read(Cabecera.LongitudDatos),Cabecera);
                            NetSoundsData.Add(mensajeAudio);
                            continue;


                        case TipoMensajeNetworkPTW.TransformNetSyncPTW_Data:
                            //Estraamos de mensaje             
                            TransformNetSyncPTW_Data TransformNetSyncPTW_MensajeRecibido =
                                new TransformNetSyncPTW_Data(reader.Bytes_Read(Cabecera.LongitudDatos),Cabecera);

                            netDataObjecs.Add(TransformNetSyncPTW_MensajeRecibido);
                            continue;
                        case TipoMensajeNetworkPTW.NetAcuseRecibo:
                            //Estraamos de mensaje             
                            NetAcuseRecibo mensajeAcuse =
                                new NetAcuseRecibo(reader.Bytes_Read(Cabecera.LongitudDatos),Cabecera);

                            netDataObjecs.Add(mensajeAcuse);
                            continue;
                        case TipoMensajeNetworkPTW.NetHelloClient:
                            //Estraamos de mensaje             
                            NetHelloClient mensajehelloclient =
                                new NetHelloClient(reader.Bytes_Read(Cabecera.LongitudDatos),Cabecera);
                            netDataObjecs.Add(mensajehelloclient);
                            continue;

                        case TipoMensajeNetworkPTW.NetHelloServer:
                            //Estraamos de mensaje             
                            NetHelloServer mensajehelloserver =
                                new NetHelloServer(reader.Bytes_Read(Cabecera.LongitudDatos),Cabecera);                            
                            netDataObjecs.Add(mensajehelloserver);
                            continue;

                        // A type that HelperNetWork knows but that has no case here is logged as
                        // unimplemented. An unknown type is taken as corruption and counted in the
                        // statistics. Both mark the datagram as failed and stop parsing, and
                        // messages read before it stay in the lists.
                        default:
                            ProcesadoError = true;
                            if (HelperNetWork.ExisteTipoCabezaMensaje(Cabecera.Tipo))
                            {
                                HelperNetWork.LogError("Mensaje del tipo " + Cabecera.Tipo.ToString() + " No implementado en SacarMensajesDatagrama!!!", Canal);
                                HelperNetWork.LogError("Si este mensaje está en un datagrama con Acuse de Recido, Nunca se terminará de mandar el acuse de recibo", Canal);
                                ErrMsg = "Mensaje no Implementado, se tiene que implementar en SacarMensajesDatagrama";
                            }
                            else
                            {
                                HelperNetWork.LogError("Cabecera de mensaje: " + Cabecera.Tipo.ToString() + " No se puede procesar, descarto datagrama por posible corrupción del mismo. Si es con acuse de recibo el servidor lo vovlerá a enviar", Canal);
                                ErrMsg = "Mensaje no definido o con encabezado corrupto";
                                HelperNetWork.NetworkSyncManagerPTW.Estadisticas.DatagramasCorruptos++;
                            }
                            FIN = true;
                            continue;
                    }
                }

                // Reached only when the message header could not be read, because every case ends
                // in continue; it ends the loop.
                FIN = true;
            }
            return this;

        }
        catch (Exception e)
        {
            // An exception while reading marks the datagram as not created and failed; messages
            // already added remain in the lists.
            IsCreated = false;
            ProcesadoError = true;
            ErrMsg = e.Message;
            Debug.LogError("Error al procesar el datagrama: " + e.Message);
            return this;
        }

    }

    /// <summary>
    /// Appends the message's full serialized form, header included.
    /// </summary>
    public DatagramaPTW AddDatos(NetMensajeBase NetMensajeDataBase)
    {
        return AddDatos(NetMensajeDataBase.Bytes);
    }

    /// <summary>
    /// Copies the bytes at Posicion and advances it by their length. If they don't fit,
    /// Buffer.BlockCopy throws before copying anything, the error is only logged and Posicion stays
    /// where it was.
    /// </summary>
    public DatagramaPTW AddDatos(byte[] bytes)
    {
        try
        {

            int longitud = bytes.Length;
            System.Buffer.BlockCopy(bytes, 0, Datos, Posicion, longitud);
            Posicion += longitud;
        }
        catch (Exception e)
        {
            Debug.LogError("Se han intendado añadir más bytes de los que caben en el datagrama !!!");
        }

        return this;
    }


    /// <summary>
    /// Example: with a 512-byte datagram and Posicion at 500, 12 bytes fit exactly and 13 do not.
    /// </summary>
    internal bool CanAddBytes(int Bytesparameter)
    {
        return this.Posicion + Bytesparameter <= LongitudDatagrama;
    }


    /// <summary>
    /// Releases data only for a received datagram or one already sent; an unsent outgoing datagram
    /// is returned untouched. The header's byte array is dropped as well.
    /// </summary>
    internal DatagramaPTW Dispose(bool soyRecibido)
    {
        try
        {
            if (soyRecibido || Enviado)
            {
                Cabecera = Cabecera.Dispose();
                netDataObjecs?.Clear();
                NetSoundsData?.Clear();
                IsCreated = false;
                ProcesadoError = false;
                ErrMsg = "";
                Datos = null;
                Posicion = 0;

            }
        }
        catch (Exception e)
        {
            HelperNetWork.LogError("Error en Dispose DatagramaPTW en el Canal " + Canal.ToString() , Canal);
        }

        return this;
    }

    /// <summary>
    /// Computes the CRC over Datos as it stands at this moment, stores it in the header and
    /// reserializes the header bytes. Messages added after this call are not covered, since
    /// CalculadoCRC32 blocks a second run.
    /// </summary>
    internal DatagramaPTW CalcularCRC32()
    {
        if (!this.CalculadoCRC32)
        {
            var CRC32 = PorralCore.ArrayExtensions.CRC32(Datos);

            Cabecera.CRC32 = CRC32;
            Cabecera.Cabecera = Cabecera.CabeceraToBytes();
            this.CalculadoCRC32 = true;
        }
        return this;
    }
}
/// <summary>
/// 37 bytes
/// </summary>
[Serializable]
public struct CabeceraDatagrama
{
    /// <summary>
    /// Sum of the fields CabeceraToBytes writes: 8 (CRC32) + 1 (Tipo) + 4 (number) + 3 × 8 (IDs) =
    /// 37. It must change together with that method and with the constructor that reads bytes.
    /// </summary>
    public static int LongitudCabecera = 37;//Cambiar aqui si algo debe cambiar

    public long CRC32;

    /// <summary>
    /// 1 byte
    /// </summary>
    public TipoDatagrama Tipo;

    /// <summary>
    /// ID del cliente que lo manda
    /// </summary>
    public long IDusuarioSender;

    /// <summary>
    /// Si este datagrama rebota por el servidor, nos viene bien saber quien lo mandó en origen
    /// </summary>
    public long IDUsuairoSenderOriginal;

    public long IDclienteDestino;

    /// <summary>
    /// 4 Bytes
    /// </summary>
    public uint NumeroDatagrana;

    /// <summary>
    /// Serialized header: built headers hold the 37 written bytes, parsed ones keep a reference to
    /// the whole received array.
    /// </summary>
    public byte[] Cabecera;

    /// <summary>
    /// Si soy yo el dueño original, y voy a mandar el datagrama a mi mismo soy el cliente, por lo tanto cuando reciba lo tengo que gastar, OJO esto es para controles
    /// </summary>
    public bool MandandomeDatagrama { get => IDusuarioSender==IDUsuairoSenderOriginal && IDUsuairoSenderOriginal==IDclienteDestino; }

    /// <summary>
    ///  si lo usuario yo para mandarmelo no me lo gasto
    /// </summary>
    public bool DeboProcesarlo(ushort ClientIDRecibido)
    {
        // Only a datagram whose original sender equals the receiving ID can be rejected. Then, if
        // the original sender is non-zero or this side is the server, it is processed only when
        // the direct sender is 0. Example: original 5 relayed by sender 0 to client 5 gives true,
        // while direct sender 5 gives false. A client with ID 0 receiving original sender 0 falls
        // through to true, but the server in that case returns false.
        if(IDUsuairoSenderOriginal == ClientIDRecibido)
        {
            if(IDUsuairoSenderOriginal!=0 || HelperNetWork.IsServer)
            {
                return IDUsuairoSenderOriginal != 0 && IDusuarioSender == 0;
            }
        }       

        return true;
    }

    /// <summary>
    /// Starts from default, so CRC32 is 0 when the bytes are first serialized. A datagram number
    /// for the channel is drawn from HelperNetWork on every call.
    /// </summary>
    public CabeceraDatagrama(CanalComunicacion Canal,TipoDatagrama t,long IDusuarioSender,long IDUsuairopSenderOriginal, long IDUsuarioDestino)
    {
        this = default;
        Tipo = t;
        NumeroDatagrana = HelperNetWork.DameNumeroDatagrama(Canal);
        this.IDusuarioSender = IDusuarioSender;
        this.IDUsuairoSenderOriginal = IDUsuairopSenderOriginal;
        this.IDclienteDestino = IDUsuarioDestino;

        if (MandandomeDatagrama)
            Debug.LogWarning("Mandandome un datagrama a mi mismo!!!");

        Cabecera = CabeceraToBytes();
    }
    
    /// <summary>
    /// Reads the fields in exactly the order CabeceraToBytes writes them, starting at offset 0 of
    /// the full datagram.
    /// </summary>
    public CabeceraDatagrama(byte[] datos)
    {
        this = default;

        BytesReaderPTW reader = new BytesReaderPTW(datos);

        CRC32 = reader.Long_Read();
        Tipo = (TipoDatagrama)reader.Byte_Read();
        NumeroDatagrana = reader.Unit_Read();
        IDusuarioSender = reader.Long_Read();
        IDUsuairoSenderOriginal = reader.Long_Read();
        IDclienteDestino = reader.Long_Read();

        Cabecera = datos;
    }

    /// <summary>
    /// The writer is sized to 37 bytes, and the field order here defines the header's wire layout.
    /// </summary>
    public byte[] CabeceraToBytes()
    {
        BytesWriterPTW writer = new BytesWriterPTW(LongitudCabecera);

        writer.WriteBytes(CRC32);
        writer.WriteBytes((byte)(int)Tipo);
        writer.WriteBytes(NumeroDatagrana);
        writer.WriteBytes(IDusuarioSender);
        writer.WriteBytes(IDUsuairoSenderOriginal);
        writer.WriteBytes(IDclienteDestino);

        writer.EndWrite();
        return writer.Bytes;
    }

    internal CabeceraDatagrama Dispose()
    {
        this.Cabecera = null;
        return this;
    }
}
