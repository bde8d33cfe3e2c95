/*
 * Builds and parses the acknowledgement message a peer sends back for a datagram that asked for
 * one. The sending constructor copies the datagram number and original sender from the received
 * datagram's header, adds the acknowledging user and client IDs, and writes all four after the
 * header. FromBytes reads them back in that same order.
 */
using System;
using UnityEngine;

[Serializable]
public class NetAcuseRecibo:NetMensajeBase
{
    public uint NumeroDatagrama;
    public long IDusuarioSolicitante;
    public long IDusuarioQueMandaAcusedeRecibo;
    public long ClientID_QueMandaAcuseRecibo;  

    public NetAcuseRecibo(DatagramaPTW datagramaconAcusederecibo, long IDUsuario,long ClientID)
    {
        // The number and original sender come from the acknowledged datagram's header, so the
        // reply names exactly which datagram and whose it was.
        this.NumeroDatagrama = datagramaconAcusederecibo.Cabecera.NumeroDatagrana;
        this.IDusuarioSolicitante = datagramaconAcusederecibo.Cabecera.IDUsuairoSenderOriginal;
        this.IDusuarioQueMandaAcusedeRecibo = IDUsuario;
        this.ClientID_QueMandaAcuseRecibo = ClientID;
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.NetAcuseRecibo, IDUsuario);
        writer = new BytesWriterPTW();
        writer.WriteBytes(NumeroDatagrama);
        writer.WriteBytes(IDusuarioSolicitante);
        writer.WriteBytes(IDusuarioQueMandaAcusedeRecibo);
        writer.WriteBytes(ClientID_QueMandaAcuseRecibo);
        writer.EndWriteAndInsertCabecera(Cabecera); 
    }
    public NetAcuseRecibo(byte[] bytes,CabeceraMensaje Cabecera)
    {
        this.Cabecera = Cabecera;
        FromBytes(bytes, Cabecera);
    }
    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        // Reads must match the writes above: one unsigned 32-bit number, then three longs.
        NumeroDatagrama = reader.Unit_Read();
        IDusuarioSolicitante = reader.Long_Read();
        IDusuarioQueMandaAcusedeRecibo = reader.Long_Read();
        ClientID_QueMandaAcuseRecibo = reader.Long_Read();
    }
}
