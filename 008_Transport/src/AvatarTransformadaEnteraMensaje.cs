/*
 * Carries a full local transform of an avatar plus its stopped flag. The writing constructor
 * copies the given bytes and then appends AvatarParado. FromBytes reads two Vector3 values and
 * then the bool, so the bytes passed in must hold exactly the position and the rotation, as
 * BytesTransformadaEntera produces them.
 */
using System;
using UnityEngine;

[Serializable]
public class AvatarTransformadaEnteraMensaje : NetMensajeBase
{
    public byte[] BytesSync;
    public Vector3 LP;
    public Vector3 LR;
    public bool AvatarParado;
    public AvatarTransformadaEnteraMensaje(byte[] bytes, AvatarSyncPTWController AvatarSyncPTWController, long FakeUser = -1) : base()
    {
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.AvatarTransformada, FakeUser == -1 ? AvatarSyncPTWController.IDusuario_IDRed : FakeUser);

        BytesSync = bytes;
        writer.WriteBytes(BytesSync);
        // The flag goes after the vectors, which is where FromBytes expects it.
        writer.WriteBytes(AvatarSyncPTWController.AvatarParado);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public AvatarTransformadaEnteraMensaje(byte[] bytesDatos, CabeceraMensaje CabezaMensaje)
    {
        FromBytes(bytesDatos, CabezaMensaje);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        base.FromBytes(BytesDatos, CabezaMensaje);
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        LP = reader.Vector3_Read();
        LR = reader.Vector3_Read();
        AvatarParado = reader.Boolean_Read();
    }
}
