/*
 * Packs an avatar's serialized pose bytes and a dirty flag into a network message. The first
 * constructor writes the flag, then the bytes, then inserts the header. FromBytes reads them back
 * in the same order, taking every byte after the flag as the pose.
 */
using Knife.Portal;

public class AvatarSincronizacionMensaje : NetMensajeBase
{
    public byte[] BytesSync;
    public bool Dirty;

    public AvatarSincronizacionMensaje(AvatarSyncPTWController AvatarSyncPTWController, bool Dirty, long FakeUser = -1) : base()
    {
        // A FakeUser of -1 uses the controller's own network ID as sender; any other value is sent
        // in its place.
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.AvatarSincronizacion, FakeUser == -1 ? AvatarSyncPTWController.IDusuario_IDRed : FakeUser);

        BytesSync = AvatarSyncPTWController.BytesTransformadasSerializar;

        this.Dirty = Dirty;
        writer.WriteBytes(Dirty);
        writer.WriteBytes(BytesSync);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public AvatarSincronizacionMensaje(byte[] bytesDatos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(bytesDatos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        Dirty = reader.Boolean_Read();
        BytesSync = reader.Bytes_ReadToEnd();
    }
}
