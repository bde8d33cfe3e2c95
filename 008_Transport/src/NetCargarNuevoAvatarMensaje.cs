/*
 * Message telling a receiver to create an avatar for a player, carrying the name, transform data,
 * audio distance range and avatar URL. Both sending constructors funnel into Init, which trims the
 * name, stores the fields and writes them after a header for the given user. The byte constructor
 * and FromBytes read the fields back in the same order.
 */
using PorralCore;
using System;
using Unity.Collections;
using Unity.Networking.Transport;
using UnityEngine;

[Serializable]
public class NetCargarNuevoAvatarMensaje : NetMensajeBase
{
    public TransformNetSyncPTW_Data TransformadaData;
    public float AudioMindDistance, AudioMaxDistance;
    public string NombreJugador;
    public string AvatarURL;
    public NetCargarNuevoAvatarMensaje(long IDusuario, string NombreJugador, TransformNetSyncPTW_Data TransformadaData , AvatarSyncPTWController AvatarSyncPTWController, string AvatarURL)
    {
        // Without an avatar controller, the audio distances keep their default of zero when Init
        // writes them.
        if (AvatarSyncPTWController != null)
        {
            // The controller fills both distances through ref before they are serialized.
            AvatarSyncPTWController.GetAudio3D(ref AudioMindDistance, ref AudioMaxDistance);
        }
        Init(IDusuario, NombreJugador, TransformadaData, AudioMindDistance, AudioMaxDistance, AvatarURL);
        
    }
    public NetCargarNuevoAvatarMensaje(long IDusuario, string NombreJugador, TransformNetSyncPTW_Data TransformadaData, float AudioMindDistance, float AudioMaxDistance, string AvatarURL)
    {
        Init(IDusuario, NombreJugador, TransformadaData, AudioMindDistance, AudioMaxDistance, AvatarURL);
    }

    /// <summary>
    /// Init is the single place that decides the write order: name, transform bytes, min distance,
    /// max distance, URL.
    /// </summary>
    public void Init(long IDusuario, string NombreJugador, TransformNetSyncPTW_Data TransformadaData, float AudioMindDistance, float AudioMaxDistance, string AvatarURL)
    {
        Cabecera = new CabeceraMensaje(TipoMensajeNetworkPTW.NetCargarNuevoAvatar, IDusuario);
        this.TransformadaData = TransformadaData;
        // Names are cut to at most 20 characters. A 25-character name sends its first 20; a
        // 12-character name goes unchanged.
        this.NombreJugador = NombreJugador.Substring(0, NombreJugador.Length > 20 ? 20 : NombreJugador.Length);
        this.AudioMindDistance = AudioMindDistance;
        this.AudioMaxDistance = AudioMaxDistance;
        this.AvatarURL = AvatarURL;
        writer = new BytesWriterPTW();
        writer.WriteBytes(this.NombreJugador);
        // The transform goes in as its own serialized bytes, so the caller must have serialized it
        // before this call, as the server does with Serializar(true).
        writer.WriteBytes(TransformadaData.Bytes);
        writer.WriteBytes(this.AudioMindDistance);
        writer.WriteBytes(this.AudioMaxDistance);
        writer.WriteBytes(this.AvatarURL);
        writer.EndWriteAndInsertCabecera(Cabecera);
    }

    public NetCargarNuevoAvatarMensaje(byte[] bytes, CabeceraMensaje Cabecera)
    {
        this.Cabecera = Cabecera;
        FromBytes(bytes, Cabecera);
    }

    public override void FromBytes(byte[] BytesDatos, CabeceraMensaje CabezaMensaje)
    {
        Cabecera = CabezaMensaje;
        reader.Load(BytesDatos);
        NombreJugador = reader.String_Read();
        // NetMensajeData rebuilds the embedded transform message, which is cast back to
        // TransformNetSyncPTW_Data; the cast throws if another message type sits there.
        TransformadaData = (TransformNetSyncPTW_Data)reader.NetMensajeData();
        AudioMindDistance = reader.Float_Read();
        AudioMaxDistance = reader.Float_Read();
        AvatarURL = reader.String_Read();
    }
}
