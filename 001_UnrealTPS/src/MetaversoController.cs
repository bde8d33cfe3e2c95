using Forge3D;
using PorralCore;
using ReadyPlayerMe;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnrealTPS;
using UnityEngine.SceneManagement;

/// <summary>
/// A single active instance is expected. Awake stores it in HelperCache.MetaversoController, and
/// the static SendMensaje overloads reach it through that field.
/// </summary>
public class MetaversoController : MonoBehaviour
{
    /// <summary>
    /// Set in AwakeINT from the children of the instantiated network controller, so it is null
    /// until AwakeINT has run.
    /// </summary>
    [HideInInspector]
    public SIXPPEditorController SIXPPEditorController;
    /// <summary>
    /// Prefab that DameFieldForce copies on each call.
    /// </summary>
    public Forcefield CampoFuerzaAvatarPrefab;
    public ModoKioskoCanvasController ModoKioskoCanvasController;

    /// <summary>
    /// Each of these three panel prefabs is instantiated under CanvasTOP the first time its
    /// matching property is read. Awake reads all three, so they exist and are hidden from startup.
    /// </summary>
    public PanelCentroNotificaciones PanelCentroNotificacionesPrefab;
    public PanelCuentasSixController PanelCuentasSixControllerPrefab;
    public PanelCentroUsuariosController PanelCentroUsuariosControllerPrefab;
    /// <summary>
    /// Backing fields for the lazily created panels. When one of these compares equal to null,
    /// which includes a destroyed Unity object, the property builds a new copy.
    /// </summary>
    PanelCentroUsuariosController _PanelCentroUsuariosController;
    PanelCuentasSixController _PanelCuentasSixController;
    PanelCentroNotificaciones _PanelCentronotificaciones;

    /// <summary>
    /// Parent transform for every lazily instantiated panel.
    /// </summary>
    public Transform CanvasTOP;

    /// <summary>
    /// On first read, instantiates the prefab under CanvasTOP, finds the controller among its
    /// children (inactive ones included), publishes it to HelperNetWork and hides it. Later reads
    /// return the cached instance.
    /// </summary>
    public PanelCuentasSixController PanelCuentasSixController
    {
        get
        {
            if (_PanelCuentasSixController == null)
            {
                _PanelCuentasSixController = Instantiate(PanelCuentasSixControllerPrefab.gameObject, CanvasTOP).GetComponentInChildren<PanelCuentasSixController>(true);
                // HelperNetWork is assigned at creation time, so it gets the new instance even if
                // the panel is rebuilt after being destroyed.
                HelperNetWork.PanelCuentasSixController = _PanelCuentasSixController;
                _PanelCuentasSixController.Hide();
            }
            return _PanelCuentasSixController;
        }
    }
    public PanelCentroUsuariosController PanelCentroUsuariosController
    {
        get
        {
            if (_PanelCentroUsuariosController == null)
            {
                _PanelCentroUsuariosController = Instantiate(PanelCentroUsuariosControllerPrefab.gameObject, CanvasTOP).GetComponentInChildren<PanelCentroUsuariosController>(true);
                HelperNetWork.PanelCentroUsuariosController = _PanelCentroUsuariosController;
                // The tabs are initialised only when the panel is created. Later reads of the
                // property skip this step.
                _PanelCentroUsuariosController.Tabs.Init();
                _PanelCentroUsuariosController.Hide();
            }
            return _PanelCentroUsuariosController;
        }
    }

    /// <summary>
    /// Private, unlike the other two panel properties, but it follows the same create-once-and-hide
    /// pattern.
    /// </summary>
    PanelCentroNotificaciones PanelCentronotificaciones
    {
        get
        {
            if (_PanelCentronotificaciones == null)
            {
                _PanelCentronotificaciones = Instantiate(PanelCentroNotificacionesPrefab.gameObject, CanvasTOP).GetComponentInChildren<PanelCentroNotificaciones>(true);
                HelperNetWork.PanelCentronotificaciones = _PanelCentronotificaciones;

                _PanelCentronotificaciones.Hide();
            }
            return _PanelCentronotificaciones;
        }
    }



    /// <summary>
    /// When MinijuegoController is not assigned, the first ShowMinijuegoOpciones_Click builds it
    /// from MinijuegoControllerPrefab.
    /// </summary>
    public MiniJuegosController MinijuegoControllerPrefab;
    public MiniJuegosController MinijuegoController;
    /// <summary>
    /// Filled in the inspector. CrearListadeMinijuegos initialises each entry and swaps PaintBall
    /// entries for MinijuegoPaintBall instances.
    /// </summary>
    [Tooltip("Tengo que rellenar manualmente esta lista conforme vaya programando los minijuegos!!!")]
    public List<MinijuegoBase> Minijuegos = new List<MinijuegoBase>();
    /// <summary>
    /// Local player. ShowMinijuegoOpciones_Click rebuilds it from MiAvatarSyncController when it is
    /// null or its IDJugador is 0.
    /// </summary>
    public JugadorBase Yo;
    /// <summary>
    /// When not assigned, PreReplayMinijuego looks it up on the main camera.
    /// </summary>
    public PostProcessLayer MainCameraPostProcessLayer;
    /// <summary>
    /// Remote avatars. The local avatar is kept in MiAvatarSyncController instead. RegistrarAvatar
    /// adds an entry, or replaces the existing one, keyed by IDusuario.
    /// </summary>
    public List<AvatarBaseController> Avatares;
    public AvatarBaseController MiAvatarSyncController;
    /// <summary>
    /// Holds the previous local avatar while a replacement requested from the user account loads.
    /// It is hidden during the load, destroyed once the new avatar loads, and shown again if
    /// loading fails with retries off.
    /// </summary>
    public AvatarBaseController AvatarActual;
    public ObjetosObligatoriosAvatarsSIX ObjetosObligatorios;

    [HideInInspector]
    public NetworkControllerPTW NetworkController;
    public GestionarMensajesMetaverso GestionarMensajesMetaverso;
    public GameObject WeaponsPrefabs;
    public GameObject WeaponsPrefabsPaintBall;


    public PlayersControllersCam PlayersControllersCam;

    [HideInInspector]
    public LobbyManagerPTW LobbyManager;
    /// <summary>
    /// Brush settings that ColorArma reads.
    /// </summary>
    public MetaversoINK MetaversoINK = new MetaversoINK();
    /// <summary>
    /// Set true while TMP_MiAvatarCargado runs, and false again at its end, including after a
    /// caught exception.
    /// </summary>
    public bool Cancel;
    /// <summary>
    /// Guards AwakeINT so the network controller is instantiated and its events are subscribed only
    /// once.
    /// </summary>
    public bool Inicializado;
    /// <summary>
    /// Static flag that starts true and is set true again whenever a new local avatar load begins.
    /// Only TMP_MiAvatarCargado clears it, and only after its setup steps succeed.
    /// </summary>
    public static bool CargandoMiAvatar = true;

    public GameObject GizmoPlayerObjeto;
    /// <summary>
    /// When true, a failed local avatar load calls CargarAvatar again instead of raising
    /// ErrorAlCargarAvatar. CrearAvatarFromLogin sets it from its argument, and CrearAvatarFromURL
    /// sets it to false.
    /// </summary>
    bool ReintentarCarga = true;
    /// <summary>
    /// Makes ShowMinijuegoOpciones_Click subscribe the minigame and team events, and build the
    /// minigame list, only on its first call.
    /// </summary>
    public bool AsociadosEventos;
    /// <summary>
    /// Ends the polling loop in EsperarOK. CancelEspera sets it.
    /// </summary>
    bool CancelEsperar;
    public LayerMask LayerMaskSinBoundingBox;
    public delegate void AvatarBaseControllerDelegate(AvatarBaseController Avatar);
    public delegate void MinijuegoDelegate(MinijuegoBase Minijuego);
    public delegate void SinArgumentos();
    public delegate void StringDelegate(string String);
    /// <summary>
    /// SalirdelSIX is raised by YaPuedesAbandonarelMetaverso only when HelperNetWork.SalirdelSIX is
    /// true. ClosedLobby is raised on every call of that method.
    /// </summary>
    public event SinArgumentos SalirdelSIX;
    public event SinArgumentos ClosedLobby;
    public event AvatarBaseControllerDelegate SetAvatar;
    public event MinijuegoDelegate StartMinijuego;
    public event SinArgumentos MiAvatarActivarAudioListener;
    /// <summary>
    /// AddErrorCargarAvatarEvent and AddCargadoAvatarOKEvent assign a handler to these two events
    /// only when none is present. RemoveAvatarLoadEvents clears both.
    /// </summary>
    public event StringDelegate ErrorAlCargarAvatar;
    public event AvatarBaseControllerDelegate CargadoAvatarOK;
    /// <summary>
    /// Carries the command strings "ShowAccountOptions" and "LogOut", which are raised in response
    /// to HelperNetWork events.
    /// </summary>
    public event StringDelegate MataversoControllerMSG;
    private bool Cursorvisible;
    /// <summary>
    /// Ensures ContectarAlobby subscribes LobbyManager.HideEvent only once.
    /// </summary>
    private bool LobbyEventInicializado;

