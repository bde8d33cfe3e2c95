/*
 * Builds and parses a SIXPP message with no data beyond its CompartirEscritorioAbrir sub-type
 * byte. Sending writes a header from the local user ID, then that byte. Receiving runs the base
 * FromBytes, loads the reader with the payload and reads the byte back.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;

public class CompartirEscritorioAbrir_MSG : MensajeSIXBase
{

    TipoMensajesSIXPP TipoMensajesSIXPP = TipoMensajesSIXPP.CompartirEscritorioAbrir;


    public override string TipoSubMensaje
    {
        get
        {
            // The field starts as CompartirEscritorioAbrir, so the first-byte fallback is used
            // only when a received byte decodes as NoDefinido.
            if (TipoMensajesSIXPP != TipoMensajesSIXPP.NoDefinido) { return TipoMensajesSIXPP.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }


    #region ContructoresYFromBytes

    public CompartirEscritorioAbrir_MSG()
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MensajeSIXPP);

        TipoMensajesSIXPP = TipoMensajesSIXPP.CompartirEscritorioAbrir;

        writer.WriteBytes((byte)TipoMensajesSIXPP);


        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public CompartirEscritorioAbrir_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajesSIXPP = (TipoMensajesSIXPP)reader.Byte_Read();
    }

    #endregion

}
