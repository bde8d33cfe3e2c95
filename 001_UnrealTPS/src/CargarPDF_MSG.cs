/*
 * Builds and parses a SIXPP message that asks to load a PDF, named by its owner's user ID and the
 * PDF's own ID. Sending writes the sub-type byte, then the owner ID and the PDF ID as longs,
 * before the header is inserted. Receiving reads the same three values in that order, so both
 * sides must keep the layout aligned.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityEngine.Events;



public class CargarPDF_MSG : MensajeSIXBase
{

    TipoMensajesSIXPP TipoMensajesSIXPP = TipoMensajesSIXPP.CargarPDF;

    public long IDPDF;

    public long IDUsuarioPropietarioPDF;


    public override string TipoSubMensaje
    {
        get
        {
            if (TipoMensajesSIXPP != TipoMensajesSIXPP.NoDefinido) { return TipoMensajesSIXPP.ToString(); }

            return ((TipoMensajeMinijuego)BytesDatos[0]).ToString();
        }
    }


    #region ContructoresYFromBytes

    public CargarPDF_MSG(long IDPropietario,  long IDPDF)
    {
        CrearCabecera(HelperNetWork.IDUsuario, TipoMensajeSIXBase.MensajeSIXPP);

        TipoMensajesSIXPP = TipoMensajesSIXPP.CargarPDF;

        this.IDUsuarioPropietarioPDF = IDPropietario;
        this.IDPDF = IDPDF;

        writer.WriteBytes((byte)TipoMensajesSIXPP);


        // The write order here must match FromBytes: sub-type byte, then the owner long, then the
        // PDF long.
        writer.WriteBytes(IDUsuarioPropietarioPDF);
        writer.WriteBytes(this.IDPDF);

        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public CargarPDF_MSG(byte[] datos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(datos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);

        reader.Load(BytesDatos);

        TipoMensajesSIXPP = (TipoMensajesSIXPP)reader.Byte_Read();
        IDUsuarioPropietarioPDF = reader.Long_Read();
        IDPDF = reader.Long_Read();
    }

    #endregion

}
