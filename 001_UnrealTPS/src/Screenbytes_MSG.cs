/*
 * Builds and parses a ScreenBytes message that sends a byte array with its length written in front
 * of it and no sub-type byte.
 */
using UnityEngine;
using System;
using System.Net.Sockets;

public class Screenbytes_MSG : MensajeSIXBase
{

    public short LogitudArray;
    public byte[] datos;

    public Screenbytes_MSG(byte[] datos)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.ScreenBytes);

        // The length is stored as a 16-bit value, and FromBytes reads back exactly that many
        // bytes. For example, a 1200-byte array is sent as 1200 followed by the 1200 bytes.
        LogitudArray = (Int16)datos.Length;
        this.datos = datos;

        writer.WriteBytes(LogitudArray);
        writer.WriteBytes(this.datos);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public Screenbytes_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        LogitudArray = reader.Int16_Read();
        datos = reader.Bytes_Read(LogitudArray);

    }

}
