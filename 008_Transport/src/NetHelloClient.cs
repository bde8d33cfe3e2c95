/*
 * Message carrying a client ID and a starting position, written after a header and read back in
 * the same order by FromBytes.
 */
using PorralCore;
using System;
using Unity.Networking.Transport;
using UnityEngine;

[Serializable]
public class NetHelloClient : NetMensajeBase
{
    public ushort ClientID;
    public Vector3 PosicionInicial;

    public NetHelloClient(ushort ClientID, ushort ClienteIDSender, Vector3 PosicionInicial)
    {
        this.ClientID = ClientID;
        this.PosicionInicial = PosicionInicial;
        // The header's user ID is 0, and the ClienteIDSender argument is neither stored nor
        // written.
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.NetHelloClient, 0);
        writer = new BytesWriterPTW();
        writer.WriteBytes(ClientID);
        writer.WriteBytes(PosicionInicial);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public NetHelloClient(byte[] bytes, CabeceraMensaje Cabecera)
    {     
        this.Cabecera = Cabecera;
        FromBytes(bytes, Cabecera);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {        
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        // Reads the ushort ID, then the Vector3, matching the write order above.
        ClientID = reader.Ushort_Read();
        PosicionInicial = reader.Vector3_Read();
    }
}