    public static bool LogSendMensajes = true;

    /// <summary>
    /// Static cache. When read while null, it is taken from the active minigame's play-mode canvas
    /// and cast, so that canvas must be a CanvasPaintBall or the cast throws.
    /// MinijuegoBase_StartGame sets it to null so each game fetches its own canvas.
    /// </summary>
    private static CanvasPaintBall _canvasPaintball = null;
    public static CanvasPaintBall CanvasPaintBall
    {
        get
        {
            if (_canvasPaintball == null && MinijuegoBase.Activo != null && MinijuegoBase.Activo.MinijuegoCanvasPlayMode != null)
            {
                _canvasPaintball = (CanvasPaintBall)MinijuegoBase.Activo.MinijuegoCanvasPlayMode;
            }
            return _canvasPaintball;
        }

        set
        {
            _canvasPaintball = value;
        }
    }
    public ExplosionesSystemController ExplosionesSystem
    {
        get
        {
            return PlayersControllersCam.ExplosionesSystem;
        }
    }
    /// <summary>
    /// These lists are static, so they outlive this component. AvataresPendientes holds remote
    /// avatars whose model is still loading; AvataresPendientesAdd keeps one entry per IDusuario.
    /// </summary>
    public static List<AvataresPendientesCarga> AvataresPendientes = new List<AvataresPendientesCarga>();
    /// <summary>
    /// Holds all-avatars-loaded flags received for users who have no avatar yet.
    /// AvataresPendientesRemove applies each flag and removes it.
    /// </summary>
    public static List<AvatarEstadoPendiente> AvataresEstadosPendiente = new List<AvatarEstadoPendiente>();

