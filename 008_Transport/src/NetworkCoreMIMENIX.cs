/*
 * Shared networking state and helpers for the avatar sync layer. HelperNetWork is a static hub
 * that holds the current NetworkControllerPTW, the logged-in user id, UI references, events and
 * log filters. Most of its properties forward to that controller, so it must be assigned before
 * they are read. Datagrams that ask for an acknowledgement are wrapped in
 * DatagramasSolicitantesAcuseRecibo and queued either on the server controller or on the client
 * connection; they are removed when a NetAcuseRecibo arrives. CanalesConfig keeps per-channel
 * sizes plus a per-channel pair of counters: x numbers outgoing datagrams and y remembers the
 * newest number received. BytesProcesadosMIMENIX and NetStadisticsPTW turn byte counts into cycle,
 * last-cycle and total figures.
 */
using System;
using System.Collections.Generic;
using System.Text;
using EnhancedUI.EnhancedScroller;
using I2.Loc;
using PorralCore;
using TMPro;
using UIWidgets;
using Unity.Collections;
using Unity.Jobs;
using Unity.Networking.Transport;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Groups datagrams under one user id; the constructor allocates the list, whereas
/// default(DataGramaAudioAvatar) leaves Datagramas null.
/// </summary>
public struct DataGramaAudioAvatar
{
    public long               IDUsuario;
    public List<DatagramaPTW> Datagramas;

    public DataGramaAudioAvatar(long IDUsuario)
    {
        Datagramas     = new List<DatagramaPTW>();
        this.IDUsuario = IDUsuario;
    }
}

/// <summary>
/// Cache entry pairing a profile texture with the user id string that ProfileIcon_GET and
/// ProfileIcon_SET search by.
/// </summary>
public class ProfileIconCache
{
    public Texture2D Textura;
    public string    IDusuario;

    public ProfileIconCache(Texture2D textura, string iDUsuario)
    {
        Textura   = textura;
        IDusuario = iDUsuario;
    }
}

/// <summary>
/// Record of one sent datagram that still waits for an acknowledgement, stamped with the frame it
/// was queued on and a running ID; ADDtoDatagramasQueSolicitanAcusedeRecibo builds it and the
/// server controller or the client connection holds it.
/// </summary>
[Serializable]
public struct DatagramasSolicitantesAcuseRecibo : IEquatable<DatagramasSolicitantesAcuseRecibo>
{
    internal int  Reenvios;
    public   long Frame;// Frame de meternos en la cola de datagramas que solicitan acuse de recibo.
    public DatagramaPTW Datagrama;
    public NetworkConnectionPTW Conexion;
    public CanalComunicacion Canal;
    public long NumeroDatagrama;
    public long IDusuarioQueDebeMandarAcusedeRecibo;
    public long ClientID;
    public ushort ConexionID;
    public long ID;
    /// <summary>
    /// Counter shared by every instance; IDCount pre-increments it, so the first record gets ID 1,
    /// the next 2, and so on.
    /// </summary>
    private static long _ID;

    private static long IDCount
    {
        get
        {
            _ID++;
            return _ID;
        }
    }

    /// <summary>
    /// ClientID becomes the acknowledging user id unless that id is the IDUsuarioNull sentinel, in
    /// which case the passed ClientID is used; ConexionID is always taken from the connection
    /// itself.
    /// </summary>
    public DatagramasSolicitantesAcuseRecibo(DatagramaPTW Datagrama, NetworkConnectionPTW Conexion, CanalComunicacion Canal, long IDusuarioQueDebeMandarAcusedeRecibo, long ClientID)
    {
        this.Datagrama  = Datagrama;
        this.Conexion   = Conexion;
        this.Canal      = Canal;
        Frame           = HelperNetWork.NumFrame;
        NumeroDatagrama = Datagrama.NumeroDatagrama;
        // Example: acknowledging user -666 (IDUsuarioNull) with ClientID 3 gives ClientID 3;
        // acknowledging user 42 gives 42; on the client path the server id -1 is passed, so
        // ClientID becomes -1.
        this.ClientID   = IDusuarioQueDebeMandarAcusedeRecibo == HelperNetWork.IDUsuarioNull ? ClientID : IDusuarioQueDebeMandarAcusedeRecibo;
        ConexionID      = Conexion.ClientID;
        this.IDusuarioQueDebeMandarAcusedeRecibo = IDusuarioQueDebeMandarAcusedeRecibo;
        Reenvios                                 = 0; // En 0 es que aun no se ha reenviado ninguna vez.
        ID                                       = IDCount;
    }

    /// <summary>
    /// Both operators route through Equals, so == compares the identifying fields rather than every
    /// field.
    /// </summary>
    public static bool operator ==(DatagramasSolicitantesAcuseRecibo c1, DatagramasSolicitantesAcuseRecibo c2)
    {
        return c1.Equals(c2);
    }

