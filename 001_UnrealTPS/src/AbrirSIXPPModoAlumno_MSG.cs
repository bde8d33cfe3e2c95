/*
 * Builds and parses a SIXPP message that carries only the AbrirSIXPPModoAlumno sub-type byte,
 * behind a header made from the local user ID. Received bytes go through FromBytes, which reads
 * that byte back into the sub-type field.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;



public class AbrirSIXPPModoAlumno_MSG : MensajeSIXBase
{

    TipoMensajesSIXPP TipoMensajesSIXPP;

    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajesSIXPP != TipoMensajesSIXPP.NoDefinido) { return TipoMensajesSIXPP.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }


    #region ContructoresYFromBytes

    public AbrirSIXPPModoAlumno_MSG()
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MensajeSIXPP);

        // The field has no initializer, so this assignment is what gives both the sent byte and
        // TipoSubMensaje their sub-type.
        TipoMensajesSIXPP = TipoMensajesSIXPP.AbrirSIXPPModoAlumno;

        writer.WriteBytes((byte)TipoMensajesSIXPP);


        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public AbrirSIXPPModoAlumno_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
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