    public int Port { get { return Ologin.Cloud_Puerto; } }
    /// <summary>
    /// Returns false while any avatar is pending. Otherwise it returns true only if every remote
    /// avatar reports CargadosTodoslosAvatares, and for each one that does not, it sends a
    /// SinArgumentos_TienesCargadosTodoslosAvatares message. The local avatar's flag is not
    /// checked. Example: with three remote avatars and one not loaded, it returns false and sends
    /// one message. Because EsperarOK reads it every half second, a lagging avatar gets a message
    /// on each poll.
    /// </summary>
    public bool TodosLosAvatresOK
    {
        get
        {
            if (AvataresPendientes.Count == 0)
            {
                bool ResutladoOK = true;
                int TIrds = Avatares.Count;
                for (int i = 0; i < TIrds; i++)
                {
                    if (!Avatares[i].CargadosTodoslosAvatares)
                    {
                        SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_TienesCargadosTodoslosAvatares));
                        ResutladoOK = false;
                    }
                }
                return ResutladoOK;
            }
            return false;
        }
    }

    /// <summary>
    /// Registers this instance in HelperCache before the handlers that may use it are hooked up,
    /// then subscribes to HelperNetWork events and copies the layer mask.
    /// </summary>
    void Awake()
    {
        HelperCache.MetaversoController = this;
        HelperNetWork.PanelActivo += HelperNetWork_PanelActivo;
        HelperNetWork.PanelOculto += HelperNetWork_PanelOculto;
        HelperNetWork.MensajeSacadodeDatagrama += HelperNetWork_MensajeSacadodeDatagrama;
        HelperNetWork.MetaversoControllerLogOut_Event += LogOut;
        HelperNetWork.MetaversoControllerShowAccountOptions_Event += ShowAccountOptions;
        HelperCache.LayerMaskSinBoundingBox = LayerMaskSinBoundingBox;

        // Reading each property here creates its panel on first access. The property already
        // publishes the panel to HelperNetWork, so these assignments repeat that.
        HelperNetWork.PanelCentronotificaciones = PanelCentronotificaciones;
        HelperNetWork.PanelCuentasSixController = PanelCuentasSixController;
        HelperNetWork.PanelCentroUsuariosController = this.PanelCentroUsuariosController;
    }

    /// <summary>
    /// Passes cursor visibility to the lobby manager and the kiosk canvas when they exist. Any
    /// exception they throw is swallowed.
    /// </summary>
    public void InputPTW_CursorVisibleChange(bool Activo)
    {
        try
        {
            if(LobbyManager != null)
            {
                LobbyManager.InputPTW_CursorVisibleChange(Activo);
            }
            
            if( ModoKioskoCanvasController != null)
            {
                ModoKioskoCanvasController.InputPTW_CursorVisibleChange(Activo);
            }
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// This method and LogOut only pass a command string to MataversoControllerMSG listeners.
    /// </summary>
    public void ShowAccountOptions()
    {
        MataversoControllerMSG?.Invoke("ShowAccountOptions");
    }

    public void LogOut()
    {
        MataversoControllerMSG?.Invoke("LogOut");
    }
    /// <summary>
    /// Assigns the handler only when the event has none. A second caller's handler is ignored until
    /// RemoveAvatarLoadEvents clears both events.
    /// </summary>
    public void AddErrorCargarAvatarEvent(StringDelegate ErrorCargarAvatar)
    {
        if (ErrorAlCargarAvatar == null) { ErrorAlCargarAvatar = ErrorCargarAvatar; }
    }
    public void AddCargadoAvatarOKEvent(AvatarBaseControllerDelegate CargadoAvatarOK)
    {
        if (this.CargadoAvatarOK == null) { this.CargadoAvatarOK = CargadoAvatarOK; }
    }
    public void RemoveAvatarLoadEvents()
    {
        CargadoAvatarOK = null;
        ErrorAlCargarAvatar = null;
    }

    private void HelperNetWork_MensajeSacadodeDatagrama(NetMensajeBase Mensaje, bool RecibidoCliente)
    {
       
    }

    /// <summary>
    /// Applies a remote user's all-avatars-loaded flag; 1 means true and any other value means
    /// false. If that user's avatar is not registered yet, the flag is stored in
    /// AvataresEstadosPendiente, and AvataresPendientesRemove applies it later.
    /// </summary>
    internal void ActualizarEstadodeAvatar(long Idusuario, int CargadostodoslosAvatares)
    {
        int Encontrado = Avatares.FindIndex(q => q.IDusuario == Idusuario);
        if (Encontrado != -1)
        {
            // An avatar that is already known takes the received value at once.
            Avatares[Encontrado].CargadosTodoslosAvatares = CargadostodoslosAvatares == 1;
        }
        else
        {

            // no lo hemos encontrado, es posible que le debamos el estado. Lo guardamos y lo actualizamos cuando lleguemos el Avatar
            AvatarEstadoPendiente AvatarEstado;
            // Keeps one pending entry per user: an existing entry is overwritten instead of
            // duplicated.
            int indice = AvataresEstadosPendiente.FindIndex(q => q.IDusuario == Idusuario);
            if (indice == -1)
            {
                AvatarEstado = new AvatarEstadoPendiente();
                AvatarEstado.IDusuario = Idusuario;
                AvatarEstado.CargadosTodoslosAvatares = CargadostodoslosAvatares == 1 ? true : false;
                AvataresEstadosPendiente.Add(AvatarEstado);
            }
            else
            {
                // The entry is copied out, changed, and stored back at the same index.
                AvatarEstado = AvataresEstadosPendiente[indice];
                AvatarEstado.CargadosTodoslosAvatares = CargadostodoslosAvatares == 1 ? true : false;
                AvataresEstadosPendiente[indice] = AvatarEstado;

            }
        }

    }

    /// <summary>
    /// Makes a new Forcefield copy on each call; the caller owns the returned instance.
    /// </summary>
    internal Forcefield DameFieldForce()
    {
        Forcefield Ff = Instantiate(CampoFuerzaAvatarPrefab); return Ff.GetComponent<Forcefield>();
    }

    private void HelperNetWork_PanelOculto(PanelNetworkBase panelNetwork, int CantidadPanelesActivos)
    {
    }

    private void HelperNetWork_PanelActivo(PanelNetworkBase panelNetwork, int CantidadPanelesActivos)
    {
    }

    /// <summary>
    /// Named as the OK action of the message box in ShowMinijuegoOpciones_Click; it starts the
    /// polling coroutine.
    /// </summary>
    public void Esperar_OK()
    {
        StartCoroutine(EsperarOK());
    }
    public IEnumerator EsperarOK()
    {
        CancelEsperar = false;
        HelperCache.MsgBox_Iniciar(true, "Esperando al Resto", gameObject, "Esperando Avatares", "Hay que esperar a que todos los Avatares estén preparados para iniciar el Minijuego. ¿Deseas iniciar la espera?", MsgboxIcon.Info, MsgboxButtons.Yes_No, "", "CancelEspera");

        yield return new WaitForEndOfFrame();

        while (TodosLosAvatresOK == false && !CancelEsperar)
        {
            yield return new WaitForSeconds(0.5f);
        }
        HelperCache.MsgBox_Hide();
        if (TodosLosAvatresOK) { ShowMinijuegoOpciones_Click(true); }

    }
    public void CancelEspera()
    {
        CancelEsperar = true;
    }
    /// <summary>
    /// Opens the minigame options. If this user hosts the minigame and the avatars are not all
    /// ready, it only offers to wait through a message box and returns. Otherwise the host
    /// broadcasts SinArgumentos_CrearClick, the controller is created if needed, every player is
    /// registered with MinijuegoBase, and the controller is initialised.
    /// </summary>
    public void ShowMinijuegoOpciones_Click(bool HagoYoElMinijuego)
    {
        if (HagoYoElMinijuego && !TodosLosAvatresOK)
        {
            HelperCache.MsgBox_Iniciar(false, "", gameObject, "Esperando Avatares", "Hay que esperar a que todos los Avatares estén preparados para iniciar el Minijuego. ¿Deseas iniciar la espera?", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "Esperar_OK", "Esperar_Cancel");
            return;
        }
        if (HagoYoElMinijuego) { SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_CrearClick)); }

        if (MinijuegoController == null)
        {
            MinijuegoController = Instantiate(MinijuegoControllerPrefab.gameObject).GetComponentInChildren<MiniJuegosController>(true);
        }
        if (Yo == null || Yo.IDJugador == 0)
        {
            Yo = new JugadorBase(MiAvatarSyncController.NombreJugador, MiAvatarSyncController.IDusuario);
        }

        // AddJugadorBase is called again for the local player and every remote player each time
        // the options open.
        MinijuegoBase.AddJugadorBase(Yo);
        MinijuegoBase.Yo = Yo;

        int TIRALES = Avatares.Count;
        for (int i = 0; i < TIRALES; i++)
        {
            // A remote avatar without a player gets a new JugadorBase built from its name and
            // IDusuario, and keeps it for later calls.
            if (Avatares[i].Jugador == null)
            {
                JugadorBase Jugador = new JugadorBase(Avatares[i].NombreJugador, Avatares[i].IDusuario);
                MinijuegoBase.AddJugadorBase(Jugador);
                Avatares[i].Jugador = Jugador;
            }
            else
            {
                MinijuegoBase.AddJugadorBase(Avatares[i].Jugador);
            }
        }
        // The subscriptions are on static MinijuegoBase events and on the team panel. They are
        // made once per instance, and later calls only re-initialise the controller.
        if (AsociadosEventos == false)
        {
            AsociadosEventos = true;
            
            MinijuegoController.TeamsPanel.AñadidoEquipo += TeamsPanel_AñadidoEquipo;
            MinijuegoController.TeamsPanel.EliminadoEquipo += TeamsPanel_EliminadoEquipo;
            MinijuegoController.TeamsPanel.ColorCambiadoEquipo += TeamsPanel_ColorCambiadoEquipo;
            MinijuegoController.TeamsPanel.NombreCambiadoEquipo += TeamsPanel_NombreCambiadoEquipo;
            MinijuegoController.TeamsPanel.SeleccionadoEquipo += TeamsPanel_SeleccionadoEquipo;

            MinijuegoBase.EquiposChange += MinijuegoBase_EquiposChange;
            MinijuegoBase.MinijuegoChangeFinishGame += MinijuegoBase_MinijuegoChangeFinishGame;
            MinijuegoBase.MinijuegoPropiedadesCambiado += MinijuegoBase_MinijuegoPropiedadesCambiado;
            MinijuegoBase.DameAvatarJugador += MinijuegoBase_DameAvatarJugador;
            MinijuegoBase.DamePuntosEquipo += Activo_DamePuntosEquipo;

            MinijuegoBase.StartGame += MinijuegoBase_StartGame;
            MinijuegoBase.JuegoTerminado += JuegoTerminado_AsociadoEvento;
            MinijuegoBase.TabSelecionada += MinijuegoBase_TabSelecionada;
            MinijuegoBase.CloseClick += MinijuegoBase_CloseClick;
            MinijuegoBase.StartGame_Click += MinijuegoBase_StartGame_Click;
            MinijuegoBase.Replay_click += MinijuegoBase_Replay_click;
            MinijuegoBase.CancelCountDown_click += MinijuegoBase_CancelCountDown_click;
            MinijuegoBase.ExitMinijuego_click += MinijuegoBase_ExitMinijuego_click;
            MinijuegoBase.HeSidoliminado += MinijuegoBase_HeSidoEliminado;

            CrearListadeMinijuegos(HagoYoElMinijuego);
        }
        // Init receives the list after CrearListadeMinijuegos has swapped in the PaintBall
        // instances.
        MinijuegoController.Init(Minijuegos, HagoYoElMinijuego);
    }

    /// <summary>
    /// Acts only for the local player. A player who is playing becomes EliminadoModoDios and is
    /// moved to the scene's start transform. A third-person spectator keeps that state and has its
    /// avatar deactivated.
    /// </summary>
    private void MinijuegoBase_HeSidoEliminado(JugadorBase Jugador)
    {
        if (Jugador.SoyYo)
        {
            switch (Jugador.EstadoJugador)
            {
                case EstadoJugador.Jugando:
                    Jugador.EstadoJugador = EstadoJugador.EliminadoModoDios;
                    HelperNetWork.SetMiAvatarPosition(HelperNetWork.InicioEscenaTransform);
                    break;
                case EstadoJugador.EspectadorTercerPersona:
                    Jugador.EstadoJugador = EstadoJugador.EspectadorTercerPersona;
                    HelperCache.MiAvatar.Desactivar();
                    break;
                default:
                    break;
            }
        }
    }

    private void MinijuegoBase_CancelCountDown_click(MinijuegoBase minijuego)
    {
        SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_CancelCountDown));
    }

    /// <summary>
    /// Only the host broadcasts the exit and reactivates its own avatar.
    /// </summary>
    private void MinijuegoBase_ExitMinijuego_click(MinijuegoBase minijuego)
    {
        if (minijuego != null && minijuego.HagoYoElMinijuego)
        {
            SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_ExitMinigame));
            HelperCache.MiAvatar.Activar();
        }
    }

    /// <summary>
    /// Broadcasts the replay, then runs the local reset.
    /// </summary>
    private void MinijuegoBase_Replay_click(MinijuegoBase minijuego)
    {
        SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_Replay));
        PreReplayMinijuego(minijuego);
    }

    /// <summary>
    /// Reactivates the avatars and the camera's post-processing. For PaintBall it also resets the
    /// minigame, clears the ink on the local and remote avatars, restores remote players' health
    /// and activates them; other minigame types get no further reset. Every remote avatar needs a
    /// Jugador here, which ShowMinijuegoOpciones_Click assigns.
    /// </summary>
    public void PreReplayMinijuego(MinijuegoBase minijuego)
    {
        ActivarAvatares();
        // The layer is looked up once on the main camera, inactive children included, and cached
        // in the field.
        if (MainCameraPostProcessLayer == null)
        {
            MainCameraPostProcessLayer = HelperCache.MainCamera.GetComponentInChildren<PostProcessLayer>(true);
        }
        if (MainCameraPostProcessLayer != null)
        {
            MainCameraPostProcessLayer.enabled = true;
        }
        else
        {
            DebugPTW.logError("No se ha definido el MainCamaraPostProcessLayer en MetaversoController!!!");
        }

        switch (minijuego.Tipo)
        {
            case TipoMinijuego.PaintBall:
                minijuego.PreReplayMinijuego();

                // The local avatar is not in Avatares, so its ink canvas is reset separately.
                MiAvatarSyncController.INKCanvasPTW.Reset();


                int kllis = Avatares.Count;
                for (int i = 0; i < kllis; i++)
                {
                    Avatares[i].INKCanvasPTW.Reset();
                    Avatares[i].Jugador.ResetVida();
                    Avatares[i].Activar();
                }
                break;
            default:
                break;
        }
    }

    public void ActivarAvatares()
    {
        int Mytosis = Avatares.Count;
        for (int i = 0; i < Mytosis; i++)
        {
            Avatares[i].Activar();
        }
    }

    /// <summary>
    /// Broadcasts the start request and passes the local head transform to the active minigame.
    /// MinijuegoBase.Activo must be set.
    /// </summary>
    private void MinijuegoBase_StartGame_Click(MinijuegoBase minijuego)
    {
        SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_Startclick));

        MinijuegoBase.Activo.MiAvatarCabezaTransform = HelperNetWork.MiAvatarCabezaTransform;
    }

    /// <summary>
    /// Any player sends its own team selection with its IDJugador. The team add, remove, rename and
    /// recolour messages below are sent only by the host, with -1 as the player id.
    /// </summary>
    private void TeamsPanel_SeleccionadoEquipo(EquipoBase Equipo)
    {
        SendMensaje(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_Seleccionado, Equipo.IDEquipo, Yo.IDJugador, Equipo.ColorEquipo.id, Equipo.Nombre));
    }

    private void TeamsPanel_NombreCambiadoEquipo(EquipoBase Equipo)
    {
        if (MinijuegoBase.Activo.HagoYoElMinijuego)
        {
            SendMensaje(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_CambiarNombre, Equipo.IDEquipo, -1, Equipo.ColorEquipo.id, Equipo.Nombre));
        }
    }

    private void TeamsPanel_ColorCambiadoEquipo(EquipoBase Equipo)
    {
        if (MinijuegoBase.Activo.HagoYoElMinijuego)
        {
            SendMensaje(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_CambiarColor, Equipo.IDEquipo, -1, Equipo.ColorEquipo.id, Equipo.Nombre));
        }
    }

    private void TeamsPanel_EliminadoEquipo(EquipoBase Equipo)
    {
        if (MinijuegoBase.Activo.HagoYoElMinijuego)
        {
            SendMensaje(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_Remove, Equipo.IDEquipo, -1, Equipo.ColorEquipo.id, Equipo.Nombre));
        }
    }

    private void TeamsPanel_AñadidoEquipo(EquipoBase Equipo)
    {
        if (MinijuegoBase.Activo.HagoYoElMinijuego)
        {
            SendMensaje(new Minijuego_MensajesEquipos(TipoMensajeMinijuego.Equipo_Add, Equipo.IDEquipo, -1, Equipo.ColorEquipo.id, Equipo.Nombre));
        }
    }

    /// <summary>
    /// Broadcasts the close when this user hosts or when no minigame is given.
    /// </summary>
    private void MinijuegoBase_CloseClick(MinijuegoBase minijuego)
    {
        if (minijuego == null || minijuego.HagoYoElMinijuego)
        {
            SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_Close));
        }
    }

    /// <summary>
    /// The host serialises FinishGameData and broadcasts it; other clients send nothing.
    /// </summary>
    private void MinijuegoBase_MinijuegoChangeFinishGame(MinijuegoBase minijuego)
    {
        if (minijuego.HagoYoElMinijuego)
        {
            SendMensaje(new MinijuegoCambiadoFin_MSG(minijuego.FinishGameData.ToBytes()));
        }
    }

    /// <summary>
    /// Every tab change is broadcast, with the index in the first integer and zeros in the other
    /// two. CambiarSolapa selects a tab by index on the controller.
    /// </summary>
    private void MinijuegoBase_TabSelecionada(int index)
    {
        SendMensaje(new Minijuego_MensajeIntegers(TipoMensajeMinijuego.CambiarSolapa, index, 0, 0));
    }

    /// <summary>
    /// As with the finish data, only the host serialises and broadcasts the changed options.
    /// </summary>
    private void MinijuegoBase_MinijuegoPropiedadesCambiado(MinijuegoBase minijuego)
    {
        if (minijuego.HagoYoElMinijuego)
        {
            SendMensaje(new MinijuegoCambiadasPropiedades_MSG(minijuego.OpcionesMinijuegoData.ToBytes()));
        }
    }

    /// <summary>
    /// Calls Init on each configured entry. PaintBall entries are then replaced by a new
    /// MinijuegoPaintBall that takes over the entry's properties controller and play-mode canvas.
    /// Init runs on the configured entry, not on its replacement.
    /// </summary>
    private void CrearListadeMinijuegos(bool HagoYoElMinijuego)
    {
        int TIRLines = Minijuegos.Count;
        for (int i = 0; i < TIRLines; i++)
        {
            Minijuegos[i].Init();
            switch (Minijuegos[i].Tipo)
            {
                case TipoMinijuego.PaintBall:
                    {
                        MinijuegoPaintBall Nuevo = new MinijuegoPaintBall();
                        Nuevo.propiedadesMiniJuegoBaseController = Minijuegos[i].propiedadesMiniJuegoBaseController;
                        Nuevo.MinijuegoCanvasPlayMode = Minijuegos[i].MinijuegoCanvasPlayMode;
                        Minijuegos[i] = Nuevo;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    internal void CambiarSolapa(int index)
    {
        MinijuegoController.SelectTab(index);
    }

    /// <summary>
    /// Does nothing when the minigame controller was never created.
    /// </summary>
    public void MinijuegoClose()
    {
        if (MinijuegoController != null)
        {
            MinijuegoController.Hide();
            MinijuegoBase.Close();
        }
    }

    internal void MinijuegoTerminado(MinijuegoTerminado_MSG minijuegoTerminado)
    {

    }
    /// <summary>
    /// Only the host reactivates the avatars, shows the scores and broadcasts that the game ended.
    /// </summary>
    private void JuegoTerminado_AsociadoEvento(MinijuegoBase minijuego)
    {
        if (minijuego.HagoYoElMinijuego)
        {
            ActivarAvatares();
            MostraPuntuaciones(minijuego);
            SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_PartidaTerminda));
        }
    }

    /// <summary>
    /// Marks the minigame as finished before the controller shows the winner.
    /// </summary>
    public void MostraPuntuaciones(MinijuegoBase minijuego)
    {
        minijuego.Terminado = true;
        MinijuegoController.ShowWinner();
    }

    /// <summary>
    /// Clears the cached CanvasPaintBall so the getter reads this game's canvas. The host then
    /// broadcasts the start. Every client reactivates its avatar, raises StartMinijuego, records
    /// its team in HelperCache and links players to avatars.
    /// </summary>
    private void MinijuegoBase_StartGame(MinijuegoBase minijuego)
    {
        CanvasPaintBall = null;
        if (minijuego.HagoYoElMinijuego)
        {
            SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_PartidaIniciada));
        }
        HelperCache.MiAvatar.Activar();
        StartMinijuego?.Invoke(minijuego);
        HelperCache.PlayingMinijuego = true;
        HelperCache.MiEquipo = Yo.MiEquipo;
        AsociarJugadoresAvatares(MinijuegoBase.Jugadores);
        Debug.Log("Juego Empezado!!!");
    }

    /// <summary>
    /// Resets each player through InitJuego and attaches it to the avatar whose IDusuario equals
    /// its IDJugador. Players with no matching avatar stay unattached. DameAvatar checks the local
    /// avatar first.
    /// </summary>
    void AsociarJugadoresAvatares(List<JugadorBase> jugadores)
    {
        int TIRALES = jugadores.Count;
        for (int i = 0; i < TIRALES; i++)
        {
            jugadores[i].InitJuego();
            AvatarBaseController Avatar = DameAvatar(jugadores[i].IDJugador);
            if(Avatar != null)
            {
                Avatar.Jugador = jugadores[i];
            }
        }
    }

    /// <summary>
    /// Answers 0 points for every team.
    /// </summary>
    private float Activo_DamePuntosEquipo(ref EquipoBase Equipo)
    {
        return 0;
    }

    private void MinijuegoBase_EquiposChange(List<EquipoBase> Equipos)
    {
        Debug.Log("Equipos Change!!!");
    }

    /// <summary>
    /// Returns null when DameAvatar finds no avatar or throws, because any exception is caught.
    /// </summary>
    GameObject MinijuegoBase_DameAvatarJugador(JugadorBase Jugador)
    {
        try
        {
            return DameAvatar(Jugador.IDJugador).AvatarObject;
        }
        catch (Exception)
        {

            return null;
        }
        
    }
    /// <summary>
    /// The static overloads reach the instance that Awake stored in HelperCache, so Awake must have
    /// run first.
    /// </summary>
    public static void SendMensaje(MensajeSIXBase Mensaje, CanalComunicacion Canal, TipoDatagrama Tipo, long IDusuarioDestino = 0)
    {
        HelperCache.MetaversoController.GestionarMensajesMetaverso.SendMensaje(Mensaje, Canal, Tipo, IDusuarioDestino);
    }
    /// <summary>
    /// Default overload: channel Canal1300, datagram type SyncForAll_MandarAcuseRecibo, destination
    /// 0.
    /// </summary>
    public static void SendMensaje(MensajeSIXBase Mensaje)
    {
        HelperCache.MetaversoController.GestionarMensajesMetaverso.
            SendMensaje(Mensaje, CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo, 0);
    }


    /// <summary>
    /// One-time setup guarded by Inicializado. It instantiates the network manager prefab, finds
    /// the SIXPP editor among its children and the lobby manager on it, and subscribes to their
    /// events. It then routes received messages to GestionarMensajesMetaverso and initialises it.
    /// MakeLobby_Click, ContectarAlobby and the avatar creation methods call it first.
    /// </summary>
    public void AwakeINT()
    {
        if (!Inicializado)
        {
            NetworkController = Instantiate(ObjetosObligatorios.NetworkManagerPrefab).GetComponent<NetworkControllerPTW>();
            HelperNetWork.AbrirSIXPPFromOpcionesLobby += HelperNetWork_AbrirSIXPPFromOpcionesLobby;
            SIXPPEditorController = NetworkController.GetComponentInChildren<SIXPPEditorController>(true);
            SIXPPEditorController.Abrierto_SIXPPFromOpcionesLobby += SIXPPEditorController_Abrierto_SIXPPFromOpcionesLobby;
            SIXPPEditorController.Cerrado_SIXPP += SIXPPEditorController_Cerrado_SIXPP;
            SIXPPEditorController.ShareScreen_SIXPP += SIXPPEditorController_ShareScreen_SIXPP;
            SIXPPEditorController.ScreenShareBytesProcesadosParaMandar += SIXPPEditorController_ScreenShareBytesProcesadosParaMandar;
            SIXPPEditorController.CargarFichero += SIXPPEditorController_CargarFichero;
            SIXPPEditorController.SIXPTWsyncBytes += SIXPPEditorController_SIXPTWsyncBytes;

            LobbyManager = NetworkController.GetComponent<LobbyManagerPTW>();

            LobbyManager.BeforeDesconectarEvent += LobbyManager_BeforeDesconectarEvent;
            LobbyManager.MeetingPointClick += LobbyManager_MeetingPointClick;
            LobbyManager.ReconectarMetaverso += LobbyManager_ReconectarMetaverso;

            NetworkController.CrearMiAvatar += NetworkController_CrearMiAvatar;
            NetworkController.CrearAvatarOrdenadoPorServidor += NetworkController_CrearAvatarOrdenadoPorServidor;

            NetworkController.MensajesSIXRecibidosEvent += GestionarMensajesMetaverso.NetworkController_MensajesSIXRecibidosEvent;
            GestionarMensajesMetaverso.Init(NetworkController, this);
            Inicializado = true;
        }
    }

    /// <summary>
    /// Leaves the lobby. It closes the lobby on the network controller, schedules the disconnect
    /// two seconds later, closes the minigame and destroys its active canvas, hides the lobby, and
    /// shows a closing message box that CloseLobby_corrutine hides. It then disables the cursor and
    /// raises ClosedLobby.
    /// </summary>
    public void YaPuedesAbandonarelMetaverso()
    {
        NetworkController.CloseLobby();
        StartCoroutine(CloseLobby_corrutine());
        MinijuegoClose();

        if (MinijuegoController != null)
        {
            MinijuegoController.DestroyMinijuegoCanvasinGameBaseACTIVO();
        }

        LobbyManager.Hide();
        HelperCache.MsgBox_Iniciar(gameObject, "Close Lobby", "Closing Lobby... Please Wait", MsgboxIcon.Info, MsgboxButtons.Cancel, "", "");

        InputPTW.CursorDesactivar();
        ClosedLobby?.Invoke();
        
        if (HelperNetWork.SalirdelSIX)
        {
            SalirdelSIX?.Invoke();
        }
    }
    /// <summary>
    /// Shares the local avatar's position and rotation with everyone, using the acknowledged
    /// datagram type.
    /// </summary>
    private void LobbyManager_MeetingPointClick()
    {
        SendMensaje(new MeetingPoint_MSG(MiAvatarSyncController.Position, MiAvatarSyncController.Rotation), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo);
    }

    /// <summary>
    /// Editor sync bytes and screen bytes use SyncForAll, without the acknowledged type that the
    /// default overload uses.
    /// </summary>
    private void SIXPPEditorController_SIXPTWsyncBytes(byte[] data)
    {
        SendMensaje(new SIXPPSync_MSG(data), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll);
    }

    /// <summary>
    /// Both the user id and the file string are converted with ToLong, so cadena is expected to
    /// hold a number.
    /// </summary>
    private void SIXPPEditorController_CargarFichero(string cadena)
    {
        SendMensaje(new CargarPDF_MSG(Ologin.IDUsuario.ToLong(), cadena.ToLong()));
    }

    private void SIXPPEditorController_ScreenShareBytesProcesadosParaMandar(byte[] data)
    {
        SendMensaje(new Screenbytes_MSG(data), CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll);
    }

    public void ScreenBytesRecibidos(byte[] data)
    {
        SIXPPEditorController.BytesScreenShareRecibidos(data);
    }

    private void SIXPPEditorController_ShareScreen_SIXPP(bool valor)
    {
        if (valor) { SendMensaje(new CompartirEscritorioAbrir_MSG()); }
        else
        {
            SendMensaje(new CompartirEscritorioSalir_MSG());
        }
    }

    private void SIXPPEditorController_Cerrado_SIXPP()
    {
        SendMensaje(new CerrarSIXPP_MSG());
    }

    private void SIXPPEditorController_Abrierto_SIXPPFromOpcionesLobby()
    {
        SendMensaje(new AbrirSIXPPModoAlumno_MSG());
    }

    /// <summary>
    /// Starts the editor with both flags true and broadcasts AbrirSIXPPModoAlumno_MSG.
    /// </summary>
    private void HelperNetWork_AbrirSIXPPFromOpcionesLobby()
    {
        SIXPPEditorController.Init(true, true);
        SendMensaje(new AbrirSIXPPModoAlumno_MSG());
    }

    private void LobbyManager_ReconectarMetaverso()
    {
        ContectarAlobby();
    }

    /// <summary>
    /// When a recent metaverse id is set, a creator is asked through a message box whose OK action
    /// is ConectarseaMetaverso_MSG; anyone else connects at the end of the frame through
    /// IniciarMetaverso. When the id is 0, it joins the private lobby in
    /// HelperNetWork.LobbyConexionActiva if there is one, after initialising, enabling the cursor
    /// and setting up the lobby. Otherwise it does nothing.
    /// </summary>
    public void ContectarAlobby()
    {
        if (Ologin.RecienteItem_Data.IDMetaverso != 0)
        {
            if (Ologin.RecienteItem_Data.SoyCreador == true)
            {
                HelperCache.MsgBox_Iniciar(gameObject, "Connect Metaverse", "This Metaverse is created by you. Do you want to connect?. If you select No, you will enter edit mode.", MsgboxIcon.Question, MsgboxButtons.OK_Cancel, "ConectarseaMetaverso_MSG", "");
                return;
            }
            else
            {
                StartCoroutine(IniciarMetaverso());
            }
        }
        else
        {
            if (HelperNetWork.LobbyConexionActiva != null)
            {
                Cursorvisible = CursorPTW.visible;
                AwakeINT();
                if (LobbyEventInicializado == false)
                {
                    LobbyEventInicializado = true;
                    LobbyManager.HideEvent += LobbyManager_HideEvent;
                }
                SetCursorVisible(true);
                MakeLobby_Click();
                LobbyManager.UnirsePrivateLobby(HelperNetWork.LobbyConexionActiva);
            }
        }
    }

    private IEnumerator IniciarMetaverso()
    {
        yield return new WaitForEndOfFrame();
        ConectarseaMetaverso_MSG();
    }

    /// <summary>
    /// Posts the metaverse id and region to the server and shows a connecting message box. The
    /// reply goes to ConectarseMetaversoOK, and a failure goes to ConectarseMetaversoKO.
    /// </summary>
    public void ConectarseaMetaverso_MSG()
    {
        HTTPPTW Peticion = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Metaversos/EntrarenMetaverso.aspx");
        Peticion.AddField("IDMetaverso", Ologin.RecienteItem_Data.IDMetaverso.ToString());
        Peticion.AddField("region", ((long)Ologin.Region.ToInt(0)));
        Peticion.Send(true, ConectarseMetaversoOK, ConectarseMetaversoKO, null);
        HelperCache.MsgBox_Iniciar(null, "Conecting Metaverse", "Connecting whith Metaverse Information Server. Plase Wait...", MsgboxIcon.Info, MsgboxButtons.Cancel, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
    }
    /// <summary>
    /// On a request failure, offers a retry that calls ConectarseaMetaverso_MSG again.
    /// </summary>
    private void ConectarseMetaversoKO(string result, HTTPPTW HTTPPTW)
    {
        HelperCache.MsgBox_Iniciar("Conecting Metaverse", "Metaverse Information Server connection Error!!!. Try Again?", MsgboxIcon.Error, MsgboxButtons.OK_Cancel, ConectarseaMetaverso_MSG, null);

    }
    /// <summary>
    /// Splits the reply on '#'. When the first part is "OK", the second part goes through
    /// Decode64toString and FromXML, and the instance data supplies the port and IP passed to the
    /// lobby manager. Any other first part puts the second part in an error box that offers a
    /// retry.
    /// </summary>
    private void ConectarseMetaversoOK(string result, HTTPPTW HTTPPTW)
    {
        string[] Partes = result.Split('#');
        if (Partes[0] == "OK")
        {
            MeetusVerseData MeetusVerse = new MeetusVerseData();
            MeetusVerse.FromXML(Partes[1].Decode64toString());

            LobbyManager.ConectarseaLobby(MeetusVerse.MetaversoInstanciaData.ConectMetaverse.PuertoBase.ToString(), MeetusVerse.MetaversoInstanciaData.ConectMetaverse.IP, MeetusVerse, Ologin.NombrePublico, Ologin.IDUsuario.ToLong(), "");

            return;
        }
        HelperCache.MsgBox_Iniciar(gameObject, "Conecting Metaverse", "MIS Connection Error!!!" + Partes[1] + ". Try Again?", MsgboxIcon.Error, MsgboxButtons.OK_Cancel, "ConectarseaMetaverso_MSG", "");
    }

    public void SetCursorVisible(bool value)
    {
        if (value) { InputPTW.CursorActivar(); }
        else
        {
            InputPTW.CursorDesactivar();
        }
    }

    private void LobbyManager_HideEvent()
    {
    }

    /// <summary>
    /// Asks for confirmation. OK runs CloseLobbyOK_MSG and cancel runs CloseLobbyKO_MSG.
    /// </summary>
    private void LobbyManager_BeforeDesconectarEvent()
    {
        HelperCache.MsgBox_Iniciar(gameObject, "Close Lobby", "Are you sure to close the Lobby?", MsgboxIcon.Question, MsgboxButtons.OK_Cancel, "CloseLobbyOK_MSG", "CloseLobbyKO_MSG");
    }
    public void CloseLobby()
    {
        CloseLobbyOK_MSG();
    }
    /// <summary>
    /// Only sends farewell messages: the host first broadcasts that the game is closing, then every
    /// user sends SinArgumentos_AdiosChicos. The disconnect is done by YaPuedesAbandonarelMetaverso
    /// through CloseLobby_corrutine.
    /// </summary>
    public void CloseLobbyOK_MSG()
    {
        if (MinijuegoBase.HagoYoelMinijuego)
        {
            SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_CloseGame));
        }

        SendMensaje(new Minijuego_MensajeSinArgumentos(TipoMensajeMinijuego.SinArgumentos_AdiosChicos));

    }
    /// <summary>
    /// Waits two seconds, then disconnects and hides the closing message box.
    /// </summary>
    IEnumerator CloseLobby_corrutine()
    {
        yield return new WaitForSeconds(2);
        LobbyManager.Desconectar();
        HelperCache.MsgBox_Hide();
    }
    public void CloseLobbyKO_MSG()
    {
        LobbyManager.CancelDesconectar();
    }

    public void MakeLobby_Click()
    {
        AwakeINT(); // Para que el singlettone este inicializado en el primer play a pelo
        // The network controller's user id is set before LobbyManager.Init, which receives it.
        NetworkController.IDusuario = Ologin.IDUsuario.ToLong();
        LobbyManager.Init(Ologin.NombrePublico, NetworkController.IDusuario, Port);
        // The handler is removed before it is added, so repeated calls keep a single subscription.
        HelperCache.MetaversoController.LobbyManager.MakeminiGame -= ShowMinijuegoOpciones_Click;
        HelperCache.MetaversoController.LobbyManager.MakeminiGame += ShowMinijuegoOpciones_Click;
    }

    /// <summary>
    /// Searches remote avatars only; an unknown id does nothing.
    /// </summary>
    public void UsuarioSaledelMetaverso(long IDusuario)
    {
        int indice = Avatares.FindIndex(q => q.IDusuario == IDusuario);
        if (indice != -1)
        {
            DestruirAvatar(Avatares[indice]);
        }
    }

    /// <summary>
    /// Ignores null. It clears MiAvatarSyncController if this is that avatar, removes it from
    /// Avatares, destroys its GameObject and tells the network controller to drop its id.
    /// </summary>
    public void DestruirAvatar(AvatarBaseController Avatar)
    {
        if (Avatar != null)
        {
            if (MiAvatarSyncController == Avatar)
            {
                MiAvatarSyncController = null;
            }
            Avatares.Remove(Avatar);
            GameObject.Destroy(Avatar.gameObject);
            NetworkController.RemoveAvatar(Avatar.IDusuario);
        }
    }

    /// <summary>
    /// Creates a remote avatar when the server asks for one. An existing avatar with the same URL
    /// is kept and its transform returned; a different URL destroys it and builds a new one. The
    /// new object is registered as pending before loading starts, placed from the message's
    /// transform data at unit scale, and its load reports to TMP_OtroAvatarCargado or
    /// TMP_OtroAvatarErrorcarga.
    /// </summary>
    private Transform NetworkController_CrearAvatarOrdenadoPorServidor(long IDusuario, string Nombrejugador, NetCargarNuevoAvatarMensaje NCNA)
    {
        AvatarBaseController Encontrado = Avatares.Find(q => q.IDusuario == IDusuario);

        if (Encontrado == null || (Encontrado != null && Encontrado.AvatarURL != NCNA.AvatarURL))
        {
            if (Encontrado != null) { DestruirAvatar(Encontrado); }

            GameObject Avatar = Instantiate(ObjetosObligatorios.AvatarItemPrefab.gameObject);
            Avatar.name = "Avatar_" + Nombrejugador;
            Avatar.SetActive(true);
            AvataresPendientesCarga AvatarPendiente = new AvataresPendientesCarga(Avatar, IDusuario, Nombrejugador, NCNA);
            // Adding to the pending list also sets the local avatar's all-loaded flag to false.
            AvataresPendientesAdd(AvatarPendiente);

            NCNA.TransformadaData.ToTransform(Avatar.transform);
            Avatar.transform.localScale = Vector3.one;


            // AvataresPendientesAdd has just stored this id, so the lookup finds the entry it
            // placed.
            int indice = AvataresPendientes.FindIndex(q => q.IDusuario == IDusuario);
            if (indice != -1)
            {
                AvataresPendientesCarga Pendiente = AvataresPendientes[indice];
                // The handlers are attached before the load call, so they are in place when the
                // load reports back.
                AvatarReadyPlayerMeController Controller = Pendiente.GO.AddComponentSiNoExiste<AvatarReadyPlayerMeController>();
                Controller.AvatarCargado += TMP_OtroAvatarCargado;
                Controller.AvatarErrorcarga += TMP_OtroAvatarErrorcarga;
                Pendiente.Nombrejugador = NCNA.NombreJugador;
                Controller.CargarAvatarReadyPlayerMe(ObjetosObligatorios, Pendiente.IDusuario, NCNA.AvatarURL
                    , Pendiente.NCNA.TransformadaData.LocalPosition, Pendiente.NCNA.TransformadaData.LocalRotation, Pendiente.Nombrejugador, Pendiente.NCNA, SeleccionarArmasPrefab());

            }
            return Avatar.transform;
        }
        return Encontrado.transform;
    }

    public void Hide()
    {
        NetworkController.gameObject.SetActive(false);
    }

    /// <summary>
    /// Picks WeaponsPrefabs only for the Pegi18 rating with PaintBall off. Any other combination
    /// gets WeaponsPrefabsPaintBall.
    /// </summary>
    GameObject SeleccionarArmasPrefab()
    {
        OpcionesJuego opcionesJuego = HelperCache.GameOptions;
        if (opcionesJuego.Pegi == PegiType.Pegi18 && !opcionesJuego.PaintBall)
        {
            return WeaponsPrefabs;
        }
        else
        {
            return WeaponsPrefabsPaintBall;
        }
    }

    /// <summary>
    /// Handles only remote avatars; a load reported for the local avatar is ignored here. It sets
    /// the ground layer, moves the avatar to GizmoPlayerObjeto, adds a third-person shooting
    /// controller that uses the explosion system, starts syncing, and registers the avatar, which
    /// removes it from the pending list.
    /// </summary>
    private void TMP_OtroAvatarCargado(AvatarBaseController Avatar)
    {

        if (!Avatar.SoyYo)
        {

            Avatar.TPCMotor.groundLayer = ObjetosObligatorios.groundLayerTPMOtor;
            Avatar.AvatarObject.transform.position = GizmoPlayerObjeto.transform.position;
            Avatar.AvatarObject.transform.rotation = GizmoPlayerObjeto.transform.rotation;
            DisparosControllerThirdPerson Disp = Avatar.AvatarObject.AddComponentSiNoExiste<DisparosControllerThirdPerson>();
            Disp.Init(ExplosionesSystem);


            Avatar.InitsyncAvatar();
            RegistrarAvatar(Avatar);
        }
    }

    /// <summary>
    /// Retries a failed ReadyPlayerMe load only when HelperNetWork has no avatar for that user yet.
    /// Other avatar types are only logged.
    /// </summary>
    private void TMP_OtroAvatarErrorcarga(AvatarBaseController Avatar, string error)
    {
        Debug.LogError("Error al cargar avatar:" + error);
        switch (Avatar.Tipo)
        {
            case TiposDeAvatares.ReadyPlayerMe:
                if (HelperNetWork.DameAvatar(Avatar.IDusuario, false) == null)
                {
                    ((AvatarReadyPlayerMeController)Avatar).CargarAvatar();
                }
                else
                {
                    Debug.LogError("TMP_AvatarErrorCarga pero el Avatar ya estaba cargado: " + error);
                }
                break;
            case TiposDeAvatares.Reyes:
                break;
            default:
                break;
        }



    }


    /// <summary>
    /// Creates the local avatar from the login URL when HelperNetWork.AvatarURL is not empty. The
    /// argument decides whether load failures are retried.
    /// </summary>
    public void CrearAvatarFromLogin(bool Reintentar)
    {
        AwakeINT();
        ReintentarCarga = Reintentar;
        if (HelperNetWork.AvatarURL != "")
        {
            NetworkController_CrearMiAvatar(HelperNetWork.IDUsuario);
        }
    }

    /// <summary>
    /// Loads a new URL with retries off and the account flag set, so the current avatar is hidden,
    /// not destroyed, until the new one loads.
    /// </summary>
    public void CrearAvatarFromURL(string NewURL)
    {
        AwakeINT();
        ReintentarCarga = false;
        if (NewURL != "")
        {
            NetworkController_CrearMiAvatar(HelperNetWork.IDUsuario, NewURL, true);
        }
    }

    public Transform NetworkController_CrearMiAvatar(long IDusuario)
    {

        return NetworkController_CrearMiAvatar(IDusuario, "", false);
    }

    /// <summary>
    /// An empty NewURL falls back to Ologin.URLAvatar. If the local avatar already uses that URL,
    /// CargadoAvatarOK is raised and its transform returned. Otherwise the old avatar is destroyed,
    /// or hidden and kept in AvatarActual when the change comes from the user account, and a new
    /// object loads at the configured start position and rotation.
    /// </summary>
    public Transform NetworkController_CrearMiAvatar(long IDusuario, string NewURL, bool FromUserAccount)
    {
        string URL = NewURL == "" ? Ologin.URLAvatar : NewURL;
        if (MiAvatarSyncController == null || (MiAvatarSyncController != null && MiAvatarSyncController.AvatarURL != URL))
        {
            CargandoMiAvatar = true;
            if (MiAvatarSyncController != null)
            {
                if (!FromUserAccount)
                {
                    DestruirAvatar(MiAvatarSyncController);
                }
                else
                {
                    AvatarActual = MiAvatarSyncController;
                    AvatarActual.Hide();
                }
            }

            GameObject Avatar = Instantiate(ObjetosObligatorios.AvatarItemPrefab.gameObject);
            Avatar.name = "Avatar_" + Ologin.NombrePublico;
            Avatar.SetActive(true);

            AvatarReadyPlayerMeController Controller = Avatar.AddComponentSiNoExiste<AvatarReadyPlayerMeController>();
            TransformNetSyncPTW_Data Transformada = new TransformNetSyncPTW_Data(ObjetosObligatorios.PosicionInicialAvatar, ObjetosObligatorios.RotacionInicialAvatar, IDusuario);
            // The load message is built locally, with the audio distances from Ologin, instead of
            // being received from the server.
            NetCargarNuevoAvatarMensaje NCNA = new NetCargarNuevoAvatarMensaje(IDusuario, Ologin.NombrePublico, Transformada, Ologin.AudioMinDistance, Ologin.AudioMaxDistance, URL);
            Controller.CargarAvatarReadyPlayerMe(ObjetosObligatorios, IDusuario, URL, ObjetosObligatorios.PosicionInicialAvatar, ObjetosObligatorios.RotacionInicialAvatar, HelperNetWork.NombreJugador, NCNA, SeleccionarArmasPrefab());
            Controller.AvatarCargado += TMP_MiAvatarCargado;
            Controller.AvatarErrorcarga += TMP_MiAvatarErrorcarga;

            Avatar.transform.position = ObjetosObligatorios.PosicionInicialAvatar;
            Avatar.transform.eulerAngles = ObjetosObligatorios.RotacionInicialAvatar;
            // The static AvatarBaseController.MiAvatar points at the new controller before its
            // model has finished loading.
            AvatarBaseController.MiAvatar = Controller;

            return Avatar.transform;
        }
        CargadoAvatarOK?.Invoke(MiAvatarSyncController);
        return MiAvatarSyncController.transform;
    }

    /// <summary>
    /// Registers sync and mono on either kind of avatar and switches its audio listener off. The
    /// local avatar becomes MiAvatarSyncController, raises MiAvatarActivarAudioListener and
    /// forwards its outgoing messages; a remote avatar is added to Avatares or replaces its
    /// existing entry. In both cases the pending entry is removed last.
    /// </summary>
    public void RegistrarAvatar(AvatarBaseController Avatar)
    {
        Avatar.AvatarSyncPTWController.RegistrarAvatar();

        if (Avatar.SoyYo)
        {
            Avatar.RegistrarMono();
            MiAvatarSyncController = Avatar;

            Avatar.ActivarAudioListener(false);
            MiAvatarActivarAudioListener?.Invoke();

            Avatar.MandarMensaje += Avatar_MandarMensaje;
        }
        else
        {
            Avatar.RegistrarMono();
            Avatar.ActivarAudioListener(false);


            int Index = Avatares.FindIndex(q => q.IDusuario == Avatar.IDusuario);
            if (Index == -1)
            {
                Avatares.Add(Avatar);
            }
            else
            {
                Avatares[Index] = Avatar;
            }
        }
        AvataresPendientesRemove(Avatar);
    }

    /// <summary>
    /// Once nothing is pending, marks the local avatar as having every avatar loaded. It never sets
    /// the flag back to false; AvataresPendientesAdd does that.
    /// </summary>
    public void UpdateTodoslosAvataresCargados()
    {
        if (AvataresPendientes.Count == 0 && MiAvatarSyncController != null)
        {
            MiAvatarSyncController.CargadosTodoslosAvatares = true;
        }
    }
    /// <summary>
    /// Removes the user's pending entry and refreshes the local all-loaded flag. It then applies
    /// and deletes any state that arrived before this avatar existed. Example: a value of 1 stored
    /// by ActualizarEstadodeAvatar for user 42 becomes CargadosTodoslosAvatares = true on that
    /// avatar here.
    /// </summary>
    void AvataresPendientesRemove(AvatarBaseController Avatar)
    {
        long IDusuario = Avatar.IDusuario;
        AvataresPendientesCarga Encontrado = AvataresPendientes.Find(q => q.IDusuario == IDusuario);
        AvataresPendientes.Remove(Encontrado);
        UpdateTodoslosAvataresCargados();
        AvatarEstadoPendiente AvatarEstado;
        int indice = AvataresEstadosPendiente.FindIndex(q => q.IDusuario == IDusuario);
        if (indice != -1)
        {
            AvatarEstado = AvataresEstadosPendiente[indice];
            Avatar.CargadosTodoslosAvatares = AvatarEstado.CargadosTodoslosAvatares;
            AvataresEstadosPendiente.RemoveAll(q => q.IDusuario == IDusuario);
        }

    }

    /// <summary>
    /// Keeps one entry per IDusuario: a repeated id replaces the older entry.
    /// </summary>
    void AvataresPendientesAdd(AvataresPendientesCarga Pendiente)
    {
        int indice = AvataresPendientes.FindIndex(q => q.IDusuario == Pendiente.IDusuario);
        if (indice == -1)
        {
            AvataresPendientes.Add(Pendiente);
        }
        else
        {
            AvataresPendientes[indice] = Pendiente;
        }
        // When MiAvatarSyncController is set, any new pending avatar marks the local
        // user as not having every avatar loaded.
        if (MiAvatarSyncController != null) { MiAvatarSyncController.CargadosTodoslosAvatares = false; }
    }

    private void Avatar_MandarMensaje(AvatarBaseController Avatar, MensajeSIXBase Mensaje, CanalComunicacion Canal, TipoDatagrama TipoDatagrama, long IDusuarioDestino)
    {
        GestionarMensajesMetaverso.SendMensaje(Mensaje, Canal, TipoDatagrama, IDusuarioDestino);
    }

    /// <summary>
    /// Completes local avatar setup. It sets the camera target, registers the avatar, adds helper
    /// components, sets health to 100, adds footstep and VR anchor children, places the avatar at
    /// GizmoPlayerObjeto and publishes its collider, transforms and health slider to HelperNetWork.
    /// CargandoMiAvatar is cleared and CargadoAvatarOK raised only if every earlier step succeeds;
    /// an exception is logged and skips the rest. The previous avatar kept in AvatarActual is
    /// destroyed after the new one is announced.
    /// </summary>
    private void TMP_MiAvatarCargado(AvatarBaseController Avatar)
    {
        try
        {
            Cancel = true;
            float Mindistance = 0;
            float Maxdistance = 0;

            ObjetosObligatorios.TPCamara.SetMainTarget(Avatar.AvatarObject.transform);
            RegistrarAvatar(Avatar);
            HelperNetWork.GetAudio3D(ref Mindistance, ref Maxdistance);

            PlayerTransformsUtiles PlayerTransformsUtiles = Avatar.AvatarObject.AddComponentSiNoExiste<PlayerTransformsUtiles>();
            PlayerTransformsUtiles.FromAvatarBaseController(Avatar);
            PlayerTransformsUtiles.CrearCollidersEditMode();
            Avatar.AvatarObject.GetComponentInChildren<TPCharacter>(true).GetCharacteMotor().groundLayer = ObjetosObligatorios.groundLayerTPMOtor;
            Avatar.AvatarObject.AddComponentSiNoExiste<CharacterHealth>();
            var footstepObject = new GameObject("FootStepSound");
            footstepObject.AddComponentSiNoExiste<TPFootstepsSoundSystem>();
            footstepObject.gameObject.transform.SetParent(Avatar.AvatarObject.transform);

            CharacterHealth ch = Avatar.AvatarObject.AddComponentSiNoExiste<CharacterHealth>();
            ch.Health = 100; ch.startHealth = 100;
            Avatar.AvatarObject.AddComponentSiNoExiste<DisparosControllerThirdPerson>();
            GameObject AnchorVRGo = new GameObject("AnchorVR_PTW");
            AnchorVRGo.AddComponent<AnchorVR_PTW>();
            AnchorVRGo.transform.SetParent(Avatar.AvatarObject.transform);

            SetAvatar?.Invoke(Avatar);
            Avatar.AvatarObject.transform.position = GizmoPlayerObjeto.transform.position;
            Avatar.AvatarObject.transform.rotation = GizmoPlayerObjeto.transform.rotation;

            HelperNetWork.MiAvatarCollider = Avatar.GetComponentInChildren<CapsuleCollider>(true);
            HelperNetWork.MiAvatarTransform = Avatar.AvatarObject.transform;
            HelperNetWork.MiAvatarCabezaTransform = Avatar.Cabeza;
            HelperNetWork.Vida = Avatar.GetComponentInChildren<CanvasAvatarItemController>(true).SliderVida;
            CargandoMiAvatar = false;
            CargadoAvatarOK?.Invoke(Avatar);

            if (AvatarActual != null)
            {
                DestruirAvatar(AvatarActual);
                AvatarActual = null;
            }
            Cancel = false;
        }
        catch (Exception E)
        {
            DebugPTW.logError("Error en TMP_MiAvatarCargado: " + E.Message);
        }
        Cancel = false;

    }


    /// <summary>
    /// With retries on, a ReadyPlayerMe avatar reloads itself and other types do nothing. With
    /// retries off, the failing URL goes to ErrorAlCargarAvatar and any hidden previous avatar is
    /// shown again; AvatarActual stays set.
    /// </summary>
    private void TMP_MiAvatarErrorcarga(AvatarBaseController Avatar, string error)
    {
        if (ReintentarCarga)
        {
            Debug.LogError("Error al cargar avatar, REINTENTANDO:" + error);
            switch (Avatar.Tipo)
            {
                case TiposDeAvatares.ReadyPlayerMe:
                    ((AvatarReadyPlayerMeController)Avatar).CargarAvatar();
                    break;
                case TiposDeAvatares.Reyes:
                    break;
                default:
                    break;
            }
        }
        else
        {
            ErrorAlCargarAvatar?.Invoke(Avatar.AvatarURL);
            if (AvatarActual != null)
            {
                AvatarActual.Show();
            }
        }

    }
    /// <summary>
    /// Calls UpdatePTW on each remote avatar every frame. The local avatar is not in Avatares, so
    /// it is not updated here.
    /// </summary>
    private void Update()
    {
        int ALadd = Avatares.Count;
        for (int i = 0; i < ALadd; i++)
        {
            Avatares[i].UpdatePTW();
        }
    }

    /// <summary>
    /// Checks the local avatar first, then the remote ones by IDusuario, and returns null when
    /// neither matches. MiAvatarSyncController must be set, because its IDusuario is read before
    /// any null check.
    /// </summary>
    internal AvatarBaseController DameAvatar(long idusuario)
    {
        if (MiAvatarSyncController.IDusuario == idusuario)
        {
            return MiAvatarSyncController;
        }
        else
        {
            int indice = Avatares.FindIndex(q => q.IDusuario == idusuario);
            if (indice != -1)
            {
                return Avatares[indice];
            }            
        }
        return null;
    }

    /// <summary>
    /// Copies the erase flag from MetaversoINK to the shared brush. In multicolor mode the hue
    /// cycles with the frame count at full saturation and value: frame 90 gives hue 0.25 and frame
    /// 720 gives hue 0. MetaversoINK.Alpha is then applied. In single-colour mode only HDR is set
    /// and the colour is left unchanged.
    /// </summary>
    private void ColorArma()
    {
        var brush = INKCanvasPTW.brushItem;
        brush.erase = MetaversoINK.Erase;


        if (brush.erase == false)
        {        
            if (MetaversoINK.multicolor == true)
            {
                brush.Color = Color.HSVToRGB((Time.frameCount % 360) / 360.0f, 1, 1);
                brush.Color = new Color(brush.Color.r, brush.Color.g, brush.Color.b, MetaversoINK.Alpha);
                brush.HDR = MetaversoINK.HDR;
            }
            else
            {
                brush.HDR = MetaversoINK.HDR;
            }
        }
        else 
        {
            // Erasing uses a fixed light blue at 75% alpha, whatever the ink settings.
            brush.Color = new Color(0.5f, 0.5f, 1, 0.75f);
            brush.HDR = MetaversoINK.HDR;
        }
    }

}
