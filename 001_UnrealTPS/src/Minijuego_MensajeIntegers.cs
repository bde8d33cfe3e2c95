/*
 * Builds and parses a general minigame message that pairs any sub-type the caller picks with three
 * integers. int1 and int2 default to 0, yet all three are always written after the sub-type byte,
 * so the payload has the same length whatever the caller passes. FromBytes reads the byte and the
 * three ints back in that order.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;

public class Minijuego_MensajeIntegers : MensajeSIXBase
{

    TipoMensajeMinijuego TipoMensajeMinijuego;

    public int int0;
    public int int1;
    public int int2;

    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajeMinijuego != 0) { return TipoMensajeMinijuego.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }





    #region ContructoresYFromBytes

    /// <summary>
    /// Example: new Minijuego_MensajeIntegers(t, 5) sends t, then 5, 0, 0.
    /// </summary>
    public Minijuego_MensajeIntegers(TipoMensajeMinijuego TipoMensaje, int int0, int int1 = 0, int int2 = 0)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MinijuegoCreando);

        TipoMensajeMinijuego = TipoMensaje;

        this.int0 = int0;
        this.int1 = int1;
        this.int2 = int2;

        writer.WriteBytes((byte)TipoMensajeMinijuego);
        writer.WriteBytes(int0);
        writer.WriteBytes(int1);
        writer.WriteBytes(int2);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public Minijuego_MensajeIntegers(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajeMinijuego = (TipoMensajeMinijuego)reader.Byte_Read();

        int0 = reader.Int_Read();
        int1 = reader.Int_Read();
        int2 = reader.Int_Read();

    }

    #endregion

} 
