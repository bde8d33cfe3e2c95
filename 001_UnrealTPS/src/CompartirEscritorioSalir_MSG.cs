/*
 * Builds and parses a SIXPP message that carries only the CompartirEscritorioSalir sub-type byte.
 * The parameterless constructor creates a header from the local user ID and writes that byte. The
 * byte-array constructor passes received data to FromBytes, which runs the base parsing before it
 * reads the byte.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;

public class CompartirEscritorioSalir_MSG : MensajeSIXBase
{
    
    TipoMensajesSIXPP TipoMensajesSIXPP = TipoMensajesSIXPP.CompartirEscritorioSalir;


    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajesSIXPP != TipoMensajesSIXPP.NoDefinido) { return TipoMensajesSIXPP.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }


    #region ContructoresYFromBytes

    public CompartirEscritorioSalir_MSG()
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MensajeSIXPP);

        TipoMensajesSIXPP = TipoMensajesSIXPP.CompartirEscritorioSalir;

        // The enum is cast to a single byte, so its value must lie between 0 and 255 for Byte_Read
        // on the receiving side to restore it.
        writer.WriteBytes((byte)TipoMensajesSIXPP);


        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public CompartirEscritorioSalir_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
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
