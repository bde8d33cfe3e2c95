/*
 * Chat message carrying one text, trimmed to fit the channel and written after a header; FromBytes
 * reads it back.
 */
using Unity.Networking.Transport;

public class NetMensajeChat : NetMensajeBase
{
    public string MensajeTexto;
    public NetMensajeChat(long IDusuario, string MensajeTexto)
    {
        // The cap is the Canal200 channel's maximum data length minus 50. With a limit of 1000,
        // texts over 950 characters keep their first 950.
        int Maximo = HelperNetWork.ConexionesConfig.LongitudDatosMaximosPorCanal(CanalComunicacion.Canal200)-50;
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.NetMensajeChat, IDusuario);
        this.MensajeTexto = MensajeTexto.Substring(0, MensajeTexto.Length > Maximo ? Maximo : MensajeTexto.Length);
        writer = new BytesWriterPTW();
        writer.WriteBytes(this.MensajeTexto);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public NetMensajeChat(byte[] bytes, CabeceraMensaje Cabecera)
    {
        this.Cabecera = Cabecera;
        FromBytes(bytes, Cabecera);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        MensajeTexto = reader.String_Read();
    }
}
