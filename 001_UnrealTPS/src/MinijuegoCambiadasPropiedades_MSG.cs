/*
 * Builds and parses a minigame message of sub-type CambiadasPropiedades, sent under the
 * MinijuegoCreando header kind. The one-argument constructor sends: it writes the sub-type byte
 * and then a caller-supplied byte array. The two-argument constructor receives, and its FromBytes
 * reads back only the leading sub-type byte.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;


public class MinijuegoCambiadasPropiedades_MSG : MensajeSIXBase
{

    TipoMensajeMinijuego TipoMensajeMinijuego;

    public override string TipoSubMensaje
    {
        get
        {
            // A value of zero counts as unset, and the name then comes from the first raw payload
            // byte.
            if (TipoMensajeMinijuego != 0) { return TipoMensajeMinijuego.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }




    #region ContructoresYFromBytes

    public MinijuegoCambiadasPropiedades_MSG(byte[] datos)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MinijuegoCreando);

        TipoMensajeMinijuego = TipoMensajeMinijuego.CambiadasPropiedades;

        writer.WriteBytes((byte)TipoMensajeMinijuego);
        writer.WriteBytes(datos);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public MinijuegoCambiadasPropiedades_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajeMinijuego = (TipoMensajeMinijuego)reader.Byte_Read();

    }

    #endregion

} 