    public static bool operator !=(DatagramasSolicitantesAcuseRecibo c1, DatagramasSolicitantesAcuseRecibo c2)
    {
        return !c1.Equals(c2);
    }

    /// <summary>
    /// Identity is datagram number, connection user, channel and acknowledging user; ID, Frame,
    /// Reenvios and Datagrama are ignored, so a resent copy of the same datagram compares equal to
    /// the original.
    /// </summary>
    public bool Equals(DatagramasSolicitantesAcuseRecibo other)
    {
        return other.NumeroDatagrama == NumeroDatagrama 
               && other.Conexion.IDUsuario == Conexion.IDUsuario 
               && other.Canal == Canal && other.IDusuarioQueDebeMandarAcusedeRecibo == IDusuarioQueDebeMandarAcusedeRecibo;
    }
}

/// <summary>
/// Byte counter whose setter keeps KB and MB in step; only the byte value is serialized through the
/// private field.
/// </summary>
[Serializable]
public struct BytesProcesadosMIMENIX
{
    const   float keyb = 1f / 1024f;
    public float KB;
    public        float MB;
    [SerializeField]
    private long _bytesprocesados;

    public long BytesProcesados
    {
        get { return _bytesprocesados; }
        // KB and MB are recomputed on every set; for example, 2,097,152 bytes gives KB 2048 and MB
        // 2.
        set
        {
            _bytesprocesados = value;
            KB               = _bytesprocesados * keyb;
            MB               = KB * keyb;
        }
    }
}

/// <summary>
/// Network statistics holder; BytesProcesadosCiclo feeds the three BytesProcesadosMIMENIX counters.
/// </summary>
[Serializable]
public class NetStadisticsPTW
{
    public float TiempoProcesoMS; // cantidad de tiempo sin incluir el enviar los datagram.
    public float BytesProcesadosSyncPorSegundo; // bytes que se han mandado por segundo desde el servidor a los clientes.
    public float BytesProcesadosClientePorSegundo; // bytes que ha mandado el cliente por segundo.

    public float BytesTotaltesProcesadosPorSegundo
    {
        get { return BytesProcesadosSyncPorSegundo + BytesProcesadosClientePorSegundo; }
    }

    public int               DatagramasErroneos;
    public int               DatagramasCorruptos;
    public BytesProcesadosMIMENIX UltimoCiclo;
    public BytesProcesadosMIMENIX Ciclo;
    public BytesProcesadosMIMENIX Total;
    internal float            CiclosPorSegundo;
    public long               BytesProcesadosCiclo //bytes procesados esta frame
    {
        get { return Ciclo.BytesProcesados; }
        // A non-zero value becomes the last cycle and is added to the total, while zero only
        // clears the current cycle. Example: setting 500 and then 0 leaves Ciclo 0, UltimoCiclo
        // 500 and Total 500.
        set
        {
            if (value != 0)
            {
                UltimoCiclo.BytesProcesados =  value;
                Total.BytesProcesados       += value;
            }

            Ciclo.BytesProcesados = value;
        }
    }
}

/// <summary>
/// Static access point for networking state; properties that dereference NetworkControllerPTW or
/// its MiAvatarSyncController throw unless they wrap the access in try/catch, as
/// TransformadaAvatarData, TransformadaAvatarDirty and IsHost do.
/// </summary>
public static class HelperNetWork
{
    /// <summary>ClientID de una conexión que aún no tiene uno (65535, el que ClienteIDCount nunca da).</summary>
    public const ushort clientNonePTW = 65535;
    /// <summary>
    /// Native arrays allocated with this option are not zero-filled, so their contents must be
    /// written before they are read.
    /// </summary>
    public static  NativeArrayOptions                  NativeArrayOptions = NativeArrayOptions.UninitializedMemory;
    public static UnityEngine.UI.Slider Vida;
    public static List<ProfileIconCache>              ProfilesIcon = new List<ProfileIconCache>();
    public static bool                               ObligarMostrarAvatar = false;
    public static bool                               VolandoSpring = false;
    private static NetworkControllerPTW _NetworkControllerMIMENIX;
    private static NetworkSyncManagerPTW _NetworkSyncManagerMIMENIX;
    public static PorralCore.HMACMD5_PTW has = new HMACMD5_PTW(Encoding.ASCII.GetBytes("HMAC_KEY_PLACEHOLDER"));
    /// <summary>
    /// Frame number stamped into each acknowledgement record as its Frame.
    /// </summary>
    internal static long NumFrame;
    public static bool SalirdelSIX;
    /// <summary>
    /// Clients connected to this server on the avatar channel; 0 on a client (no server running).
    /// </summary>
    public static int NumClientes
    {
        get
        {
            var servidor = _NetworkControllerMIMENIX != null ? _NetworkControllerMIMENIX.Servidor : null;
            if (servidor == null || servidor.Canales == null) return 0;
            return servidor.Canales[CanalComunicacion.CanalSincAvatar].Conexiones.Count;
        }
    }
    /// <summary>
    /// One CRC instance shared by all GetCRC32 calls; it is reset at the start of each call.
    /// </summary>
    private static Crc32                              CRC32 = new Crc32();
    public static PanelChatController ChatController;
    public delegate void NetMensajeDelegate(NetMensajeBase Mensaje, bool RecibidoCliente);

