/*
 * Numbers the network message kinds explicitly from 0 to 12, so each kind keeps its code even if
 * members are reordered.
 */
using PorralCore;
using System;
using UnityEngine;
using Convert = System.Convert;

public enum TipoMensajeNetworkPTW
{
    FinDatagrama = 0,
    TransformNetSyncPTW_Data = 1,
    NetAcuseRecibo = 2,
    NetHelloClient = 3,
    NetHelloServer = 4,
    Audio = 5,
    NetCargarNuevoAvatar = 6,
    AvatarSincronizacion = 7,
    AvatarTransformada = 8,
    MensajeDatosSincronizacionServer = 9,
    NetMensajeChat = 10,
    AudioConfig = 11,
    MensajesSIX = 12
}
