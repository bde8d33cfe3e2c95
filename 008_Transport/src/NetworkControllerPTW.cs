/*
 * A Unity component that drives the networking layer frame by frame according to the role held in
 * ConectAs: client, client-host, host, dedicated server or standalone server. Init stores the
 * player data and opens four channels (avatar sync, audio, Canal200 and Canal1300) on a
 * NetCoreClientPTW, a NetCoreServerPTW or both. Each Update, PreUpdate, LateUpdate and FixedUpdate
 * then runs those cores and every MonoBehaviourNetPTW registered in NetworkSyncManagerPTW through
 * its server hooks, client hooks or both. Core events are re-raised as this component's own events
 * with optional logging. On the server, recorded audio is relayed to connections allowed to hear
 * it; on the client, it is grouped per sender for avatar playback. The controller, the sync
 * manager and IDusuario are shared through static HelperNetWork fields, and Init expects the cores
 * for the chosen role to exist already (AwakeINT creates them).
 */
using System;
using System.Collections.Generic;
using Unity.Networking.Transport;
using Unity.Networking.Transport.Error;
using UnityEngine;
using UnityEngine.Audio;
using PorralCore;
using UnityEngine.UI;

/// <summary>
/// The negative execution order runs these Unity callbacks before scripts with the default order,
/// so network input is processed before them in each frame. RequireComponent adds an AudioRECPTW to
/// this GameObject, and Awake looks it up among the children, including inactive ones.
/// </summary>
[DefaultExecutionOrder(-666)]
[RequireComponent(typeof(AudioRECPTW))]
public class NetworkControllerPTW : MonoBehaviour
{
    public List<UnityEngine.Audio.AudioMixer> AudioMixers = new List<UnityEngine.Audio.AudioMixer>();
    /// <summary>
    /// Handed to AudioRECPTW every time ActivarMicrofono is assigned.
    /// </summary>
    public Toggle GrabandoAudio;
    /// <summary>
    /// Device name used to start recording; InitMicrofono treats an empty string as microphone off.
    /// </summary>
    string MicrofonoName;
    /// <summary>
    /// LateUpdateServer runs just before Servidor.LateUpdatePTW. PreLateUpdateServer runs from
    /// PreUpdate, just before Servidor.PreUpdatePTW, not from LateUpdate.
    /// </summary>
    public Action LateUpdateServer, PreLateUpdateServer;
    /// <summary>
    /// Datagrams still waiting for an acknowledgment. Servidor_AddDatagramaSolicitanteAcuseRecibo
    /// appends entries, and a matching NetAcuseRecibo removes them in
    /// Servidor_RemoveDatagramaSolicitanteAcuseRecibo.
    /// </summary>
    public List<DatagramasSolicitantesAcuseRecibo> ListaDatagramasSolicitantesAcuseRecibo = new List<DatagramasSolicitantesAcuseRecibo>();
    /// <summary>
    /// Buffered during the frame and handed to MensajesSIXRecibidosEvent at the end of LateUpdate,
    /// then cleared.
    /// </summary>
    private List<MensajeSIXRecibido> MensajesSixRecibidos = new List<MensajeSIXRecibido>();
    /// <summary>
    /// Backed by a static in HelperNetWork, so every reader of HelperNetWork.IDUsuario sees the
    /// same value that Init writes here.
    /// </summary>
    public long IDusuario { get => HelperNetWork.IDUsuario; set => HelperNetWork.IDUsuario = value; }
    public string NombreJugador;
    public delegate void SinArgumentosDeslegado();
    public delegate void MensajeReenviableRecibidoDelegate(NetMensajeBase Mensaje, DatagramaPTW DatagramaContenedor, CanalBase Canal);
    /// <summary>
    /// Source of the behaviour list iterated by the update loops and of the sync datagrams sent
    /// each frame; Awake also publishes it through HelperNetWork.
    /// </summary>
    public NetworkSyncManagerPTW NetworkSyncManagerPTW;

    [HideInInspector] public AudioRECPTW AudioRECPTW;
    [SerializeField] private bool _ActivarMicrofono;
    public bool ActivarMicrofono
    {
        get => _ActivarMicrofono;
        // Setting true starts recording with the stored MicrofonoName, and false calls StartRec
        // with an empty name. Both paths read Cliente.ClientID, so Cliente must exist before this
        // property is assigned.
        set
        {
            _ActivarMicrofono = value;
            if (_ActivarMicrofono) { AudioRECPTW.StartRec(MicrofonoName, Cliente.ClientID); }
            else { AudioRECPTW.StartRec("", Cliente.ClientID); }
            AudioRECPTW.GrabandoAudio = GrabandoAudio;
        }
    }
    /// <summary>
    /// Writes the shared AudioRecConfig.frequency first, because UpdateFrecuencia on the writer is
    /// then called to apply the new rate.
    /// </summary>
    public void SetFrecuencia(int value)
    {
        AudioRecConfig.frequency = value;
        AudioRECPTW.AudioWriter.UpdateFrecuencia();
    }

    /// <summary>
    /// Stored in Ologin.Cloud_Puerto rather than in this component, which is why the one-argument
    /// Init overload picks up whatever port that holds.
    /// </summary>
    public int Port
    {
        get { return Ologin.Cloud_Puerto; }
        set { Ologin.Cloud_Puerto = value; }
    }
    /// <summary>
    /// Overwritten by Init with the IP it is given.
    /// </summary>
    public string IPtoConnectClient;

    public NetCoreClientPTW Cliente;
    public NetCoreServerPTW Servidor;
    /// <summary>
    /// Each frame loop switches on this value. Nodefinido, the starting value, does no role work,
    /// and CloseLobby sets it back to Nodefinido.
    /// </summary>
    public TipoNetCoreConexion ConectAs = TipoNetCoreConexion.Nodefinido;

    /// <summary>
    /// Supplies the log switches checked by the event handlers and the RecibirMiPropioAudio option
    /// used when relaying audio.
    /// </summary>
    public DebugEventNetCore DebugOptions;

    [SerializeField] private AvatarSyncPTWController _MiAvatarSyncController;
    public AvatarSyncPTWController MiAvatarSyncController
    {
        get => _MiAvatarSyncController;
        // Clearing the controller to null unhooks the audio events of the previous one. Assigning
        // a non-null value calls EventosAudioRect(true) on the new controller; a previous non-null
        // controller is not unhooked on that path.
        set
        {
            if (value == null && _MiAvatarSyncController != null)
            {
                _MiAvatarSyncController.EventosAudioRect(false);
            }
            _MiAvatarSyncController = value;

            if (_MiAvatarSyncController != null)
            {
                _MiAvatarSyncController.EventosAudioRect(true);
            }
        }
    }
    /// <summary>
    /// IDs whose avatar creation has been requested but not yet registered through AvatarSync_ADD
    /// or RemoveAvatar. The creation methods check it so the same avatar is not requested twice
    /// while it loads.
    /// </summary>
    public List<long> AvataresCargandose = new List<long>();

