/*
 * Builds and parses the minigame-finished message, sent under the MinijuegoCreando header kind.
 * Its payload is the MinijuegoTerminado sub-type byte followed by the winner's user ID as a long.
 * FromBytes reads both back in that order.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;

public class MinijuegoTerminado_MSG : MensajeSIXBase
{

    TipoMensajeMinijuego TipoMensajeMinijuego = TipoMensajeMinijuego.MinijuegoTerminado;

    public long IDGanador;

    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajeMinijuego != 0) { return TipoMensajeMinijuego.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }

    #region ContructoresYFromBytes

    public MinijuegoTerminado_MSG(long IDGanador)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MinijuegoCreando);

        TipoMensajeMinijuego = TipoMensajeMinijuego.MinijuegoTerminado;

        writer.WriteBytes((byte)TipoMensajeMinijuego);
        // The field is stored for local use, but the value written is the parameter itself; both
        // hold the same winner ID.
        this.IDGanador = IDGanador;
        writer.WriteBytes(IDGanador);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public MinijuegoTerminado_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajeMinijuego = (TipoMensajeMinijuego)reader.Byte_Read();

        IDGanador = reader.Long_Read();
    }

    #endregion

}
