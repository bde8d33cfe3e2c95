/*
 * Hello message carrying a connection type, user name, client ID, avatar URL and transform data.
 * The sending constructor writes these after a header holding the user ID, and FromBytes reads
 * them in the same order into the fields.
 */
using PorralCore;
using System;
using Unity.Networking.Transport;
using UnityEngine;

[Serializable]
public class NetHelloServer: NetMensajeBase
{    
    public TipoNetCoreConexion ConectAs;
    public string NombreUsuario;
    public ushort ClientID;
    public string AvatarURL;
    public TransformNetSyncPTW_Data TransformadaData;


    public NetHelloServer(TipoNetCoreConexion ConectAs, string NombreUsuario, long IDUsuario, TransformNetSyncPTW_Data T, ushort ClientID, string AvatarURL)
    {
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.NetHelloServer, IDUsuario);
        this.ConectAs = ConectAs;
        writer = new BytesWriterPTW();
        // The connection type travels as a single byte, so its enum values must stay within 0 to
        // 255.
        writer.WriteBytes((byte)ConectAs);
        writer.WriteBytes(NombreUsuario);
        writer.WriteBytes(ClientID);
        writer.WriteBytes(AvatarURL);
        // The transform bytes go last; the caller must have serialized the transform beforehand.
        writer.WriteBytes(T.Bytes);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public NetHelloServer(byte[] bytes, CabeceraMensaje Cabecera)
    {     
        this.Cabecera = Cabecera;
        FromBytes(bytes, Cabecera);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        ConectAs = (TipoNetCoreConexion)reader.Byte_Read();
        NombreUsuario = reader.String_Read();
        ClientID = reader.Ushort_Read();
        AvatarURL = reader.String_Read();
        // The embedded transform message is rebuilt and cast back; the cast throws if another
        // message type is found there.
        TransformadaData = (TransformNetSyncPTW_Data)reader.NetMensajeData();
    }
}