    /// <summary>
    /// Remote avatars only; this player's own avatar lives in MiAvatarSyncController. Awake
    /// allocates the list.
    /// </summary>
    public List<AvatarSyncPTWController> Avatares;
    public List<AvatarSyncPTWController> AvataresIncluidoYO
    {
        get
        {
            // A new list on every call, so callers can modify it freely. Outside ServidorAlone the
            // own avatar is appended even when MiAvatarSyncController is still null.
            List<AvatarSyncPTWController> Ta = new List<AvatarSyncPTWController>();
            Ta.AddRange(Avatares);
            if (ConectAs != TipoNetCoreConexion.ServidorAlone)
            {
                Ta.Add(MiAvatarSyncController);
            }
            return Ta;
        }
    }

    public delegate UnityEngine.Transform CrearAvatarDelegado(long IDusuario);
    /// <summary>
    /// Raised by CrearAvatarenClienteFromHelloClient after the ID has been added to
    /// AvataresCargandose.
    /// </summary>
    public event CrearAvatarDelegado CrearMiAvatar;

    public delegate UnityEngine.Transform CrearAvatarDelegadoOrdenadoPorServidor(long IDusuario, string NombreJugador, NetCargarNuevoAvatarMensaje NCNA);
    /// <summary>
    /// Raised by CrerAvatarOrdenadoPorelServidor when no avatar exists or is loading for that ID.
    /// </summary>
    public event CrearAvatarDelegadoOrdenadoPorServidor CrearAvatarOrdenadoPorServidor;

    #region Eventos
    /// <summary>
    /// Raised only for forwardable messages that arrive on a client-side channel; server-side
    /// copies are queued for sending instead.
    /// </summary>
    public event MensajeReenviableRecibidoDelegate MensajeRecibido;

    public delegate void NetHelloServerRecibidoDeletgado(NetworkConnectionPTW c, CanalComunicacion TipoCanal, NetHelloServer NHS);
    public event NetHelloServerRecibidoDeletgado NetHelloServerRecividoEvent;

    public delegate void Conexiondata(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c);
    public event Conexiondata ServidorConexionAceptada;

    public delegate void ConexiondataError(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c,Unity.Networking.Transport.Error.DisconnectReason DisconnectReason);
    public event ConexiondataError ServidorConexionCerrada;

    /// <summary>
    /// Used by SonidoGrabadoenDatagramas, which receives recorded audio while no role is set.
    /// </summary>
    public delegate void DatagramasRecibidosDelegado(DatagramasPTW Datagramas);

    public delegate void DatosRecibidos(List<NetworkConnectionPTW> Conexiones);
    public event DatosRecibidos ServidorDatosRecibidosServidor;

    public delegate void MensajeStringErrorSend(NetCoreBasePTW Core, CanalBase Canal, string mensaje, Unity.Networking.Transport.Error.StatusCode StatusCode);
    public event MensajeStringErrorSend ServidorErrorPuerto;
    public event MensajeStringErrorSend ServidorErrorSend;

    public delegate void MensajeString(NetCoreBasePTW Core, CanalBase Canal, string mensaje);
    public event MensajeString ServidorPuertoEscuchando;

    public event MensajeString ServidorEscuchandoOK;

    public delegate void AudiosRecibidosDelegate(NetCoreBasePTW Core, NetworkConnectionPTW c);
    public event AudiosRecibidosDelegate ServidorAudioRecibido;


    public event Conexiondata ClienteConecionAceptada;
    public event ConexiondataError ClienteConexionCerrada;
    public event Conexiondata ClienteDatosRecibidos;
    public event MensajeString ClienteErrorPuerto;
    public event MensajeStringErrorSend ClienteErrorSend;
    public event AudiosRecibidosDelegate ClienteAudioRecibido;
    /// <summary>
    /// Raised last in CloseLobby, after the channels are released and the role is reset.
    /// </summary>
    public event SinArgumentosDeslegado ClosedLobbyEvent;
    /// <summary>
    /// Raised from Init after the four standalone server channels have been opened.
    /// </summary>
    public event SinArgumentosDeslegado ServidorAloneCreado;
    public event DatagramasRecibidosDelegado SonidoGrabadoenDatagramas;
    public delegate void MensajesExternosRecibidosDeleagos(List<MensajeSIXRecibido> Mensajes);
    /// <summary>
    /// The handler gets the internal buffer itself, which is cleared right after the call, so a
    /// handler that keeps the messages must copy them.
    /// </summary>
    public event MensajesExternosRecibidosDeleagos MensajesSIXRecibidosEvent;

    #endregion

    /// <summary>
    /// Set true at the very start of Init, so it stays true even when Init throws and returns
    /// false; CloseLobby sets it back to false.
    /// </summary>
    public bool Inicializado;
    /// <summary>
    /// Lets Awake run its body only once, even though AwakeINT calls Awake again.
    /// </summary>
    private bool InicializadoAwake;

    public void Hide()
    {
    }

    /// <summary>
    /// True si es servidor Host o Servidor
    /// </summary>
    public bool IsServer
    {
        // Nodefinido counts as server here, so AwakeINT creates a Servidor before any role has
        // been chosen.
        get { return ConectAs == TipoNetCoreConexion.ServidorAlone || ConectAs == TipoNetCoreConexion.Nodefinido || ConectAs == TipoNetCoreConexion.Servidor || ConectAs == TipoNetCoreConexion.ClienteHost || ConectAs == TipoNetCoreConexion.Host; }
    }
    /// <summary>
    /// Verdad si es servidor de tipo Host o( Cliente_Host)
    /// </summary>
    public bool IsHost
    {
        get { return ConectAs == TipoNetCoreConexion.ClienteHost || ConectAs == TipoNetCoreConexion.Host; }
    }
    /// <summary>
    /// Verdad si es servidor de tipo Host o( Cliente_Host)
    /// </summary>
    public bool IsClientHost
    {
        // AwakeINT uses this, together with IsOnlyCliente, to decide whether a NetCoreClientPTW is
        // created.
        get { return ConectAs == default(TipoNetCoreConexion) || ConectAs == TipoNetCoreConexion.ClienteHost || ConectAs == TipoNetCoreConexion.Host; }
    }
    /// <summary>
    /// Verdad si es solo cliente
    /// </summary>
    public bool IsOnlyCliente
    {
        get { return ConectAs == TipoNetCoreConexion.Cliente; }
    }

