/*
 * Builds and parses a SIXPP message that carries an opaque block of sync data. Sending writes the
 * SIXPPSync sub-type byte and then the raw array, after a header made from the local user ID.
 * Receiving reads the byte and takes every remaining byte as SyncData.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;



public class SIXPPSync_MSG : MensajeSIXBase
{

    TipoMensajesSIXPP TipoMensajesSIXPP = TipoMensajesSIXPP.SIXPPSync;


    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajesSIXPP != TipoMensajesSIXPP.NoDefinido) { return TipoMensajesSIXPP.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }

    public byte[] SyncData;

    #region ContructoresYFromBytes

    public SIXPPSync_MSG(byte[] SyncData)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MensajeSIXPP);

        this.SyncData = SyncData;

        writer.WriteBytes((byte)TipoMensajesSIXPP);

        writer.WriteBytes(this.SyncData);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public SIXPPSync_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajesSIXPP = (TipoMensajesSIXPP)reader.Byte_Read();

        // No length is written, so this data must stay the last field; anything written after it
        // would be read into SyncData.
        SyncData = reader.Bytes_ReadToEnd();

    }

    #endregion

}
