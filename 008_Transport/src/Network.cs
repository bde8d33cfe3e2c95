using PorralCore;
using System;
using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// The order of these values sets their integer values. Inserting a new member shifts every later
/// value.
/// </summary>
public enum TipoDatagrama { Inicial, Normal, MandameAcusedeRecibo, AcusedeRecibo, Sync, HombreVivo, Sound, SyncForAll, SyncForAll_MandarAcuseRecibo, 
 Confiable, NoSecuencializado, UDP, UNICAST, NoSecuencializadoOrdenado, SecuencializadoOrdenado,
 Secuencializado, MULTICAST, DIRECTSEND, DIRECT,}
public enum TipoEventoMonoBehaviourNetPTW { MensajeSincronizacionRecibido = 0 }
/// <summary>
/// Explicit values keep the age ratings stable when stored as integers.
/// </summary>
public enum PegiType { Pegi3 = 0, Pegi7 = 1, Pegi12 = 2, Pegi16 = 3, Pegi18 = 4 }
#if false // second copy of RegionesMetaversos; RegionesMetaversos is built from 008_Transport/src/MeetusVerseData.cs
public enum RegionesMetaversos
{
    /// <summary>
    /// The description attribute gives the display text for each region.
    /// </summary>
    [PTW_EnumDescription("España")]
    España, 
    [PTW_EnumDescription("EEUU")]
    EEUU, 
    [PTW_EnumDescription("UK")]
    UK, 
    [PTW_EnumDescription("Alemania")]
    Alemania
}
#endif
public enum PanelesNetworkType { NoDefinido = -1, Chat = 0, Audio = 1, Minijuego = 2 }
[Serializable]
public struct HumanbodySync
{
    public HumanBodyBones HumanBodyBones;
    public bool Sincronizar;
    public Transform T;

}

[Serializable]
public struct LogsEventNetCore
{

    public bool LogMensajesSIX;
    public bool LogACK;
    public bool DatagramasconACKEjecutados;
    public bool LogReenvioDatagramas;
    public bool LogHello;
    public bool LogDatagramasEjecucion;
    public bool LogAcceptedConnection;
    public bool LogCancelConnection;
    public bool LogDataConnection;
    public bool BufferVacionNetMensaje;
    public bool LodDatagramasDesordenados;
    public bool AvatarNoEncontrado;
    public bool Audio;
    public bool DataGramasIgnorados;

}
public enum TipoMensajeLog { OK, Error, Warning }

public enum TipoMensajeColaLOG { Normal, Warning, Error }

public enum MsgboxButtons { OK, OK_Cancel, Yes_No, NoButton, Cancel, 
 OKCancelCustom1, YesNoCancel,}
public enum MsgboxButtonsPulsado { OK_Yes, Cancel_No }
public enum MsgboxIcon { Info, Warning, Error, Question, 
 Opcion, Sin_icono, Sin_hacer, openinbrowser, Sucess, RedAlert, WarningOption, Icon_OK_Cancel,}




public enum OperacionEstadisticaAmigos { AddSeguidor = 0, RemoveSeguidor = 1, AddSiguiendo = 2, RemoveSiguiendo = 3, AddAmigo = 4, RemoveAmigo = 5 }
/// <summary>
/// Values are stored as integers in the user-list XML, so they must not be renumbered.
/// </summary>
public enum PanelUsuarioTab { Amigos = 0, Following = 1, Followers = 2, Usuarios = 3, AmigosPendiente = 4 }

[Serializable]
public enum EstadoAceptacionAmistad
{
    /// <summary>
    /// Serialized through the EsAmigo node of ProfileIconData, so these numbers are persisted.
    /// </summary>
    NoAmigo = 0, PendienteAmistad = 1, Amigo = 2, Rechazado = 3, Usuarios = 4
}
public enum TipoAvisoServidor { Nulo = 0, InviatacionRecibida = 1, MensajedelServidor = 2, FollowerAdicional = 3 }
public enum CanalComunicacion  { CanalSincAvatar, CanalAudio, Canal200, Canal1300, 
 Publico, UTP, CanalObjetos, Lobby, ConCoordenadas, NUEVAS_ZONAS, CanalServidorCliente, }
public enum CanalComunicacionDebug { Todos = -1, CanalSincAvatar, CanalAudio, Canal200 }

[Serializable]
public struct DebugEventNetCore
{
    public CanalComunicacionDebug CanalComunicacion;
    public bool RecibirMiPropioAudio;
    public bool LogsEnabled;
    public LogsEventNetCore Logs;
}
