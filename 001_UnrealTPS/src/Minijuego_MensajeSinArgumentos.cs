/*
 * Builds and parses a minigame message made of nothing but a sub-type byte the caller chooses,
 * under the MinijuegoCreando header kind. The receiver recovers the sub-type in FromBytes. If that
 * byte is 0, TipoSubMensaje falls back to decoding the first raw payload byte instead.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;

public class Minijuego_MensajeSinArgumentos : MensajeSIXBase
{

    TipoMensajeMinijuego TipoMensajeMinijuego;

    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajeMinijuego != 0) { return TipoMensajeMinijuego.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }



    #region ContructoresYFromBytes

    public Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego TipoMensaje)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MinijuegoCreando);

        TipoMensajeMinijuego = TipoMensaje;

        // The sub-type is the only payload, so this one class can serve any minigame event that
        // has no arguments.
        writer.WriteBytes((byte)TipoMensajeMinijuego);


        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public Minijuego_MensajeSinArgumentos(byte[] datos, CabeceraMensaje CabezaMensaje)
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