    public delegate void PanelNetworkBaseDelegate(PanelNetworkBase panelNetwork, int CantidadPanelesActivos);
    private static Unity.Networking.Transport.NetworkConfigParameter _parameter;
    public delegate void MSGBOX(GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg");
    public static PanelCentroNotificaciones PanelCentronotificaciones;
    public static PanelCuentasSixController PanelCuentasSixController;
    public static PanelCentroUsuariosController PanelCentroUsuariosController;
    public static Canvas                 CanvasTop;
    public static LobbyConexion LobbyConexionActiva;
    public static ModoKioskoCanvasController ModoKioskoCanvasController;
    public delegate void LobbyConexionDelegate(LobbyConexion LobbyConexion);

    public static string       DirectoryRoot;
    internal static UnityEngine.Vector3 PosicionInicialAvatars                = Vector3.zero;
    internal static PanelMicroController Panelmicrocontroller;
    internal static int                  NotDirtyCount = 5;
    /// <summary>
    /// Sentinel meaning "no user id yet": _Idusuario starts at it, and the acknowledgement record
    /// treats it as "use the connection's ClientID instead".
    /// </summary>
    public static  long                  IDUsuarioNull          = -666;
    public static  long                  IDUsuarioServidor      = -1; // IDUsuario del usuario Server
    public static  long                  IDDestinoTodos         = 0; // se usa para enviar dataframe a todos los clientes conectados menos el servidor
    public static  Collider             MiAvatarCollider;
    public static  Transform            MiAvatarTransform;
    public static  Transform            MiAvatarCabezaTransform;
    public static  Transform            InicioEscenaTransform;
    public static  float                TiempoTimeOutPrimeraConexion      = 10;
    public static  string[] args;

    private static long                        _Idusuario   = IDUsuarioNull;
    private static string                       _AvatarURL   = "";
    public static  bool                         CargarNuevaExperiencia;
    public static  OpcionesJuego                GameOptions                                = new OpcionesJuego();

    public static List<PanelNetworkBase>    PanelesNetworkActivos                     = new List<PanelNetworkBase>();
    public static bool                      ShowAllAudioSPheres                       = false;
    internal static float                   SegundosMaximosMandarTransformadaEntera = 2;
    public static event SinArgumentosDelegate ExitLobbyOK;
    public static event SinArgumentosDelegate ExitLobbyError;
    public static event LobbyConexionDelegate UnirmeaLobby;
    public static event SinArgumentosDelegate TeletransportadoElementoSeguidoporlaCamara;
    public static event SinArgumentosDelegate AbrirSIXPPFromOpcionesLobby;
    public static          bool                     ConectadoaLobby_o_Metaverso           = false;
    /// <summary>
    /// Compares against the stored MiAvatarCollider reference.
    /// </summary>
    public static          bool                     ColliderSoyYo(Collider other) { return other == MiAvatarCollider; }
    public static          bool                      SincronizarTransformadaEnteraAvatars     = true;
    public static          string                    ServidorURL                            = "https://www.portal-host.example";
    public static          string                    ServidorURLCargaFichero                = "www.portal-host.example";
    public static          bool                      VRPTWActiva                            = false;
    public static          bool                      VRActivadaOK                            = false;
    public static          bool                      SeleccionandoSubAssets                = false; // se usa para saber si estamos seleccionando sub archivos de un archivo para mostrar mensaje de aviso de renombramiento.
    internal static        float                     limiteGrabacion = 0.1f;
    /// <summary>
    /// Clears both VR flags together.
    /// </summary>
    public static          void                      ExitVR()
    {
        VRActivadaOK = false;
        VRPTWActiva  = false;
    }
    public static event MSGBOX                       MsgBox_ShowEvent;
    public static event SinArgumentosDelegate MsgBox_HideEvent;
    public static event SinArgumentosDelegate        MetaversoControllerShowAccountOptions_Event;
    public static event SinArgumentosDelegate        MetaversoControllerLogOut_Event;

    public static          void                      AbrirSIXPPFromOpcionesLobby_RaiseEvent()
    {
        AbrirSIXPPFromOpcionesLobby?.Invoke();
    }
    /// <summary>
    /// Hiding is allowed only when no forced display, no spring flight and no SIX load from the
    /// portal is in progress; any one of them blocks it.
    /// </summary>
    public static bool PuedoOcultarelAvatar
    {
        get
        {
            return (!ObligarMostrarAvatar && !VolandoSpring && !CargandoSIXFromPortalSix);
        }
    }
    /// <summary>
    /// Linear search by user id; returns null when no entry exists.
    /// </summary>
    public static          ProfileIconCache         ProfileIcon_GET(string IDusuario)
    {
        int i = ProfilesIcon.FindIndex(e => e.IDusuario == IDusuario);
        if (i == -1) return null;

        return ProfilesIcon[i];
    }

    /// <summary>
    /// Adds only when the id is absent, so an existing entry keeps its first texture and later
    /// textures for the same id are dropped.
    /// </summary>
    public static         void                      ProfileIcon_SET(Texture2D Textura, string IDUsuario)
    {
        int i = ProfilesIcon.FindIndex(q => q.IDusuario == IDUsuario);
        if (i == -1)
        {
            ProfileIconCache profileIconCache = new ProfileIconCache(Textura, IDUsuario);
            ProfilesIcon.Add(profileIconCache);
        }
    }
    public static event PanelNetworkBaseDelegate PanelOculto;
    public static event PanelNetworkBaseDelegate PanelActivo;
    public static event NetMensajeDelegate       MensajeSacadodeDatagrama;
    /// <summary>
    /// Both raisers pass the current count of active panels, read at the moment of raising.
    /// </summary>
    public static          void                      RaisePanelActivo(PanelNetworkBase Panel) { PanelActivo?.Invoke(Panel, PanelesNetworkActivos.Count); }
    public static          void                      RaisePanelOculto(PanelNetworkBase Panel) { PanelOculto?.Invoke(Panel, PanelesNetworkActivos.Count); }
    /// <summary>
    /// Returns null instead of throwing when the controller or its avatar is missing.
    /// </summary>
    public static          TransformNetSyncPTW_Data TransformadaAvatarData            { get { try { return NetworkControllerPTW.MiAvatarSyncController.T; } catch (Exception){ return null;}  } }
    /// <summary>
    /// Unlike TransformadaAvatarData, this one has no try/catch and throws when the avatar
    /// controller is absent.
    /// </summary>
    public static          Transform                TransformadaAvatarSerializar            { get { return NetworkControllerPTW.MiAvatarSyncController.TransformadaaSerializar; } }
    public static          Camera                   MainCamera        { get; set; }
    public static          Transform                MainCameraPadre        { get; set; }
    /// <summary>
    /// Reading it when no avatar controller exists logs the exception message and returns false;
    /// writing in that case logs and does nothing.
    /// </summary>
    public static          bool                     TransformadaAvatarDirty { get { try { return NetworkControllerPTW.MiAvatarSyncController.Dirty; } catch (Exception e){UnityEngine.Debug.Log(e.Message);  return false;}  } set { try { NetworkControllerPTW.MiAvatarSyncController.Dirty = value; } catch (Exception e){UnityEngine.Debug.Log(e.Message);  }  } }

    public static NetworkControllerPTW NetworkControllerPTW
    {
        get { return _NetworkControllerMIMENIX; }
        set { _NetworkControllerMIMENIX = value; }
    }

    /// <summary>
    /// Reports every datagram as accepted, with -1 as the last received number.
    /// </summary>
    internal static bool ClienteDatagramaRecibidoPosterior(TipoDatagrama Tipo, uint   numeroDatagrana, CanalComunicacion canal, out int ultimodatagramarecibido)
    {
        ultimodatagramarecibido = -1;return true;
    }

    /// <summary>
    /// Passes empty OK and Cancel texts instead of the MsgBox_Iniciar defaults.
    /// </summary>
    internal static void MSGbox(GameObject p, string Caption, string Mensaje, MsgboxIcon Icono,
        MsgboxButtons Botones)
    {
        MsgBox_Iniciar(p, Caption, Mensaje, Icono, Botones, "", "");
    }

    /// <summary>
    /// Returns the text unchanged; traducir below does the same.
    /// </summary>
    internal static string Traducir(string v)
    {
        return v;
    }

    /// <summary>
    /// Only raises MsgBox_ShowEvent, so nothing appears when no handler is subscribed.
    /// </summary>
    public static void MsgBox_Iniciar(GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg",string MensajeCancel = "MSGBox_Cancel_Msg")
    {
        MsgBox_ShowEvent?.Invoke(AvisarA, Caption, Mensaje, Icono, Botones, MensajeOK, MensajeCancel);
    }

    public static void MsgBox_Hide()
    {
        MsgBox_HideEvent?.Invoke();
    }

    /// <summary>
    /// Forwards to CanalesConfig.DameNumeroDatagrama through the manager, advancing that channel's
    /// outgoing counter.
    /// </summary>
    internal static uint DameNumeroDatagrama(CanalComunicacion canal)
    {
        return NetworkSyncManagerPTW.CanalesConfig.DameNumeroDatagrama(canal);
    }

    public static AvatarSyncPTWController DameAvatar(long IDUsuario, bool LogErrorSinoEncontrado = true)
    {
        return NetworkControllerPTW.DameAvatar(IDUsuario, true);
    }

    /// <summary>
    /// Lazily caches the manager from the controller; with no controller it logs an error and
    /// returns null. Once cached, the value stays until the setter assigns another.
    /// </summary>
    public static NetworkSyncManagerPTW NetworkSyncManagerPTW
    {
        get
        {
            if (_NetworkSyncManagerMIMENIX == null)
            {
                if (NetworkControllerPTW != null)
                {
                    _NetworkSyncManagerMIMENIX = NetworkControllerPTW.NetworkSyncManagerPTW;
                }
                else
                {
                    Debug.LogError("NO hay un NetworkControllerMIMENIX creado en la escena?");
                }
            }
            return _NetworkSyncManagerMIMENIX;
        }
        set { _NetworkSyncManagerMIMENIX = value; }
    }

    /// <summary>
    /// Both audio helpers act on this client's own avatar controller.
    /// </summary>
    public static void SetAudio3D(float minDistance, float maxdistance)
    {
        NetworkControllerPTW.MiAvatarSyncController.SetAudio3D(minDistance, maxdistance);

    }
    public static void  GetAudio3D(ref float minDistance, ref float maxdistance)
    {
        NetworkControllerPTW.MiAvatarSyncController.GetAudio3D(ref minDistance, ref maxdistance);
    }
    public static bool IsServer { get { return NetworkControllerPTW.IsServer; } }
    public static bool IsClientHost { get { return NetworkControllerPTW.IsClientHost; } }

    internal static void MensajeSacadodeDatagramaRaiseEvent(NetMensajeBase mensajeSIX, bool RecibidoCliente)
    {
        MensajeSacadodeDatagrama?.Invoke(mensajeSIX, RecibidoCliente);
    }

    public static bool IsOnlyClient
    {
        get { return NetworkControllerPTW.IsOnlyCliente; }
    }

    /// <summary>
    /// Returns false instead of throwing when the controller is missing.
    /// </summary>
    public static bool IsHost
    {
        get
        {
            try
            {
                return NetworkControllerPTW.IsHost;

            }
            catch (Exception )
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The id goes through the guarded IDUsuario setter; the player name is written into the
    /// controller, so a controller must exist.
    /// </summary>
    public static void SetLoginInfo(long IDusuario, string nombrejugador, string uRLAvatar)
    {
        IDUsuario    = IDusuario;
        AvatarURL    = uRLAvatar;
        NombreJugador = nombrejugador;
    }

    public static AudioRECPTW AudioRECPTW
    {
        get { return NetworkControllerPTW.AudioRECPTW; }
    }

    /// <summary>
    /// The first assignment away from IDUsuarioNull is silent; any later change to a different id
    /// is logged as an error but still applied. Assigning the same value does nothing.
    /// </summary>
    public static long IDUsuario
    {
        get { return _Idusuario; }
        set
        {
            if (_Idusuario != value)
            {
                if (_Idusuario == IDUsuarioNull)
                {
                    _Idusuario = value;
                } else
                {
                    DebugPTW.logError("Se ha cambiado el ID de usuario que ya se habia dado!!!. IDActual:" + _Idusuario.ToString() + " por el Nuevo IDUsuario:" + value.ToString());
                    _Idusuario = value;
                }
            }
        }
    }

    public static string NombreJugador
    {
        get { return NetworkControllerPTW.NombreJugador; }
        set { NetworkControllerPTW.NombreJugador = value; }
    }

    public static CanalesConfig ConexionesConfig
    {
        get { return NetworkControllerPTW.NetworkSyncManagerPTW.CanalesConfig; }
    }

    public static Sincronizaciones Sincronizaciones
    {
        get { return NetworkSyncManagerPTW.Sincronizaciones; }
    }

    /// <summary>
    /// Only datagrams flagged SolicitanteAcuseRecibo are tracked. The server queues the record
    /// centrally, expecting the acknowledgement from the connection's user, while a client queues
    /// it on its connection.
    /// </summary>
    internal static void ADDtoDatagramasQueSolicitanAcusedeRecibo(bool servidor, DatagramaPTW datagrama, ref NetworkConnectionPTW conexion)
    {
        if (datagrama.SolicitanteAcuseRecibo)
        {
            if (servidor)
            {
                DatagramasSolicitantesAcuseRecibo v = new DatagramasSolicitantesAcuseRecibo(datagrama, conexion, datagrama.Canal, conexion.IDUsuario, conexion.ClientID);
                NetworkControllerPTW.Servidor_AddDatagramaSolicitanteAcuseRecibo(v);
            }
            else
            {
                DatagramasSolicitantesAcuseRecibo v = new DatagramasSolicitantesAcuseRecibo(datagrama, conexion, datagrama.Canal, IDUsuarioServidor, conexion.ClientID); // siempre se le mandara el ACUSE de recibo al servidor.
                conexion.Cliente_AddDatagramaSolicitanteAcuseRecibo(v);
            }
        }
    }

    /// <summary>
    /// Mirrors the add path: the server removes from the controller's queue and a client from its
    /// connection, matched by the acknowledgement and channel.
    /// </summary>
    internal static void RemoveDatagramasQueSolicitanAcusedeRecibo(bool servidor, NetAcuseRecibo NetAcuseRecibo, CanalComunicacion Canal
        ,ref NetworkConnectionPTW Conexion)
    {
        if (servidor)
        {
            NetworkControllerPTW.Servidor_RemoveDatagramaSolicitanteAcuseRecibo(NetAcuseRecibo, Canal);
        }
        else
        {
            Conexion.Cliente_RemoveDatagramaSolicitanteAcuseRecibo(NetAcuseRecibo, Canal);
        }
    }

    public static string  AvatarURL { get { return _AvatarURL; } set { _AvatarURL = value; } }
    public static bool    FromMetaverse            = false;
    /// <summary>
    /// Built once on first read and cached, after which the same parameters are returned.
    /// </summary>
    public static Unity.Networking.Transport.NetworkConfigParameter ParameterNetworkDriver
    {
        get
        {
            if (_iniciadoNetworkParameter == false )
            {
                _iniciadoNetworkParameter = true;
                Unity.Networking.Transport.NetworkConfigParameter config;
                config          = new Unity.Networking.Transport.NetworkConfigParameter();
                // Connect timeout of 10,000 ms with up to 10 attempts.
                config.connectTimeoutMS  = 10000;
                config.maxConnectAttempts  = 10;
                config.disconnectTimeoutMS = 30000; //30 segundos exactos, si son mas tarda .. me queda con lo que hay.
                _parameter = config;
            }
            return _parameter;
        }
    }

    private static         bool                     _iniciadoNetworkParameter = false;
    private static         bool                     _CargandoSIXFromPortalSix = false;

    public static bool CargandoSIXFromPortalSix
    {
        get => _CargandoSIXFromPortalSix;
        set { _CargandoSIXFromPortalSix = value; }
    }

    /// <summary>
    /// Both connection flags need ConectadoaLobby_o_Metaverso; a non-zero IDMetaverso on the recent
    /// login item means metaverse, and zero means lobby, so at most one is true.
    /// </summary>
    public static bool Conectado_Metaverso
    {
        get
        {
            return ConectadoaLobby_o_Metaverso && Ologin.RecienteItem_Data.IDMetaverso != 0;
        }
    }

    public static bool ModoKioscoActivo
    {
        get
        {
            return ModoKioskoCanvasController != null && ModoKioskoCanvasController.ModoKisokoActivo;
        }
    }
    public static bool Conectado_Lobby
    {
        get { return ConectadoaLobby_o_Metaverso && Ologin.RecienteItem_Data.IDMetaverso == 0; }
    }

    /// <summary>
    /// True only when the controller was started in the ServidorAlone connection mode.
    /// </summary>
    public static bool ServidorAlone { get { return NetworkControllerPTW.ConectAs == TipoNetCoreConexion.ServidorAlone; } }

    internal static void TeletransportadoElementoSeguidoporlaCamaraRaiseEvent()
    {
        TeletransportadoElementoSeguidoporlaCamara?.Invoke();
    }

    /// <summary>
    /// Copies both position and rotation from the given transform onto the avatar.
    /// </summary>
    public static void SetMiAvatarPosition(Transform TransformadaPosition)
    {
        MiAvatarTransform.transform.SetPositionAndRotation(TransformadaPosition.position, TransformadaPosition.rotation);
    }

    /// <summary>
    /// Calls Hide on each panel counted at entry and returns true when there was at least one,
    /// false when the list was empty.
    /// </summary>
    public static bool OcultarTodoslosPanelesActivos()
    {
        int CantidadpanelesActivos = PanelesNetworkActivos.Count;
        if (CantidadpanelesActivos > 0)
        {
            for (int i = 0; i < CantidadpanelesActivos; i++)
            {
                PanelesNetworkActivos[i].Hide();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resetting first makes each result depend only on the bytes passed in.
    /// </summary>
    public static long GetCRC32(byte[] datagrama)
    {
        CRC32.Reset();
        CRC32.Update(datagrama);
        return CRC32.Value;
    }

    internal static void Log(string lOG, CanalComunicacion Canal)
    {
        Log(lOG, Canal, Color.white);
    }

    internal static void Log(string lOG, CanalComunicacion Canal, Color color)
    {
        if (NetworkControllerPTW.DebugOptions.LogsEnabled)
        {
            // The two enums are compared by numeric value, so a CanalComunicacionDebug member
            // matches the CanalComunicacion member with the same number.
            if (NetworkControllerPTW.DebugOptions.CanalComunicacion == CanalComunicacionDebug.Todos || (int) NetworkControllerPTW.DebugOptions.CanalComunicacion == (int) Canal)
            {
                DebugPTW.Log("<color=#" + ColorExtensions.ToHexColor(color) +">" + lOG + "</color>");
            }
        }
    }

    /// <summary>
    /// Same filter as Log, but the message is prefixed with the current frame count instead of
    /// being coloured.
    /// </summary>
    internal static void LogError(string v, CanalComunicacion Canal)
    {
        if (NetworkControllerPTW.DebugOptions.LogsEnabled)
        {
            if (NetworkControllerPTW.DebugOptions.CanalComunicacion == CanalComunicacionDebug.Todos || (int) NetworkControllerPTW.DebugOptions.CanalComunicacion == (int) Canal)
            {
                DebugPTW.LogError(Time.frameCount.ToStringSeparacion() + ": " + v);
            }
        }
    }

    /// <summary>
    /// Same filter and frame prefix as LogError, written through Unity's Debug.LogWarning.
    /// </summary>
    internal static void LogWarning(string v, CanalComunicacion Canal)
    {
        if (NetworkControllerPTW.DebugOptions.LogsEnabled)
        {
            if (NetworkControllerPTW.DebugOptions.CanalComunicacion == CanalComunicacionDebug.Todos || (int) NetworkControllerPTW.DebugOptions.CanalComunicacion == (int) Canal)
            {
                Debug.LogWarning(Time.frameCount.ToStringSeparacion() + ": " + v);
            }
        }
    }

    /// <summary>
    /// Accepts any type whose numeric value does not exceed the last header number in use.
    /// </summary>
    internal static bool ExisteTipoCabezaMensaje(TipoMensajeNetworkPTW tipo)
    {
        return (int) tipo <= CabeceraMensaje.TipoMensajeNetWorkPTW_UltimonumeroUsado;
    }

    public static string traducir(string v)
    {
        return v;
    } // no quiero meter la dll tira cuentas.

    internal static void MetaversoControllerShowAccountOptions()
    {
        MetaversoControllerShowAccountOptions_Event?.Invoke();
    }

    internal static void MetaversoControllerLogOut()
    {
        MetaversoControllerLogOut_Event?.Invoke();
    }

    /// <summary>
    /// Raises UnirmeaLobby with the lobby carried by the profile icon data.
    /// </summary>
    internal static void UnirmealLobby(ProfileIconData profileIconData)
    {
        UnirmeaLobby?.Invoke(profileIconData.Lobby);
    }

    /// <summary>
    /// Sends the logged-in user id as field ID0 to the lobby exit form, then raises ExitLobbyOK or
    /// ExitLobbyError from the matching callback.
    /// </summary>
    public static void ExitLobbyServer()
    {
        HTTPPTW HTTPPTW = new HTTPPTW(ServidorURL + "/Formularios/Account/Lobby/ExitLobby.aspx");
        HTTPPTW.AddField("ID0", Ologin.IDUsuario);
        HTTPPTW.Send(true, ExitLobbyServerOK, ExitLobbyServerError, null);
    }

    private static void ExitLobbyServerError(string result, HTTPPTW HTTPPTW)
    {
        ExitLobbyError?.Invoke();
    }

    private static void ExitLobbyServerOK(string result, HTTPPTW HTTPPTW)
    {
        ExitLobbyOK?.Invoke();
    }

    public delegate void SinArgumentosDelegate();

    /// <summary>
    /// Explicit values keep each member's number fixed, because Unity serializes enums by their
    /// integer value.
    /// </summary>
    [Serializable]
    public enum RespuesSolicitudAmistad
    {
        Error                             = -1,
        Ok                                = 0,
        SolicitudYaEnviadayPendiente      = 1,
        YaEsAmigo                         = 2,
        SolicitudYaEnviadayRechazadaSevuelveAEnviar = 3,
        SolicitudAmistadEliminadaOK = 4
    }
}

/// <summary>
/// Per-channel settings, indexed by the CanalComunicacion value cast to int.
/// </summary>
[Serializable]
public class CanalesConfig
{
    //Start -->  Canales que se usan para el NetworkDriver.

    public int NumeroCanales = 4;
    [SerializeField]
    public List<ushort> LogitudDatosDatagrama                                                  = new List<ushort>();
    /// <summary>
    /// Per channel, x is the last outgoing datagram number handed out and y the newest number
    /// received.
    /// </summary>
    public List<Vector2Int> UltimoDatagrama = new List<Vector2Int>();
    /// <summary>
    /// Fills NumeroCanales entries (4 by default) only when the lists are empty, so lists already
    /// filled are left as they are.
    /// </summary>
    public CanalesConfig()
    {
        #region "tamaño de paquetes"

        if (LogitudDatosDatagrama.Count == 0)
        {
            for (int i = NumeroCanales; i-- > 0; )
            {
                LogitudDatosDatagrama.Add(1024); //1024 x defecto.
            }
        }

        #endregion

        #region "Control Datagramas"

        if (UltimoDatagrama.Count == 0)
        {
            for (int i = NumeroCanales; i-- > 0; )
            {
                UltimoDatagrama.Add(Vector2Int.zero);
            }
        }

        #endregion
    }

    /// <summary>
    /// Throws when the channel's index is outside the list.
    /// </summary>
    public int  LogitudCanal(CanalComunicacion Canal) { return LogitudDatosDatagrama[(int)Canal]; }

    public int LongitudDatosMaximosPorCanal(CanalComunicacion Canal)
    {
        // The payload room is the channel size minus the control bytes; with the default of 1024
        // this is 1024 - DatagramaMIMENIX.LongitudBytesControls.
        return LogitudCanal(Canal) - DatagramaPTW.LongitudBytesControls;
    }

    /// <summary>
    /// Canal200 bypasses ordering and always accepts, with -1. Any other channel accepts only a
    /// number greater than the stored y, records it and returns it; otherwise it returns false with
    /// the stored y. Example: with y = 5, number 6 returns true and y becomes 6, while number 4
    /// returns false with 6.
    /// </summary>
    internal bool DatagramaRecibidoPosterior(uint numeroDatagrana, CanalComunicacion canal, out int ultimodatagramarecibido)
    {
        if (canal == CanalComunicacion.Canal200) // este canal seria para parsear los datagramas que no se necesita el ID.
        {
            ultimodatagramarecibido = -1;
            return true;
        }
        ultimodatagramarecibido = int.MaxValue;

        // Refills the counters when the list is empty, so a list that was serialized empty still
        // has one entry per channel.
        if (UltimoDatagrama.Count == 0)
        {
            for (int i = NumeroCanales; i-- > 0; )
            {
                UltimoDatagrama.Add(Vector2Int.zero);
            }
        }

        int id = (int) canal;
        // The int and the uint are compared after both are widened to long, so the comparison does
        // not wrap.
        if (UltimoDatagrama[id].y < numeroDatagrana)
        {
            // The top uint value is stored as 0, so the next accepted number only needs to exceed
            // 0.
            if (numeroDatagrana == uint.MaxValue) numeroDatagrana = 0;
            UltimoDatagrama[id] = new Vector2Int(UltimoDatagrama[id].x, (int) numeroDatagrana);
            ultimodatagramarecibido = UltimoDatagrama[id].y;
            return true;
        }
        ultimodatagramarecibido = UltimoDatagrama[id].y;
        return false;
    }

    /// <summary>
    /// Advances x for the channel and returns it; the first call on a fresh channel returns 1.
    /// </summary>
    internal uint DameNumeroDatagrama(CanalComunicacion canal)
    {
        if (UltimoDatagrama.Count == 0)
        {
            for (int i = NumeroCanales; i-- > 0; )
            {
                UltimoDatagrama.Add(Vector2Int.zero);
            }
        }
        int id = (int) canal;

        UltimoDatagrama[id] += new Vector2Int(1, 0);
        // x is an int, so in the default unchecked context it runs past int.MaxValue into
        // negatives. Only when it reaches -1, which casts to uint.MaxValue, is it reset, so the
        // returned numbers run up to uint.MaxValue - 1 and then 0.
        if ((uint) UltimoDatagrama[id].x >= uint.MaxValue)
        {
            UltimoDatagrama[id] = new Vector2Int(0, UltimoDatagrama[id].y);
        }
        return (uint) UltimoDatagrama[id].x;
    }
}

/// <summary>
/// Timing defaults; the values are in seconds or frames, as their names state.
/// </summary>
[Serializable]
public class Sincronizaciones
{
    public float SegundosMandarTransformadaEntera = 2;

    /// <summary>
    /// 0.02 s corresponds to 50 updates per second.
    /// </summary>
    public float UpdateSeconds0 = 0.02f;

    public long FotogramasParaReenviodeDatagramasSinRecibirAcusedeRecibo = 30;

    /// <summary>
    /// 0.016 s is about 62.5 syncs per second.
    /// </summary>
    public float TiempoSincronizacionAvatares = 0.016f; // cada cuanto sincronizo mi avatar con el resto.
    public int FramesClearDatagramasSolicitantesAcusedeReciboEjecutados = 1000;
}
