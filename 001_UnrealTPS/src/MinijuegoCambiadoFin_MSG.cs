/*
 * Builds and parses a minigame message of sub-type CambiadoFIN under the MinijuegoCreando header
 * kind. The one-argument constructor sends, writing the sub-type byte and then the given byte
 * array. The two-argument constructor receives, and its FromBytes restores only the sub-type byte.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;


public class MinijuegoCambiadoFin_MSG : MensajeSIXBase
{

    TipoMensajeMinijuego TipoMensajeMinijuego;

    public override string TipoSubMensaje
{
        get
        {
            // A zero sub-type counts as unset, and the name is then taken from the first raw
            // payload byte.
            if (TipoMensajeMinijuego != 0) { return TipoMensajeMinijuego.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
}



    #region ContructoresYFromBytes

    public MinijuegoCambiadoFin_MSG(byte[] datos)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MinijuegoCreando);

        TipoMensajeMinijuego = TipoMensajeMinijuego.CambiadoFIN;

        writer.WriteBytes((byte)TipoMensajeMinijuego);
        writer.WriteBytes(datos);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public MinijuegoCambiadoFin_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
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
