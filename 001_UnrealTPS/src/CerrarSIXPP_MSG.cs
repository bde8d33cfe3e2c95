/*
 * Builds and parses a SIXPP message whose whole payload is the CerrarSIXPP sub-type byte. The
 * parameterless constructor writes a header from the local user ID plus that byte. The byte-array
 * constructor restores the sub-type by reading it back in FromBytes.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;

public class CerrarSIXPP_MSG : MensajeSIXBase
{

    TipoMensajesSIXPP TipoMensajesSIXPP = TipoMensajesSIXPP.CerrarSIXPP;


    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajesSIXPP != TipoMensajesSIXPP.NoDefinido) { return TipoMensajesSIXPP.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }


    #region ContructoresYFromBytes

    public CerrarSIXPP_MSG()
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MensajeSIXPP);

        TipoMensajesSIXPP = TipoMensajesSIXPP.CerrarSIXPP;

        writer.WriteBytes((byte)TipoMensajesSIXPP);


        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public CerrarSIXPP_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        // Reading the byte back overwrites the field initializer, so TipoSubMensaje reports the
        // value that was received.
        TipoMensajesSIXPP = (TipoMensajesSIXPP)reader.Byte_Read();
    }

    #endregion

}