    [RuntimeInitializeOnLoadMethodAttribute]
    private void Awake()
    {
        // Registers this instance and its sync manager in HelperNetWork, hooks the recorder's
        // datagram and no-microphone events, and initialises the sync manager. Without an
        // AudioRECPTW only an error is logged, and recorded audio will never reach
        // AudioRECPTW_SendDatagramas.
        if (!InicializadoAwake)
        {
            HelperNetWork.NetworkSyncManagerPTW = this.NetworkSyncManagerPTW;
            HelperNetWork.NetworkControllerPTW = this;
            Avatares = new List<AvatarSyncPTWController>();
            AudioRECPTW = GetComponentInChildren<AudioRECPTW>(true);
            if (AudioRECPTW!=null)
            {
                AudioRECPTW.RecMicroDatagrams += AudioRECPTW_SendDatagramas;
                AudioRECPTW.NoHayMicrofonos += AudioRECPTW_NoHayMicrofonos;
            }
            else
            {
                DebugPTW.logError("AudioRecPTW nulo!!!. Si no se ejecuta como servidorAlone, comprueba que el AudioRECPTW no sea nulo!!!");
            }
            NetworkSyncManagerPTW.AwakePTW();
            // The whole network loop runs from per-frame callbacks, so this frame-rate cap also
            // paces how often cores and behaviours are processed.
            Application.targetFrameRate = 60;
            InicializadoAwake = true;
        }
    }

    private void AudioRECPTW_NoHayMicrofonos()
    {
        Debug.LogError("No Hay Microfonos!!!");
    }

    /// <summary>
    /// Routes a batch of recorded audio. With a role set, it is sent to the server only when the
    /// audio channel's connection is created and connected. A disconnected channel is
    /// re-initialised instead, and that batch is not sent. With no role set, the batch is raised
    /// locally through SonidoGrabadoenDatagramas. The audio channel is read from Cliente before the
    /// role is checked, so Cliente must exist even in Nodefinido.
    /// </summary>
    private void AudioRECPTW_SendDatagramas(DatagramasPTW Datagramas)
    {
        var CanalAudio = Cliente.Canales[CanalComunicacion.CanalAudio];
        var cc = ((CanalCliente)CanalAudio).ConexionCliente;
        if (ConectAs != TipoNetCoreConexion.Nodefinido)
        {
            if (cc.IsCreated && cc.state == NetworkConnection.State.Connected)
            {
                Cliente.SendRecAudioToServer(Datagramas);
            }

            // Checked separately from the send, so a channel that is still connecting (neither
            // Connected nor Disconnected) is left alone and only the batch is skipped.
            if (cc.state == NetworkConnection.State.Disconnected)
            {
                Cliente.ReInitClient(CanalComunicacion.CanalAudio);
            }
        }
        else
        {
            SonidoGrabadoenDatagramas?.Invoke(Datagramas);
        }
    }
    public void FixedUpdate()
    {
        // Runs the physics-step hooks of every registered behaviour. A server runs
        // FixedUpdateServer and, when it is also a host, FixedUpdateClient; a pure client runs
        // only FixedUpdateClient.
        List<MonoBehaviourNetPTW> nco = NetworkSyncManagerPTW.MonoBehavioursNetPTW;

        bool EsSever = HelperNetWork.IsServer;
        // The count is read once, so behaviours added during the loop wait for the next step. An
        // exception in one behaviour is swallowed so that the rest still run.
        int c__2 = nco.Count;
        for (int i = 0; i < c__2; i++)
        {
            try
            {
                if (EsSever)
                {
                    nco[i].FixedUpdateServer();
                    if (HelperNetWork.IsHost)
                    {
                        nco[i].FixedUpdateClient();
                    }
                }
                else
                {
                    nco[i].FixedUpdateClient();
                }
            }
            catch (Exception)
            {
            }
        }
    }
    /// <summary>
    /// Order per frame: the behaviours' update hooks, then the cores' pre-update, then the frame
    /// number is recorded, then the role's network work. In Host, for example, sync datagrams are
    /// built and broadcast, Servidor.UpdatePTW runs, and finally Cliente.UpdatePTW runs.
    /// </summary>
    public void Update()
    {
        UpdateInt();
        PreUpdate();
        // Stored in HelperNetWork so that code elsewhere can read the current frame number.
        HelperNetWork.NumFrame = Time.frameCount;
        switch (ConectAs)
        {
            case TipoNetCoreConexion.Cliente:
                ProcesarParteCliente();

                break;
            case TipoNetCoreConexion.Host:
                ProcesarElementosNetSyncBase();
                Servidor.UpdatePTW();
                ProcesarParteCliente();
                break;
            case TipoNetCoreConexion.ServidorAlone:
                ProcesarElementosNetSyncBase();
                Servidor.UpdatePTW();
                break;
            case TipoNetCoreConexion.Servidor:
                ProcesarElementosNetSyncBase();
                Servidor.UpdatePTW();
                break;
            // A client-host has no Servidor pass here; its sync datagrams leave through the client
            // connection (ProcesarParteClienteHost) before the normal client update.
            case TipoNetCoreConexion.ClienteHost:
                ProcesarParteClienteHost();
                ProcesarParteCliente();
                break;
            case TipoNetCoreConexion.Nodefinido: break;
        }



    }

    internal void Servidor_AddDatagramaSolicitanteAcuseRecibo(DatagramasSolicitantesAcuseRecibo tMP)
    {
        ListaDatagramasSolicitantesAcuseRecibo.Add(tMP);
    }

