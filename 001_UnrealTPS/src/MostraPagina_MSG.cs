/*
 * Builds and parses a SIXPP message that selects a page by its index. Sending writes the
 * MostraPagina sub-type byte, then the page index as a short, after a header made from the local
 * user ID. FromBytes reads the byte and then an Int16, which matches that layout.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;



public class MostraPagina_MSG : MensajeSIXBase
{

    TipoMensajesSIXPP TipoMensajesSIXPP = TipoMensajesSIXPP.MostraPagina;


    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajesSIXPP != TipoMensajesSIXPP.NoDefinido) { return TipoMensajesSIXPP.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }


    /// <summary>
    /// The index is a short, so it can range only from -32768 to 32767.
    /// </summary>
    public short PaginaIndex;

    #region ContructoresYFromBytes

    public MostraPagina_MSG(short PaginaIndex)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MensajeSIXPP);

        this.PaginaIndex = PaginaIndex;

        writer.WriteBytes((byte)TipoMensajesSIXPP);

        writer.WriteBytes(this.PaginaIndex);


        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public MostraPagina_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajesSIXPP = (TipoMensajesSIXPP)reader.Byte_Read();

        PaginaIndex = reader.Int16_Read();
    }

    #endregion

}