    /// <summary>
    /// An entry matches when its datagram number and channel are equal and either its user ID or
    /// its client ID matches the acknowledgment. For example, pending entries {datagram 5, user 7,
    /// channel A} and {datagram 5, client 3, channel A} are both removed by an acknowledgment of
    /// datagram 5 from user 7 with client 3, giving n = 2.
    /// </summary>
    internal void Servidor_RemoveDatagramaSolicitanteAcuseRecibo(NetAcuseRecibo AcuseReciboRecibido, CanalComunicacion Canal)
    {
        int n = ListaDatagramasSolicitantesAcuseRecibo.RemoveAll(q => q.NumeroDatagrama == AcuseReciboRecibido.NumeroDatagrama && (q.IDusuarioQueDebeMandarAcusedeRecibo == AcuseReciboRecibido.IDusuarioQueMandaAcusedeRecibo || q.ClientID == AcuseReciboRecibido.ClientID_QueMandaAcuseRecibo) && q.Canal == Canal);
        // No match means the acknowledgment was already handled or was never requested; it is only
        // logged when LogACK is on.
        if (n == 0)
        {
            if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogACK)
                HelperNetWork.Log("Servidor".TostringWithColor(Color.white) + " ::-> Recibido un ACUSE DE RECIBO del Datagrama " + AcuseReciboRecibido.NumeroDatagrama.ToString() + " del usuario: " + AcuseReciboRecibido.IDusuarioQueMandaAcusedeRecibo.ToString() + ". No encotrado para su eliminación!!!", Canal, Color.red);
        }
        else
        {
            if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogACK)
                HelperNetWork.Log("Servidor" + "  ::-> ELIMINANDO " + n.ToString() + " Solicitud de ACUSE DE RECIBO del Datagrama " + AcuseReciboRecibido.NumeroDatagrama.ToString() + " del usaurio: " + AcuseReciboRecibido.IDusuarioQueMandaAcusedeRecibo.ToString(), Canal, new Color(1, 0.75f, 0));
        }
    }

    /// <summary>
    /// Per-frame counterpart of FixedUpdate. UpdateServer is called whatever the behaviour's
    /// enabled flag, but UpdateClient is called only on enabled behaviours, on a host or a pure
    /// client. Exceptions are swallowed per behaviour.
    /// </summary>
    public void UpdateInt()
    {
        List<MonoBehaviourNetPTW> nco = NetworkSyncManagerPTW.MonoBehavioursNetPTW;

        bool EsSever = HelperNetWork.IsServer;
        bool EsHost = HelperNetWork.IsHost;
        int c__2 = nco.Count;
        for (int i = 0; i < c__2; i++)
        {
            try
            {
                if (EsSever)
                {
                    nco[i].UpdateServer();
                    if (EsHost && nco[i].enabled) nco[i].UpdateClient();
                }
                else if (nco[i].enabled)
                {
                    nco[i].UpdateClient();
                }
            }
            catch (Exception)
            {
            }
        }
    }
    /// <summary>
    /// On a client-side channel the message is delivered to MensajeRecibido listeners. On the
    /// server it is queued again on the Servidor channel of the same type, keeping the datagram's
    /// type, destination client and original sender, so that the forwarded copy keeps its origin.
    /// </summary>
    internal void RecibidoMensajeReenviable_EnServidor(NetMensajeBase Mensaje, DatagramaPTW DatagramaContenedor, CanalBase Canal)
    {
        if (Canal.SoyCliente)
        {
            MensajeRecibido?.Invoke(Mensaje, DatagramaContenedor, Canal);
        }
        else
        {
            Servidor.Canales[Canal.TipoCanal].ADDDataToSend(Mensaje, DatagramaContenedor.Tipo, DatagramaContenedor.Cabecera.IDclienteDestino, DatagramaContenedor.Cabecera.IDUsuairoSenderOriginal);
        }
    }
    public void PreUpdate()
    {

        // Same role split as Update: server roles run PreLateUpdateServer and
        // Servidor.PreUpdatePTW, and client roles run Cliente.PreUpdatePTW.
        switch (ConectAs)
        {
            case TipoNetCoreConexion.Cliente:
                ProcesarPreUpdateParteCliente();
                break;
            case TipoNetCoreConexion.Host:
                ProcesarPreUpdateParteServidor();
                ProcesarPreUpdateParteCliente();
                break;
            case TipoNetCoreConexion.ServidorAlone:
                ProcesarPreUpdateParteServidor();
                break;
            case TipoNetCoreConexion.Servidor:
                ProcesarPreUpdateParteServidor();
                break;
            case TipoNetCoreConexion.ClienteHost:
                ProcesarPreUpdateParteClienteHost();
                ProcesarPreUpdateParteCliente();
                break;
            case TipoNetCoreConexion.Nodefinido: break;

        }



    }

    /// <summary>
    /// Copies four timing values sent by the server into the shared sync manager, so every reader
    /// of HelperNetWork.NetworkSyncManagerPTW uses the server's rates from then on.
    /// </summary>
    internal void CambiarDatosSincronizacion(MensajeDatosSincronizacionServer dSS)
    {
        HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.UpdateSeconds0 = dSS.updateSeconds0;
        HelperNetWork.NetworkSyncManagerPTW.Estadisticas.CiclosPorSegundo = dSS.ciclosPorSegundo;
        HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.TiempoSincronizacionAvatares = dSS.tiempoSincronizacionAvatares;
        HelperNetWork.NetworkSyncManagerPTW.Sincronizaciones.SegundosMandarTransformadaEntera = dSS.segundosMandarTransformadaEntera;

    }

    /// <summary>
    /// The cores' late work runs first, then the behaviours' late hooks, and last the SIX messages
    /// buffered during the frame are delivered in one batch.
    /// </summary>
    public void LateUpdate()
    {
        switch (ConectAs)
        {
            case TipoNetCoreConexion.Cliente:
                ProcesarLateUpdateParteCliente();
                break;
            case TipoNetCoreConexion.Host:
                ProcesarLateUpdateParteServidor();
                ProcesarLateUpdateParteCliente();
                break;
            case TipoNetCoreConexion.ServidorAlone:
                ProcesarLateUpdateParteServidor();
                break;
            case TipoNetCoreConexion.Servidor:
                ProcesarLateUpdateParteServidor();
                break;
            case TipoNetCoreConexion.ClienteHost:
                ProcesarLateUpdateParteClienteHost();
                ProcesarLateUpdateParteCliente();
                break;
            case TipoNetCoreConexion.Nodefinido:
                break;

        }
        LateUpdateInt();
        // The event is raised only when at least one message arrived, and the buffer is emptied
        // right after it.
        if (MensajesSixRecibidos.Count > 0) { MensajesSIXRecibidosEvent?.Invoke(MensajesSixRecibidos); MensajesSixRecibidosClear(); }
    }
    public void LateUpdateInt()
    {
        // Same structure as FixedUpdate: server hooks on a server, plus client hooks when that
        // server is a host. The enabled flag is not checked here, and exceptions are swallowed per
        // behaviour.
        List<MonoBehaviourNetPTW> nco = NetworkSyncManagerPTW.MonoBehavioursNetPTW;

        bool EsSever = HelperNetWork.IsServer;
        int c__2 = nco.Count;
        for (int i = 0; i < c__2; i++)
        {
            try
            {
                if (EsSever)
                {
                    nco[i].LateUpdateServer();
                    if (HelperNetWork.IsHost) nco[i].LateUpdateClient();
                }
                else nco[i].LateUpdateClient();

            }
            catch (Exception)
            {
            }
        }
    }
    private void ProcesarLateUpdateParteClienteHost()
    {
        Cliente.LateUpdatePTW();
    }
    private void ProcesarPreUpdateParteClienteHost()
    {
        Cliente.PreUpdatePTW();
    }
    private void ProcesarLateUpdateParteServidor()
    {
        LateUpdateServer?.Invoke();
        Servidor.LateUpdatePTW();
    }
    private void ProcesarPreUpdateParteServidor()
    {
        PreLateUpdateServer?.Invoke();
        Servidor.PreUpdatePTW();
    }
    private void ProcesarLateUpdateParteCliente()
    {
        Cliente.LateUpdatePTW();
    }
    private void ProcesarPreUpdateParteCliente()
    {
        Cliente.PreUpdatePTW();
    }

    /// <summary>
    /// Only buffers the message with its original sender; delivery waits until the end of
    /// LateUpdate.
    /// </summary>
    internal void MensajesSIXRecibido(NetMensajeBase tA, long IDUsuairoSenderOriginal)
    {
        MensajeSIXRecibido msix = new MensajeSIXRecibido(tA, IDUsuairoSenderOriginal);
        MensajesSixRecibidos.Add(msix);
    }
    internal void MensajesSixRecibidosClear()
    {
        MensajesSixRecibidos.Clear();
    }

    /// <summary>
    /// Builds this frame's sync datagrams in the shared manager, then sends them through the client
    /// connection rather than through a Servidor.
    /// </summary>
    public void ProcesarParteClienteHost()
    {
        NetworkSyncManagerPTW.ProcesarElementosNetSyncBase(0);
        Cliente.SenDatagramasSyncFromClienteHost(NetworkSyncManagerPTW.DatagramasNetSync);
    }

    public void ProcesarParteCliente()
    {
        Cliente.UpdatePTW();
    }

    /// <summary>
    /// Builds this frame's sync datagrams and broadcasts them on the manager's sync channel to
    /// every connection of the server.
    /// </summary>
    public void ProcesarElementosNetSyncBase()
    {
        NetworkSyncManagerPTW.ProcesarElementosNetSyncBase(0);
        Servidor.SendDatagramasSynCaTodos(NetworkSyncManagerPTW.CanalSync, NetworkSyncManagerPTW.DatagramasNetSync);
    }

    /// <summary>
    /// Opens the role using the values already stored in this component: the port in Ologin,
    /// IPtoConnectClient, NombreJugador, IDusuario and MicrofonoName.
    /// </summary>
    public void Init(TipoNetCoreConexion ConectAs)
    {
        Init(ConectAs, Port, IPtoConnectClient, NombreJugador, IDusuario, MicrofonoName);
    }

    /// <summary>
    /// Runs Awake if it has not run yet, then creates the cores the current role needs, keeping any
    /// that already exist. Under Nodefinido only a Servidor is created, because IsServer includes
    /// that value.
    /// </summary>
    internal void AwakeINT()
    {
        Awake();
        if (IsServer)
        {
            if (Servidor == null) Servidor = new NetCoreServerPTW();
        }
        if (IsClientHost || IsOnlyCliente)
        {
            if (Cliente == null) Cliente = new NetCoreClientPTW();
        }
    }

    /// <summary>
    /// Cierra todas las conexiones y libera la del lobby
    /// </summary>
    public void CloseLobby()
    {
        HelperNetWork.ConectadoaLobby_o_Metaverso = false;
        // Nodefinido has no case, so nothing is disposed when no role is set. Host releases both
        // cores, while ClienteHost releases only the client.
        switch (ConectAs)
        {
            case TipoNetCoreConexion.Cliente:
            case TipoNetCoreConexion.ClienteHost:
                Cliente.DisposeAllChannels();

                break;
            case TipoNetCoreConexion.Servidor:
            case TipoNetCoreConexion.ServidorAlone:
                Servidor.DisposeAllChannels();

                break;
            case TipoNetCoreConexion.Host:
                Cliente.DisposeAllChannels();
                Servidor.DisposeAllChannels();
                break;
        }
        // The mode is reset before ExitLobbyServer and ClosedLobbyEvent run, so their handlers see
        // Nodefinido and the update loops stop doing role work; nothing is sent on the released
        // channels until Init opens new ones.
        ConectAs = TipoNetCoreConexion.Nodefinido;
        Inicializado = false;

        HelperNetWork.ExitLobbyServer();
        ClosedLobbyEvent?.Invoke();
    }

    /// <summary>
    /// Returns false if any step throws; the error is then logged locally and sent through
    /// LogtoServer. Fields set before the failing step keep their new values. A missing Cliente or
    /// Servidor for the role, or a missing main camera outside ServidorAlone, also end here as a
    /// caught exception.
    /// </summary>
    public bool Init(TipoNetCoreConexion ConectAs, int Port, string IP, string NombreJugador, long IDusuario, string MicrofonoName)
    {

        try
        {
            Inicializado = true;
            if (ConectAs != TipoNetCoreConexion.ServidorAlone)
            {
                // Every role except ServidorAlone turns off the AudioListener on the main camera.
                var AL = Camera.main.GetComponent<AudioListener>();
                if (AL != null) AL.enabled = false;
            }
            // Stored before any channel is opened, so that InitCliente and InitMicrofono read the
            // new name, player and user ID.
            this.ConectAs = ConectAs;
            this.MicrofonoName = MicrofonoName;
            this.NombreJugador = NombreJugador;
            this.IDusuario = IDusuario;
            IPtoConnectClient = IP;
            switch (ConectAs)
            {

                case TipoNetCoreConexion.Cliente:
                case TipoNetCoreConexion.ClienteHost:

                    Cliente.Canales.SetPortAndIP(Port, IP, true);


                    // Channels open in this order: avatar sync first, then audio, then the two
                    // message channels. The audio channel is the one AudioRECPTW_SendDatagramas
                    // checks before sending.
                    InitCliente(CanalComunicacion.CanalSincAvatar, ConectAs, NombreJugador, IDusuario);
                    InitCliente(CanalComunicacion.CanalAudio, ConectAs, NombreJugador, IDusuario);

                    //Clientes de mensajes
                    InitCliente(CanalComunicacion.Canal200, ConectAs, NombreJugador, IDusuario);
                    InitCliente(CanalComunicacion.Canal1300, ConectAs, NombreJugador, IDusuario);
                    break;
                case TipoNetCoreConexion.Servidor:

                    // The server side only takes a port; it listens and does not connect to an IP.
                    Servidor.Canales.SetPort(Port, false);

                    InitServer(CanalComunicacion.CanalSincAvatar);

                    InitServer(CanalComunicacion.CanalAudio);

                    //Servidores de mensajes
                    InitServer(CanalComunicacion.Canal200);
                    InitServer(CanalComunicacion.Canal1300);

                    break;
                case TipoNetCoreConexion.ServidorAlone:

                    Servidor.Canales.SetPort(Port, false);

                    InitServer(CanalComunicacion.CanalSincAvatar);
                    InitServer(CanalComunicacion.CanalAudio);
                    //Servidores de mensajes
                    InitServer(CanalComunicacion.Canal200);
                    InitServer(CanalComunicacion.Canal1300);

                    // Raised only after all four channels have been initialised without throwing.
                    ServidorAloneCreado?.Invoke();
                    break;
                case TipoNetCoreConexion.Host:
                    Servidor.Canales.SetPort(Port, false);
                    // The host's own client reaches this server on the same ports (loopback), as the
                    // Cliente case sets them; without it its channels keep port 0 and never connect.
                    if (Cliente == null) Cliente = new NetCoreClientPTW();
                    Cliente.Canales.SetPortAndIP(Port, IP, true);

                    InitServer(CanalComunicacion.CanalSincAvatar);
                    InitServer(CanalComunicacion.CanalAudio);
                    //Servidores de mensajes
                    InitServer(CanalComunicacion.Canal200);
                    InitServer(CanalComunicacion.Canal1300);

                    InitCliente(CanalComunicacion.CanalSincAvatar, ConectAs, NombreJugador, IDusuario);
                    InitCliente(CanalComunicacion.CanalAudio, ConectAs, NombreJugador, IDusuario);
                    //Clientes de mensajes
                    InitCliente(CanalComunicacion.Canal200, ConectAs, NombreJugador, IDusuario);
                    InitCliente(CanalComunicacion.Canal1300, ConectAs, NombreJugador, IDusuario);
                    break;
            }

            return true;

        }
        catch (Exception e)
        {
            LogtoServer.Send("Error es Init: " + e.Message, TipoMensajeColaLOG.Error);
            DebugPTW.logError("Error es Init: " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// An existing channel of this type is disposed before being opened again, so a repeated Init
    /// replaces it rather than adding a second one. Event hookup is idempotent, so calling it on
    /// every channel is harmless.
    /// </summary>
    private void InitServer(CanalComunicacion Canal)
    {
        if (Servidor != null) Servidor.Dispose(Canal);
        else Servidor = new NetCoreServerPTW();
        AsociarEventosServidor();
        Servidor.Init(Canal);
    }
    public void AsociarEventosServidor()
    {
        // The flag lives on the Servidor instance, so each core gets the handlers once, while a
        // newly created core gets them again.
        if (!Servidor.EnvetosAsociados)
        {
            Servidor.EnvetosAsociados = true;
            Servidor.ConexionAceptada += Servidor_ConexionAceptada;
            Servidor.ConexionCerrada += Servidor_ConexionCerrada;
            Servidor.DatosRecibidosServidor += Servidor_DatosRecibidosServidor;
            Servidor.ErrorPuerto += Servidor_ErrorPuerto;
            Servidor.ErrorSend += Servidor_ErrorSend;
            Servidor.PuertoEscuchando += Servidor_PuertoEscuchando;
            Servidor.EscuchandoOK += Servidor_EscuchandoOK;
            Servidor.AudioRecibido += Servidor_AudioRecibido;
        }
    }

    /// <summary>
    /// Relays each received audio datagram to every connection on the audio channel. The sender's
    /// own connection is skipped unless RecibirMiPropioAudio is set. A destination of 0 means
    /// broadcast, sent only where PuedeOirme allows; a specific destination is also sent to that
    /// client whatever PuedeOirme says. For example, user 7 broadcasting with connections 7, 8 and
    /// 9 reaches 8 and 9 only if PuedeOirme(7,8) and PuedeOirme(7,9) hold.
    /// </summary>
    private void Servidor_AudioRecibido(NetCoreBasePTW Core, NetworkConnectionPTW c)
    {
        // Listeners are raised before relaying, so they see the received datagrams before any copy
        // is sent on.
        ServidorAudioRecibido?.Invoke(Core, c);

        List<DatagramaPTW> Daddyrecibidos = c.DatagramasRecibidos.Datagramas;
        var Conexiones = Servidor.Canales[CanalComunicacion.CanalAudio].Conexiones;
        int cc = Conexiones.Count;
        for (int i = 0; i < cc; i++)
        {
            int c__ = Daddyrecibidos.Count;
            var cada = Conexiones[i];
            for (int j = 0; j < c__; j++)
            {
                var cadaUSuario = cada.IDUsuario;
                var cada_recibidos = Daddyrecibidos[j].Cabecera.IDUsuairoSenderOriginal;
                if (cadaUSuario != cada_recibidos || DebugOptions.RecibirMiPropioAudio)
                {
                    var ClienteDestino = Daddyrecibidos[j].Cabecera.IDclienteDestino;
                    if (ClienteDestino == 0)
                    {
                        if (Servidor.PuedeOirme(cada_recibidos, cadaUSuario))
                        {
                            Servidor.SendAudioToClient(Daddyrecibidos[j], ref cada);
                        }
                    }
                    else if (ClienteDestino == cada.ClientID || Servidor.PuedeOirme(cada_recibidos, cadaUSuario))
                    {
                        Servidor.SendAudioToClient(Daddyrecibidos[j], ref cada);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Order matters: listeners are raised first, then every client is told about the new avatar,
    /// and then the new client gets all existing avatars created.
    /// </summary>
    internal void NetHelloServerRecibido(ref NetworkConnectionPTW c, CanalComunicacion TipoCanal, NetHelloServer NHS)
    {
        NetHelloServerRecividoEvent?.Invoke(c, TipoCanal, NHS);
        HelperNetWork.NetworkControllerPTW.Servidor.EnviarNuevoAvatarATodoslosClientes(c, TipoCanal, NHS);
        HelperNetWork.NetworkControllerPTW.Servidor.MandarAlClienteNuevoCrearTodosLosAvataresExistentes(ref c, TipoCanal);
    }

    private void InitCliente(CanalComunicacion Canal, TipoNetCoreConexion ConectAs, string NombreJugador, long IDusuario)
    {


        // Releases the old channel of this type before it is reopened, the same way InitServer
        // does.
        if (Cliente != null) Cliente.Dispose(Canal);
        else Cliente = new NetCoreClientPTW();
        AsociarEventosCliente(Cliente);

        // Init has already stored the name, so recording is forced on CanalSincAvatar, the first
        // channel Init opens, and the calls for the other channels do nothing while the name stays
        // the same.
        InitMicrofono(MicrofonoName, Canal == CanalComunicacion.CanalSincAvatar);
        Cliente.InitClient(Canal, 0, ConectAs, NombreJugador, IDusuario);


    }

    /// <summary>
    /// With a new name, recording is stopped first and then restarted with that name. With the same
    /// name, recording restarts only when obligar is true. For example, "" to "Mic A" assigns
    /// ActivarMicrofono false, then true; "Mic A" to "" assigns false twice, which leaves recording
    /// off.
    /// </summary>
    public void InitMicrofono(string MicrofonoName, bool obligar = false)
    {
        if (this.MicrofonoName != MicrofonoName || obligar)
        {
            if (this.MicrofonoName != MicrofonoName)
            {
                ActivarMicrofono = false;
            }
            this.MicrofonoName = MicrofonoName;
            ActivarMicrofono = MicrofonoName != "";
        }
    }

    public void AsociarEventosCliente(NetCoreClientPTW Cliente)
    {
        // As with the server, the flag sits on the client instance, so each NetCoreClientPTW gets
        // these handlers once.
        if (!Cliente.EnvetosAsociados)
        {
            Cliente.EnvetosAsociados = true;
            Cliente.ConexionAceptada += Cliente_ConexionAceptada;
            Cliente.ConexionCerrada += Cliente_ConexionCerrada;
            Cliente.DatosRecibidos += Cliente_DatosRecibidos;
            Cliente.ErrorPuerto += Cliente_ErrorPuerto;
            Cliente.ErrorSend += Cliente_ErrorSend;
            Cliente.AudioRecibido += Cliente_AudioRecibido;
        }

    }
    /// <summary>
    /// Groups the received datagrams by original sender, keeping arrival order, so each avatar gets
    /// one RenderizarAudio call per batch. For example, datagrams from users 7, 8 and 7 become
    /// 7:[d1,d3] and 8:[d2].
    /// </summary>
    private void Cliente_AudioRecibido(NetCoreBasePTW Core, NetworkConnectionPTW c)
    {
        ClienteAudioRecibido?.Invoke(Core, c);

        var Datagramas = c.DatagramasRecibidos.Datagramas;
        List<DataGramaAudioAvatar> DatosAvatarsparaaUpdatear = new List<DataGramaAudioAvatar>();
        int c_ = Datagramas.Count;
        for (int i = 0; i < c_; i++)
        {
            var Datagram = Datagramas[i];
            long IDusuario = Datagram.Cabecera.IDUsuairoSenderOriginal;
            int g;

            g = DatosAvatarsparaaUpdatear.FindIndex(q => q.IDUsuario == IDusuario);


            DataGramaAudioAvatar DatosAvatarUPdate;
            if (g == -1)
            {
                DatosAvatarUPdate = new DataGramaAudioAvatar(IDusuario);
                DatosAvatarsparaaUpdatear.Add(DatosAvatarUPdate);
                g = DatosAvatarsparaaUpdatear.Count - 1;
            }
            else DatosAvatarUPdate = DatosAvatarsparaaUpdatear[g];

            DatosAvatarUPdate.Datagramas.Add(Datagram);
            DatosAvatarsparaaUpdatear[g] = DatosAvatarUPdate;
        }
        c_ = DatosAvatarsparaaUpdatear.Count;
        for (int i = 0; i < c_; i++)
        {
            // The lookup logs when an avatar is missing; audio for senders without an avatar is
            // dropped.
            var Avatar = DameAvatar(DatosAvatarsparaaUpdatear[i].IDUsuario, true);
            if (Avatar != null)
            {
                Avatar.RenderizarAudio(DatosAvatarsparaaUpdatear[i].Datagramas);
            }
        }
    }
    private void Servidor_PuertoEscuchando(NetCoreBasePTW Core, CanalBase Canal, string mensaje)
    {
        ServidorPuertoEscuchando?.Invoke(Core, Canal, mensaje);

        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogCancelConnection)
        {
            HelperNetWork.Log("Servidor puerto escuchando por el puerto " + Canal.Port.ToString() + " por el Canal " + Canal.NombreCanal, Canal.TipoCanal);
        }
    }

    private void Servidor_EscuchandoOK(NetCoreBasePTW Core, CanalBase Canal, string mensaje)
    {
        ServidorEscuchandoOK?.Invoke(Core, Canal, mensaje);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogCancelConnection)
        {
            HelperNetWork.Log("Servidor escuchando por el puerto " + Canal.Port.ToString() + " por el Canal " + Canal.NombreCanal, Canal.TipoCanal);
        }
    }

    private void Servidor_ErrorSend(NetCoreBasePTW Core, CanalBase Canal, string mensaje, Unity.Networking.Transport.Error.StatusCode StatusCode)
    {
        ServidorErrorSend?.Invoke(Core, Canal, mensaje, StatusCode);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogCancelConnection)
        {
            HelperNetWork.LogError("Servidor Error Send por el Canal " + Canal.NombreCanal, Canal.TipoCanal);
        }
    }

    private void Servidor_ErrorPuerto(NetCoreBasePTW Core, CanalBase Canal, string mensaje)
    {
        // The core's port-error event carries no status code, so a fixed StatusCode value is
        // passed on to listeners of ServidorErrorPuerto.
        ServidorErrorPuerto?.Invoke(Core, Canal, mensaje, StatusCode.NetworkVersionMismatch);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogCancelConnection)
        {
            HelperNetWork.LogError("Servidor Error puerto " + Canal.Port.ToString() + " por el Canal " + Canal.NombreCanal, Canal.TipoCanal);
        }
    }

    private void Servidor_DatosRecibidosServidor(List<NetworkConnectionPTW> Conexiones)
    {
        ServidorDatosRecibidosServidor?.Invoke(Conexiones);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDataConnection)
        {
            HelperNetWork.Log("Servidor datos de recividos de " + Conexiones.Count.ToString() + " clientes", CanalComunicacion.CanalSincAvatar);
        }
    }

    private void Servidor_ConexionCerrada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c, Unity.Networking.Transport.Error.DisconnectReason DisconnectReason)
    {
        ServidorConexionCerrada?.Invoke(Core, Canal, c,DisconnectReason);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogCancelConnection)
        {
            if (c.IsClientSide)
                HelperNetWork.LogError("Servidor Conexion Cerra Cliente_HOST por el Canal " + Canal.NombreCanal + " Razon:" + DisconnectReason.ToString().TostringWithColor(Color.red), Canal.TipoCanal);
            else
                HelperNetWork.LogError("Servidor Conexion Cerra Cliente por el Canal " + Canal.NombreCanal + " Razon:" + DisconnectReason.ToString().TostringWithColor(Color.red), Canal.TipoCanal);
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one logs before raising its event, so the log line comes
    /// before any listener work.
    /// </summary>
    private void Servidor_ConexionAceptada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c)
    {
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogAcceptedConnection)
        {

            HelperNetWork.Log("Servidor Conexion Aceptada Cliente ClienteID " + c.ClientID.ToString() + " por el Canal " + Canal.NombreCanal, Canal.TipoCanal);
        }
        ServidorConexionAceptada?.Invoke(Core, Canal, c);
    }

    private void Cliente_ErrorSend(NetCoreBasePTW Core, CanalBase Canal, string mensaje, Unity.Networking.Transport.Error.StatusCode StatusCode)
    {
        ClienteErrorSend?.Invoke(Core, Canal, mensaje, StatusCode);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDataConnection)
        {
            HelperNetWork.LogError("Cliente Error send  por le Canal " + Canal.NombreCanal + ":" + Canal.Port.ToString(), Canal.TipoCanal);
        }
    }
    private void Cliente_ErrorPuerto(NetCoreBasePTW Core, CanalBase Canal, string mensaje)
    {
        ClienteErrorPuerto?.Invoke(Core, Canal, mensaje);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDataConnection)
        {
            // The cast assumes this event comes only from client channels, which holds because
            // only the client core is hooked to this handler.
            if (((CanalCliente)Canal).SoyClienteHost)
                HelperNetWork.LogError("Cliente_Host puerto Error por le Canal " + Canal.NombreCanal + ":" + Canal.Port.ToString(), Canal.TipoCanal);
            else
                HelperNetWork.LogError("Cliente puerto Error por le Canal " + Canal.NombreCanal + ":" + Canal.Port.ToString(), Canal.TipoCanal);
        }
    }

    private void Cliente_DatosRecibidos(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c)
    {
        ClienteDatosRecibidos?.Invoke(Core, Canal, c);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogDataConnection)
        {
            HelperNetWork.Log(c.DatagramasRecibidos.NetdataObjectsFromAllDatagrams.Count + " NetdataObjects de todos los datagramas recibidos del servidor, por le Canal " + Canal.NombreCanal, Canal.TipoCanal);
        }
    }

    private void Cliente_ConexionCerrada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c, Unity.Networking.Transport.Error.DisconnectReason DisconnectReason)
    {
        ClienteConexionCerrada?.Invoke(Core, Canal, c, DisconnectReason);
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogCancelConnection)
        {
            HelperNetWork.LogError("Conexion Cerrada " + c.EndPoint.Address + " por el canal " + Canal.NombreCanal, Canal.TipoCanal);
        }
    }
    

    /// <summary>
    /// Any accepted client channel marks the session as connected in HelperNetWork; CloseLobby
    /// clears that flag again.
    /// </summary>
    private void Cliente_ConexionAceptada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c)
    {
        ClienteConecionAceptada?.Invoke(Core, Canal, c);
        HelperNetWork.ConectadoaLobby_o_Metaverso = true;
        if (HelperNetWork.NetworkControllerPTW.DebugOptions.Logs.LogAcceptedConnection)
        {
            HelperNetWork.Log("Cliente Conexion Aceptada al servidor: " + c.EndPoint.Address + " por el Canal " + Canal.NombreCanal, Canal.TipoCanal);
        }
    }

    /// <summary>
    /// Does nothing if an avatar transform already exists for the connection's user. Otherwise the
    /// ID is recorded as loading, CrearMiAvatar is raised, and the session is marked connected.
    /// </summary>
    internal void CrearAvatarenClienteFromHelloClient(NetworkConnectionPTW c)
    {
        if (DameAvatarTranformada(c.IDUsuario, false) == null)
        {
            int t = AvataresCargandose.FindIndex(q => q == IDusuario);
            if (t == -1)
            {
                AvataresCargandoseAdd(c.IDUsuario);

                CrearMiAvatar?.Invoke(c.IDUsuario);
                HelperNetWork.ConectadoaLobby_o_Metaverso = true;

            }
            else
            { HelperNetWork.Log("Avatar del usuario: " + IDusuario.ToString() + " Cargandose", c.TipoCanal); }

        }
    }

    /// <summary>
    /// Checks the own avatar first, then the remote list, and returns null when neither matches. A
    /// miss is logged only if logging is requested, the AvatarNoEncontrado option is on and the ID
    /// is not this player's own.
    /// </summary>
    public AvatarSyncPTWController DameAvatar(long IDusuario, bool LogErrorSinoEncontrado)
    {
        if (MiAvatarSyncController != null && MiAvatarSyncController.IDusuario_IDRed == IDusuario)
        {
            return MiAvatarSyncController;
        }
        else
        {
            int t = Avatares.FindIndex(q => q.IDusuario_IDRed == IDusuario);
            if (t != -1)
            {
                return Avatares[t];
            }
            else
            {
                if (LogErrorSinoEncontrado)
                {
                    if (DebugOptions.Logs.AvatarNoEncontrado && IDusuario != this.IDusuario)
                    {
                        HelperNetWork.LogError("Avatar con IDusuario: " + IDusuario + ". No encontrado", CanalComunicacion.CanalSincAvatar);
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns null both when no avatar is found and when the avatar exists but has no transform to
    /// serialise.
    /// </summary>
    private Transform DameAvatarTranformada(long IDusuario, bool LogErrorSinoEncontrado)
    {
        var A = DameAvatar(IDusuario, LogErrorSinoEncontrado);
        if (A != null) return A.TransformadaaSerializar;
        return null;
    }

    public void AvataresCargandoseAdd(long IDusuario)
    {
        AvataresCargandose.Add(IDusuario);
    }
    public void AvataresCargandoseRemove(long IDusuario)
    {
        // Removes only the first occurrence; the creation methods check the list before adding, so
        // an ID normally appears once.
        AvataresCargandose.Remove(IDusuario);
    }

    /// <summary>
    /// ID 0 is rejected with an error. An ID that already has an avatar, or is still loading, is
    /// only logged. Otherwise it is marked as loading until AvatarSync_ADD registers the finished
    /// avatar.
    /// </summary>
    internal void CrerAvatarOrdenadoPorelServidor(long IDusuario, string NombreJugador, NetCargarNuevoAvatarMensaje NCNA)
    {

        if (IDusuario != 0)
        {

            var Trans = DameAvatarTranformada(IDusuario, false);
            if (Trans == null)
            {
                int t = AvataresCargandose.FindIndex(q => q == IDusuario);
                if (t == -1)
                {
                    AvataresCargandoseAdd(IDusuario);
                    CrearAvatarOrdenadoPorServidor?.Invoke(IDusuario, NombreJugador, NCNA);
                }
                else
                { HelperNetWork.Log("Avatar del usuario: " + IDusuario + " Cargandose", CanalComunicacion.CanalSincAvatar); }
            }
            else
            {
                Debug.Log("Avatar " + NombreJugador + " ya creado!!!");
            }

        }
        else
        {
            HelperNetWork.LogError("Idusuario con ID 0!!!", CanalComunicacion.CanalSincAvatar);
        }
    }



    /// <summary>
    /// Ignored while this player's own IDusuario is 0. Otherwise the ID leaves the loading list,
    /// and an existing entry with the same ID is replaced, so the list holds at most one avatar per
    /// ID.
    /// </summary>
    public void AvatarSync_ADD(AvatarSyncPTWController avatarSyncPTWController)
    {
        if (this.IDusuario == 0) return;
        AvataresCargandoseRemove(avatarSyncPTWController.IDusuario_IDRed);
        int t = Avatares.FindIndex(q => q.IDusuario_IDRed == avatarSyncPTWController.IDusuario_IDRed);
        if (t == -1)
        {
            Avatares.Add(avatarSyncPTWController);
        }
        else
        {
            Avatares[t] = avatarSyncPTWController;
        }
    }

    /// <summary>
    /// The own avatar is cleared through the property, which also unhooks its audio events. Remote
    /// avatars are removed by ID, and any pending load for that ID is cancelled as well.
    /// </summary>
    public void RemoveAvatar(long IDusuario)
    {
        AvataresCargandoseRemove(IDusuario);
        if (MiAvatarSyncController != null && MiAvatarSyncController.IDusuario_IDRed == IDusuario)
        {
            MiAvatarSyncController = null;
        }
        else
        {
            Avatares.RemoveAll(q => q.IDusuario_IDRed == IDusuario);
        }
    }

    /// <summary>
    /// Removes by reference only; unlike RemoveAvatar it leaves AvataresCargandose and the own
    /// avatar untouched.
    /// </summary>
    public void AvatarSync_Remove(AvatarSyncPTWController avatarSyncPTWController)
    {
        Avatares.Remove(avatarSyncPTWController);
    }

    /// <summary>
    /// Messages carrying this client's own ID are ignored, so only remote avatars are moved.
    /// Reading Cliente.IDUsuario requires a client core.
    /// </summary>
    internal void UpdateTransformadaAvatar(NetMensajeBase TA)
    {
        if (TA.IDusuario != Cliente.IDUsuario)
        {
            int t = Avatares.FindIndex(q => q.IDusuario_IDRed == TA.IDusuario);
            if (t != -1)
            {
                Avatares[t].UpdateTransformada(TA);
            }
            else
            {
                HelperNetWork.LogError("Avatar con IDusuario " + TA.IDusuario + " no encontrado!!!", CanalComunicacion.CanalSincAvatar);
            }
        }
    }
}
