/*
 * Drives the lobby window: it reserves UDP ports on the router, registers a new lobby with the web
 * server, starts the network controller as host or client, and turns that controller's connection
 * events into panels and message boxes. Hosting runs CrearLobby, then ConfigurarRouter_Click, then
 * ConfigurarRouterMonoNat and the OpenPorts callbacks, then CrearLobbyINT, CreadoLobbyOK and
 * CrearLobbyFromDatosdeConexion. Joining runs UnirsePrivateLobby, then UnirsePrivateLobby_OK,
 * ClientStart and ConectarseaLobby. PuertoBase, NumeroPuertos, AbriendoPuertos and
 * VecesErrorServidorPuerto are shared by these paths and by the error handlers. Controller event
 * handlers are attached only once, guarded by two boolean flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using PorralCore;
using TMPro;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Unity.Networking.Transport;
/// <summary>
/// Esta clase está asociada al uso y administración del Lobby, que es la recepción de visitantes y la creación del Metaverso.
/// Esta clase está relacionada con el objeto Puertos del prefab Lobby. 
/// </summary>
[RequireComponent(typeof(NetworkControllerPTW))]
[DisallowMultipleComponent]

public class LobbyManagerPTW : MonoBehaviour
{
    /// <summary>
    /// Role passed to the network controller when a lobby is created from server data in
    /// CrearLobbyFromDatosdeConexion; joining always uses Cliente instead.
    /// </summary>
    public TipoNetCoreConexion TipoNetCoreConexion = TipoNetCoreConexion.Host;

    public OpenPorts OpenPorts;
    /// <summary>
    /// Read from the current login item and sent as field ID0 when a lobby is registered in
    /// CrearLobbyINT.
    /// </summary>
    public string IDISix1
    {
        get
        {
            return Ologin.RecienteItem_Data.IDSix1;
        }
    }
    /// <summary>
    /// Sent as field ID1 in CrearLobbyINT; SetIDSIXIDCreador below writes both values into the same
    /// login item these getters read.
    /// </summary>
    public string IDCreadorSIX
    {
        get
        {
            return Ologin.RecienteItem_Data.IDusuario;
        }
    }
    public void SetIDSIXIDCreador(string IDCreador, string IDsix)
    {
        Ologin.RecienteItem_Data.IDusuario = IDCreador;
        Ologin.RecienteItem_Data.IDSix1 = IDsix;
    }
    public GameObject PanelConfigurandoPuertos;
    public Slider ProgresoConfigurarRouter;
    public TextMeshProUGUI ConfigurandoRouterCaption;
    /// <summary>
    /// Set the first time a lobby is created so the server-side handlers are not subscribed again
    /// on a second creation, which would run each handler twice.
    /// </summary>
    public bool NetworkControllerMIMENIXAsociadosEventos = false;
    public bool ReabrirPuertos;
    /// <summary>
    /// Once true, Update copies the caption and progress values below into the slider and label
    /// every frame.
    /// </summary>
    private bool ConfigurandoRouter = false;
    private string ConfigurandoRouterCaptionSTR = "";
    private int ProgresoConfigurarRouterINT = 0;

    public PanelMicroController PanelMicro;//Panel Propiedad Gestionar Microfono.
    public NetworkControllerPTW NetworkControllerMIMENIX;
    public GameObject ChekRouter;
    public LobbyConexion LobbyConexion;

    public long IDUsuarioCliente; //ID del registro del usuario en su dispositivo
    public TMP_InputField NombreJugador;
    public string localIP;
    public InputField IP;
    public TMP_InputField Port;

    public TMP_InputField IPManual;
    public TMP_InputField PortManual;

    public TMP_InputField IPManualServer;
    public TMP_InputField PortManualServer;

    public TMP_InputField TextLog;
    public TMP_InputField LobbyIDClient;
    public GameObject PanelCheckRouter;
    public TextMeshProUGUI PanelCheckRouterText;
    public GameObject PanelCheckClose;

    public LobbyOptionsConnectionController LobbyConnectOptions;


    public GameObject LobbyPanel;
    public GameObject LobbyPanelWaitConnection;

    public TextMeshProUGUI LobbyPanelWaitConnectionText;

    public GameObject OpenPortsBoton;
    public GameObject CloseBoton;

    public GameObject LobbyConnectOptionsButton;

    public PanelChatController ChatController;

    public bool NetworkControllerMIMENIXClienteAsociados;

    /// <summary>
    /// Devuelve  si ests conectado al Lobby o al metaverso ( Antiguo Engine ) , pero no si ests conectado al metaservidor del nuevo Metaverso.
    /// </summary>
    public bool ConectadoOK
    {
        get
        {
            return HelperNetWork.ConectadoaLobby_o_Metaverso;
        }
    }
    /// <summary>
    /// Ha llegado a la escena del metaverso.
    /// Se ha ejecutado el END en el Lobby.
    /// Se ha desactivado la escena de LOBBY.
    /// Se ha activado el PlayersManager.
    /// </summary>
    public void Init(string nombreJugador, long IDusuario, int port)
    {
        // The server port field starts from the controller's current port, while the Port field
        // takes the port argument; the two can therefore differ.
        PortManualServer.text = NetworkControllerMIMENIX.Port.ToString();
       

        this.NombreJugador.text = nombreJugador;
        this.IDUsuarioCliente = IDusuario;
        Port.text = port.ToString();


        // The microphone panel is initialised before AwakeINT so the controller starts with the
        // microphone list already prepared.
        PanelMicro.Init();
        NetworkControllerMIMENIX.AwakeINT();


        Show();



    }

    void Awake()
    {
        // Publishes the sync manager and chat controller through HelperNetWork; ConfigurarRouter
        // code later reads the channel count back from HelperNetWork.NetworkSyncManagerPTW.
        HelperNetWork.NetworkSyncManagerPTW = NetworkControllerMIMENIX.NetworkSyncManagerPTW;
        // A microphone change in the panel is forwarded to the controller through
        // PanelMicro_MicrofonoCambiado, with its force flag passed unchanged.
        PanelMicro.MicrofonoCambiado += PanelMicro_MicrofonoCambiado;
        HelperNetWork.ChatController = ChatController;
        ToForm();
    }
    public void AbrirSIXPP_Click()
    {
        HelperNetWork.AbrirSIXPPFromOpcionesLobby_RaiseEvent();
    }
    private void PanelMicro_MicrofonoCambiado(string NombreNuevoMicrofono, bool obligar)
    {
        NetworkControllerMIMENIX.InitMicrofono(NombreNuevoMicrofono, obligar);
    }
    public void Cerrar_Click()
    {
        Hide();
    }
    /// <summary>
    /// Ocultar la ventana del lobby
    /// </summary>
    public void Hide()
    {

        // HideEvent is raised before any panel is deactivated, so listeners still see the lobby in
        // its visible state.
        HideEvent?.Invoke();
        LobbyPanel.gameObject.SetActive(false);
        LobbyPanelWaitConnection.SetActive(false);
        PanelCheckClose.SetActive(false);
        LobbyConnectOptions.Hide();

    }
    /// <summary>
    /// Mostrar la ventana del lobby
    /// </summary>
    public void Show()
    {
        // The whole component object is activated too, because Servidor_ConexionAceptada can leave
        // it disabled.
        gameObject.SetActive(true);
        LobbyPanel.gameObject.SetActive(true);
    }
    /// <summary>
    /// Envia los datos a la interfaz del Lobby
    /// </summary>
    public void ToForm()
    {
        Port.text = NetworkControllerMIMENIX.Port.ToString();
        // Fills the server IP field with whatever GetExternalIP returns; Make_Host later announces
        // this text as the host IP.
        IPManualServer.text = GetExternalIP();
        PortManualServer.text = NetworkControllerMIMENIX.Port.ToString();
    }

    public string GetExternalIP()
    {
        return "MiIP";
    }
    public void ToData()
    {
    }
    #region Eventos del formulario
    public void MakeMiniGame_Click()
    {
        MakeMiniGameClick(true);
    }
    /// <summary>
    /// Lanza el nuevo metaverso o el minijuego dependiendo de USAR METAASERVIDOR
    /// </summary>
    public void MakeMiniGameClick(bool HagoYoElMinijuego)
    {
        // Only raises the event; the flag tells listeners whether this side builds the minigame,
        // and MakeMiniGame_Click always passes true.
        MakeminiGame?.Invoke(HagoYoElMinijuego);
    }
    /// <summary>
    /// Boton de Opciones de Conexin pulsado, abre el panel de opciones de conexin.
    /// </summary>
    public void LobbyConnectOptionsButton_Click()
    {
        // The options panel is opened in server or client mode according to the controller's role,
        // together with the current LobbyConexion, which may still be the inspector value or the
        // last parsed reply.
        if (NetworkControllerMIMENIX.IsServer)
        {
            LobbyConnectOptions.Init(true, LobbyConexion);
        }
        else
        {
            LobbyConnectOptions.Init(false, LobbyConexion);
        }
    }



    /// <summary>
    /// Boton de desconectar
    /// </summary>
    public void Disconnect_Click()
    {
        // The click itself closes nothing; it only raises BeforeDesconectarEvent.
        BeforeDesconectarEvent?.Invoke();
    }
    public void Desconectar()
    {
        // Closes the lobby through the controller registered in HelperNetWork, and hides the
        // options button so it cannot reopen options for a closed connection.
        HelperNetWork.NetworkControllerPTW.CloseLobby();
        LobbyConnectOptionsButton.SetActive(false);
        Hide();
    }
    public void CancelDesconectar()
    {
        Hide();
    }
    /// <summary>
    /// Boton de cerrar que est situado en el men de Opciones de conexin ( LonnyConnectOptions )
    /// </summary>
    public void LobbyConnectOptionsButtonClose_Click()
    {
        LobbyConnectOptions.Hide();
    }
    public void Make_Host()
    {
        // The IP announced to the server comes from the manual server field; MakeLocalHost instead
        // announces the loopback address, which only clients on the same machine can reach.
        NetworkControllerMIMENIX.IPtoConnectClient = IPManualServer.text;
        CrearLobby();
    }
    public void MakeLocalHost()
    {
        NetworkControllerMIMENIX.IPtoConnectClient = "127.0.0.1";
        CrearLobby();
    }
    /// <summary>
    /// Counts port errors since the last CrearLobby; NetworkControllerMIMENIX_ServidorErrorPuerto
    /// retries the port mapping while it is 0 or 1 and shows the router message once it reaches 2.
    /// </summary>
    private int VecesErrorServidorPuerto = 0;
    public void CrearLobby()
    {
        // Resetting here gives every new creation attempt its two automatic port retries again.
        VecesErrorServidorPuerto = 0;
        ConfigurarRouter_Click(true);

    }
    public void LicenciaNat_Click()
    {
        // Shows the text asset named miniupnp from Resources in the log field and opens the router
        // check panel.
        TextLog.text = Resources.Load<TextAsset>("miniupnp").text;
        ChekRouter.SetActive(true);
    }
    /// <summary>
    /// Configura el router con upnpc: borra cada puerto y después los añade todos en una sola orden.
    /// </summary>
    public IEnumerator ConfigurarRouterTelsanexOLD(bool ReabrirPuertos)
    {
        // Two end-of-frame waits let the panel and caption changes render before the port commands
        // start.
        TextLog.text = "";
        ChekRouter.SetActive(false);
        PanelCheckRouter.SetActive(true);
        PanelCheckClose.SetActive(false);
        PanelCheckRouterText.text = "Configuring Router's Port Forwardring";
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (ReabrirPuertos)
        {
            Process p = null;
            // The executable lives in streaming assets and is started with a backslash path.
            string PathExe = Application.streamingAssetsPath + "\\upnpc.exe";
            int NumeroCanales = HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.NumeroCanales;

            // First pass deletes an existing UDP mapping for every channel port; with base 7777
            // and 3 channels it runs -d 7777 udp, -d 7778 udp and -d 7779 udp.
            for (int i = 0; i < NumeroCanales; i++)
            {
                using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, 0))
                {
                    // Connecting a datagram socket sends nothing, but makes the operating system
                    // pick the outgoing interface, whose address is stored in localIP.
                    s.Connect("8.8.8.8", 65530);
                    IPEndPoint endPoint = s.LocalEndPoint as IPEndPoint;
                    localIP = endPoint.Address.ToString();
                }

                // The process is started on a worker task, and the coroutine polls IsCompleted
                // once per frame so the frame loop keeps running; the task ends once the process
                // has started, not when it exits.
                var t = Task.Run(async () =>
                {
                    p = new Process();
                    p.StartInfo.FileName = PathExe;
                    p.StartInfo.Arguments = "-d " + (StringExtensions.ToINT(PortManualServer.text) + i).ToString() + " udp";
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();
                });
                while (!t.IsCompleted)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            string log = "";
            string Puertos = "";
            // Builds one argument string for every port, each as external port, internal port and
            // protocol; for base 7777 and 2 channels it gives 7777 7777 udp 7778 7778 udp.
            for (int i = 0; i < NumeroCanales; i++)
            {
                Puertos = Puertos + (StringExtensions.ToINT(PortManualServer.text) + i).ToString() + " " + (StringExtensions.ToINT(PortManualServer.text) + i).ToString() + " udp ";
            }

            var tarea = Task.Run(async () =>
            {
                p = new Process();
                p.StartInfo.FileName = PathExe;
                p.StartInfo.Arguments = "-e SIX3D -r " + Puertos;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.Start();
            });
            while (!tarea.IsCompleted)
            {
                yield return new WaitForEndOfFrame();
            }

            // Reads the output of the last started process; ReadToEnd blocks until that process
            // closes its output stream.
            log += p.StandardOutput.ReadToEnd();
            // Any output containing failed is treated as a router error and shown in the log
            // instead of registering the lobby.
            if (log.Contains("failed"))
            {
                PanelCheckRouter.SetActive(false);
                ChekRouter.SetActive(true);
                TextLog.text = log;
            }
            else
            {
                CrearLobbyINT();
            }
            TextLog.text = "";
        }
        else
        {
            CrearLobbyINT();
        }
    }
    /// <summary>
    /// No se usa, porque eso de montar comandos de terminal son una lata. 
    /// Hay que asegurarse de que el router no interfiera en la conexin UPD
    /// </summary>
    public IEnumerator ConfigurarRouterTelsanexOLD1(bool ReabrirPuertos)
    {
       
        // The flag is set before anything else, so ConfigurarRouter_Click ignores new requests
        // while this coroutine runs.
        AbriendoPuertos = ReabrirPuertos;
        yield return MultiHiloPTW.JumpToUnity;

        PanelConfigurandoPuertos.SetActive(false);
        ConfigurandoRouter = true;
        TextLog.text = "";
        string log = "";




        ChekRouter.SetActive(false);
        PanelCheckRouter.SetActive(true);
        PanelCheckClose.SetActive(false);
        PanelCheckRouterText.text = "Configuring Router's Port Forwardring";


        string PathExe = Application.streamingAssetsPath + "\\upnpc.exe";


        // One UDP port is mapped per network channel, starting at the port typed in the server
        // port field.
        NumeroPuertos = HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.NumeroCanales;

        PuertoBase = StringExtensions.ToINT(PortManualServer.text);
        bool Error = false;

        //Como esto es por algún motivo UPD, cada puerto hay que abrirlo dos veces primero se borran todos los puertos.
        //Además como es UDP abrir los puertos muchas veces seguidas no es fiable por la fperdida de paquetes.

        Process p = null;

        if (ReabrirPuertos)
        {
            AbriendoPuertos = true;
            PanelConfigurandoPuertos.SetActive(true);
            yield return MultiHiloPTW.JumpBack;
            //Abrir una sola vez cada puerto

            for (int i = 0; i < NumeroPuertos; i++)
            {

                {
                    ConfigurandoRouterCaptionSTR = "Step 1/2 Configuring Port  " + PuertoBase.ToString();
                    ProgresoConfigurarRouterINT = i;


                    using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, 0))
                    {
                        s.Connect("8.8.8.8", 65530);
                        IPEndPoint endPoint = s.LocalEndPoint as IPEndPoint;
                        localIP = endPoint.Address.ToString();
                    }

                    // The lambda captures the loop variable i; this is correct because the
                    // coroutine waits for the task to finish before the loop moves on.
                    var t = Task.Run(async () =>
                    {

                        p = new Process();
                        p.StartInfo.FileName = PathExe;
                        p.StartInfo.Arguments = "-d " + (PuertoBase + i).ToString() + " udp";

                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.CreateNoWindow = true;
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.Start();
                    });
                    while (!t.IsCompleted)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                };

            }


            // Second pass adds one mapping per port to the local IP found above; for base 7777 the
            // first call is -a localIP 7777 7777 udp.
            for (int i = 0; i < NumeroPuertos; i++)
            {
                var t = Task.Run(async () =>
                {
                    // The caption and progress value are written from the worker task and only
                    // shown by Update on the main thread.
                    ConfigurandoRouterCaptionSTR = "Step 2/2 Configuring Port " + PuertoBase.ToString();
                    ProgresoConfigurarRouterINT = i;

                    p = new Process();
                    p.StartInfo.FileName = PathExe;
                    p.StartInfo.Arguments = "-e SIX3D -a " + localIP + " " + (PuertoBase + i).ToString() + " " + (PuertoBase + i).ToString() + " udp";

                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.Start();
                });

                while (!t.IsCompleted)
                {
                    yield return new WaitForEndOfFrame();
                }

                // PuertoBase advances with each mapped port, so after this loop it holds base plus
                // the number of ports processed.
                PuertoBase++;




                // Output is accumulated over every port, and the loop stops at the first output
                // containing failed, leaving later ports unmapped.
                log += p.StandardOutput.ReadToEnd();
                Error = log.Contains("failed");
                if (Error)
                {
                    break;
                }
            }






            yield return MultiHiloPTW.JumpToUnity;
            if (Error)
            {
                PanelCheckRouter.SetActive(false);
                ChekRouter.SetActive(true);
                TextLog.text = log;

            }
            else
            {
                CrearLobbyINT();
            }

            TextLog.text = "";
        }
        else
        {
            yield return MultiHiloPTW.JumpToUnity;
            CrearLobbyINT();
        }
        AbriendoPuertos = false;

    }
    /// <summary>
    /// Shared by the port configuration, by Update for the progress bar, and by the router error
    /// message in NetworkControllerMIMENIX_ServidorErrorPuerto.
    /// </summary>
    int PuertoBase;
    int NumeroPuertos;

    public void ConfigurarRouterMonoNat(bool ReabrirPuertos)
    {
        // AbriendoPuertos blocks ConfigurarRouter_Click from starting again while a mapping is
        // running. It is cleared on timeout and when the lobby-creation request ends, by its reply
        // or by a failure to reach the web server.
        AbriendoPuertos = ReabrirPuertos;

        PanelConfigurandoPuertos.SetActive(false);
        ConfigurandoRouter = true;
        TextLog.text = "";

        ChekRouter.SetActive(false);
        PanelCheckRouter.SetActive(true);
        PanelCheckClose.SetActive(false);
        PanelCheckRouterText.text = "Configuring Router's Port Forwardring";





        // The number of ports comes from the channel configuration of the sync manager that Awake
        // published in HelperNetWork.
        NumeroPuertos = HelperNetWork.NetworkSyncManagerPTW.CanalesConfig.NumeroCanales;

        // ToINT parses the field text; the resulting base port is the first of NumeroPuertos
        // consecutive ports.
        PuertoBase = StringExtensions.ToINT(PortManualServer.text);


        // When ServerArgumentos.Server is set, router mapping is skipped entirely and the lobby is
        // registered at once.
        if (ServerArgumentos.Server)
        {
            CrearLobbyINT();
        }
        else
        {
            // Only the base port is checked; if it is already open, every port is assumed usable
            // and no mapping is attempted.
            if (!OpenPorts.IsPortOpen(PuertoBase))
            {
                AbriendoPuertos = true;
                PanelConfigurandoPuertos.SetActive(true);
                // Asks OpenPorts to map NumeroPuertos ports from the base, passing 10 through
                // unchanged, with PuertoAbiertoOk for completion and PuertoAbiertoTimeOut for
                // timeout.
                OpenPorts.AbrirPuertos(PuertoBase, NumeroPuertos, 10, PuertoAbiertoOk, PuertoAbiertoTimeOut);

            }
            else
            {
                CrearLobbyINT();
            }
           
        }
     
    }

    private void PuertoAbiertoTimeOut(bool AbiertosPuertos, string OpenPortsText, string AllScreenLog_RTFText)
    {
        PanelCheckRouter.SetActive(false);
        ChekRouter.SetActive(true);
        string log;
        // The Spanish text is chosen when the current language code contains -ES, otherwise
        // English.
        if (Ologin.IdiomaActual.Contains("-ES"))
        {
            // The port range shown is the field text plus three; for 7777 it reads 7777:7780,
            // whatever the actual channel count is.
            log = string.Format("No se puede establecer conexión UDP con los puertos {0}, asegúrate de que tu router tiene activada la opción UPNP (Universal Plug & Play) y que tiene asignada una IP4. También debes permitir que tu programa Firewall no bloquee las conexiones UPD de SIX3D." +
            "Si tu router no es compatible UPNP, deberás configurar manualmente un Port Fordwaring de los puertos {0} por el protocolo UDP a tu dirección IP Local {1}.{2}Otra opción es que otra persona con un router compatible intente crear el Lobby y tu te podrás conectar a ése lobby.", PortManualServer.text + ":"+(PortManualServer.text.ToInt(0)+3).ToString(), DebugPort.LocalIP, System.Environment.NewLine);
        }
        else
        {
            log = string.Format("You can not establish UDP connection with the ports {0}, make sure that your router has the UPNP(Universal Plug &Play) option enabled and that it is assigned an IP4." +
            "You must also allow your Firewall program not to block SIX3D UPD connections." +
            "If your router does not support UPNP, you will need to manually configure a Port Fordwaring from the ports {0} by the UDP protocol to your Local IP address {1}.{2}Another option is for someone else with a compatible router to try to create the Lobby and you can connect to that lobby.", PortManualServer.text + ":" + (PortManualServer.text.ToInt(0) + 3).ToString(), DebugPort.LocalIP, System.Environment.NewLine);
        }
        
            // The explanation is followed by three blank lines and the text reported by OpenPorts.
            TextLog.text = log + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + OpenPortsText;
        // Clearing the flag lets the user start another mapping attempt with the open-ports
        // button.
        AbriendoPuertos = false;
    }

    private void PuertoAbiertoOk(bool AbiertosPuertos, string OpenPortsText, string AllScreenLog_RTFText)
    {
        // Completion with the flag false is handled exactly like a timeout, so both outcomes show
        // the same router help.
        if (AbiertosPuertos)
        {
            CrearLobbyINT();
        }
        else
        {
            PuertoAbiertoTimeOut(AbiertosPuertos, OpenPortsText, AllScreenLog_RTFText);
        }
        
    }

    /// <summary>
    /// Besides blocking re-entry in ConfigurarRouter_Click, it stops the port error handler from
    /// showing its router message while a mapping is still running.
    /// </summary>
    private bool AbriendoPuertos = false;
    public void CrearLobbyINT()
    {
        // The controller port is taken from the field before the request, so the posted Puerto is
        // the same value the mapping used.
        NetworkControllerMIMENIX.Port = PortManualServer.text.ToINT();

        PanelCheckRouter.SetActive(true);
        PanelCheckClose.SetActive(false);
        PanelCheckRouterText.text = "Creating Lobby";
        // Registers the lobby on the web server with the creator IDs, host user ID, announced IP
        // and port; the reply arrives in CreadoLobbyOK or CreadoLobbyErrorConexion.
        HTTPPTW htp = new HTTPPTW(HelperNetWork.ServidorURL + "/Formularios/Account/Lobby/CrearLobby.aspx");
        htp.AddField("ID0", IDISix1);
        htp.AddField("ID1", IDCreadorSIX);
        htp.AddField("IDrUsuarioHost", IDUsuarioCliente);
        htp.AddField("IP", NetworkControllerMIMENIX.IPtoConnectClient);
        htp.AddField("Puerto", NetworkControllerMIMENIX.Port);

        htp.Send(true, CreadoLobbyOK, CreadoLobbyErrorConexion, null);
    }

    private void CreadoLobbyErrorConexion(string result, HTTPPTW hTTPPTW)
    {
        // The close button is shown only here, so the user can dismiss the panel after a failed
        // request.
        PanelCheckRouter.SetActive(true);
        PanelCheckClose.SetActive(true);
        PanelCheckRouterText.text = "Can´t connect SIX3D server, check your internet Connection";
        AbriendoPuertos = false;
    }

    /// <summary>
    /// Se envia la informacin del servidor para que sera aadido al DDNS con el ID {IDISix1}
    /// </summary>
    private void CreadoLobbyOK(string result, HTTPPTW hTTPPTW)
    {
        // The previous LobbyConexion is replaced before parsing, even when the reply is not OK.
        LobbyConexion = new LobbyConexion();

        // A successful reply has the form OK#data, where data is Base64 text holding XML; it is
        // decoded and loaded into LobbyConexion.
        string[] datos = result.Split("#".ToCharArray());
        if (datos[0] == "OK")
        {
            string Decoded = datos[1].Decode64toString();
            
            LobbyConexion.FromXML(Decoded);
            // The lobby ID is converted to hexadecimal, shown in the client ID field and copied to
            // the clipboard, so it can be shared and typed back into UnirsePrivateLobby_Click.
            LobbyConexion.IDLobbyToHEX();
            LobbyIDClient.text = LobbyConexion.IDLobby_IDInstancia;
            //Copiamos al clipboard el Lobby HEX
            StringExtensions.CopyToClipboard(LobbyConexion.IDLobby_IDInstancia);


            // The controller is started with the port and IP from the server reply, not with the
            // values that were posted.
            CrearLobbyFromDatosdeConexion(LobbyConexion.Puerto.ToInt(), LobbyConexion.IP, NombreJugador.text, IDUsuarioCliente, PanelMicro.MicrofonoSeleccionado);
        }
        else
        {
            this.CreadoLobbyKO_Event?.Invoke();
        }
        // The check panel is hidden and the flag cleared on both OK and KO replies.
        PanelCheckRouter.SetActive(false);

        AbriendoPuertos = false;
    }
    public void CrearLobbyFromDatosdeConexion(int PuertoBase, string IP, string NombreJugador, long IDUsuarioCliente, string MicrofonoName)
    {
        if (!NetworkControllerMIMENIXAsociadosEventos)
        {
            NetworkControllerMIMENIXAsociadosEventos = true;
            NetworkControllerMIMENIX.ServidorConexionAceptada += Servidor_ConexionAceptada;
            NetworkControllerMIMENIX.ServidorPuertoEscuchando += Servidor_EscuchandoOK;
            // Port errors and send errors share one handler, so both count towards the retry
            // limit.
            NetworkControllerMIMENIX.ServidorErrorPuerto += NetworkControllerMIMENIX_ServidorErrorPuerto;
            NetworkControllerMIMENIX.ServidorErrorSend += NetworkControllerMIMENIX_ServidorErrorPuerto;
            NetworkControllerMIMENIX.SonidoGrabadoenDatagramas += NetworkControllerMIMENIX_SonidoGrabadoenDatagramas;

            NetworkControllerMIMENIX.ClosedLobbyEvent += NetworkControllerMIMENIX_CloseLobbyEvent;
        }

        // Init runs on every call, even when the handlers were already attached.
        NetworkControllerMIMENIX.Init(TipoNetCoreConexion, PuertoBase, IP, NombreJugador, IDUsuarioCliente, MicrofonoName);

        CreadoLobbyOK_Event?.Invoke();
    }

    private void NetworkControllerMIMENIX_CloseLobbyEvent()
    {
    }

    public void InputPTW_CursorVisibleChange(bool activo)
    {
        // The options button follows cursor visibility only while connected; otherwise it always
        // stays hidden.
        if (HelperNetWork.ConectadoaLobby_o_Metaverso)
        {
            LobbyConnectOptionsButton.SetActive(activo);
        }
        else
        {
            LobbyConnectOptionsButton.SetActive(false);
        }
    }

    /// <summary>
    /// 14/04/2023 Por ahora no se usa el sonido de Grabado de posicion, se usa el de conexión. 
    /// </summary>
    private void NetworkControllerMIMENIX_SonidoGrabadoenDatagramas(DatagramasPTW Datagramas)
    {
    }

    public void MeetingPoint_Click()
    {
        MeetingPointClick?.Invoke();
    }

    private void NetworkControllerMIMENIX_ServidorErrorPuerto(NetCoreBasePTW Core, CanalBase Canal, string mensaje, Unity.Networking.Transport.Error.StatusCode status)
    {

        // Errors after the connection is established are ignored here.
        if (!ConectadoOK)
        {
            {
                // Trace from CrearLobby: the first error raises the counter to 1 and retries, the
                // second raises it to 2 and retries, and any later error shows the router message
                // instead.
                if (VecesErrorServidorPuerto > 1) //Que no abra la consola de preguntas
                {
                    // While a mapping is in progress the message is suppressed so it does not
                    // cover the progress panel.
                    if (AbriendoPuertos == false)
                    {
                        // Shows the range as base and base plus NumeroPuertos; for base 7777 and 4
                        // ports the text is 7777:7781.
                        string PuertosSIX = PuertoBase.ToString() + ":" + (PuertoBase + NumeroPuertos).ToString() + " IP: " + localIP;
                        string Mensaje = System.String.Format("Make sure that SIX3D is not blocked by a FireWall program, and that your router has the UPNP option enabled. If your ruouter does not support this option, you must open the UPD Range ports {0} manually.", PuertosSIX);
                        HelperNetWork.MsgBox_Iniciar(null, "Router Error", Mensaje, MsgboxIcon.Error, MsgboxButtons.OK, "", "");

                        OpenPortsBoton.SetActive(true);
                        CloseBoton.SetActive(true);
                    }
                }
                else
                {
                    VecesErrorServidorPuerto++;
                    // The retry goes through ConfigurarRouter_Click, so it has no effect if a
                    // mapping is already running.
                    OpenRouterPorts_Click();
                }
            }
        }

    }

    private void Servidor_EscuchandoOK(NetCoreBasePTW Core, CanalBase Canal, string mensaje)
    {
        // Once the server is listening, the wait panel offers the open-ports button and hides the
        // close button; the port error handler shows both.
        LobbyPanelWaitConnectionText.text = "Click on 'Open Router`s Ports' for Try to open the ports of the Router. This action is performed the first time this computer creates a Lobby on this network. If this option fails, you must manually configure the ports on your router or enable your router's UPNP option";
        OpenPortsBoton.SetActive(true);
        CloseBoton.SetActive(false);
        LobbyPanelWaitConnection.SetActive(true);
    }


    public   void Close_click()
    {
        

        Hide();
    }

    /// <summary>
    /// Used for both the server's accepted connection and the client's; it closes the message box
    /// and lobby, then disables this component, which stops Update.
    /// </summary>
    private void Servidor_ConexionAceptada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c)
    {
        HelperNetWork.MsgBox_Hide();
        Hide();

        enabled = false;
    }




    /// <summary>
    /// Llamado cuando el cliente ya se ha conectado al servidor, entonces ocultar la interfaz del cliente ( El Lobby )
    /// </summary>
    void OnConnectedToServer()
    {
            Hide();
    }

    void Singleton_OnServerStarted()
    {


        Hide();
    }
    public void ConectManual_Click()
    {
    }
    public void ClientStart(LobbyConexion LobbyConexion)
    {
        // The lobby data has no metaverse data, so ConectarseaLobby treats it as a plain lobby
        // join.
        ConectarseaLobby(LobbyConexion.Puerto, LobbyConexion.IP, null, NombreJugador.text, IDUsuarioCliente, PanelMicro.MicrofonoSeleccionado);
    }

    /// <summary>
    /// 20/08/2022 Nuevo. Conectarse a un Lobby
    /// </summary>
    public void ConectarseaLobby(string Puerto, string IP, MeetusVerseData MeetusVerseData, string NombreJugador, long IDUsuarioCliente, string PanelMicroMicrofonoSeleccionado)
    {

        // The message box names the metaverse server ID when metaverse data is given, otherwise
        // the IP, followed by the port.
        HelperNetWork.MsgBox_Iniciar(null, "Join Lobby", "Conecting to Remote Server " + (MeetusVerseData != null ? MeetusVerseData.MetaversoInstanciaData.IDServidor.ToString() : IP) + "::" + Puerto + "."+ System.Environment.NewLine +" Please Wait...", MsgboxIcon.Info, MsgboxButtons.NoButton, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
        // FromMetaverse decides later how timeouts are handled and whether the lobby panel is
        // shown.
        HelperNetWork.FromMetaverse = MeetusVerseData != null;
        if (!NetworkControllerMIMENIXClienteAsociados)
        {
            // An undefined role becomes Cliente; a role set earlier is left as it was.
            if (NetworkControllerMIMENIX.ConectAs == TipoNetCoreConexion.Nodefinido)
            {
                NetworkControllerMIMENIX.ConectAs = TipoNetCoreConexion.Cliente;
            }
          // AwakeINT runs before the subscriptions below, which read the controller's Cliente
          // member.
          NetworkControllerMIMENIX.AwakeINT();


            NetworkControllerMIMENIX.Cliente.ConexionAceptada += Servidor_ConexionAceptada;
            NetworkControllerMIMENIX.Cliente.ConexionCerrada += Cliente_ConexionCerrada;
            NetworkControllerMIMENIX.Cliente.TimeOut += Cliente_TimeOut;
            


            NetworkControllerMIMENIXClienteAsociados = true;
        }
        
        Show();
        // The port string is parsed with ToInt before being passed to the controller.
        NetworkControllerMIMENIX.Init(TipoNetCoreConexion.Cliente, Puerto.ToInt(), IP, NombreJugador, IDUsuarioCliente, PanelMicroMicrofonoSeleccionado);

        // Joins started from the metaverse keep the lobby panel hidden, although Show has
        // activated the component.
        LobbyPanel.gameObject.SetActive(!HelperNetWork.FromMetaverse);
    }
    private void Cliente_TimeOut()
    {
        NetworkControllerMIMENIX.CloseLobby();
     
        // The Yes and No buttons call the methods named in the strings on this object, so renaming
        // TimeOutReconnectOK_MSG or ClientConexionTimeOutOK_MSG breaks these buttons.
        HelperNetWork.MsgBox_Iniciar(gameObject, "Join Lobby", "Connection TimeOut. Check internet connection. Do you want try reconnect?'", MsgboxIcon.Error, MsgboxButtons.Yes_No, "TimeOutReconnectOK_MSG", "ClientConexionTimeOutOK_MSG");
        // The cursor is released so the user can click the dialog buttons.
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
    public void TimeOutReconnectOK_MSG()
    {
        if (!HelperNetWork.FromMetaverse)
        {
            // A lobby reconnect repeats the join using the hexadecimal ID still held in the client
            // ID field; a metaverse reconnect is left to listeners of ReconectarMetaverso.
            UnirsePrivateLobby_Click();
        }
        else
        {
            ReconectarMetaverso?.Invoke();
        }
    }
    public void ClientConexionTimeOutOK_MSG()
    {
        if (!HelperNetWork.FromMetaverse)
        {
        // For a lobby join the lobby is closed again and the window reopened; for a metaverse join
        // only a warning is shown.
        NetworkControllerMIMENIX.CloseLobby();

            Show();
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(gameObject, "Join Lobby", "You are not connected to the Metaverse, therefore, you will enjoy the solo experience.", MsgboxIcon.Warning, MsgboxButtons.OK, "", "");

        }
        
    }



    private void Cliente_ConexionCerrada(NetCoreBasePTW Core, CanalBase Canal, NetworkConnectionPTW c, Unity.Networking.Transport.Error.DisconnectReason DisconnectReason)
    {
        UnityEngine.Debug.LogError("Conexion del canal " + Canal.TipoCanalSTR(c) + " cerrada con el servidor!!!");
        // Only the handshake channel closing is treated as a timeout; closing of other channels is
        // logged and otherwise ignored.
        if (Canal.TipoCanal == Canales.ConexionCanalHandShake)
        {
            //El primer canal es el que maneja las conexiones, timeout.

            Cliente_TimeOut();
        }

    }
    
    void Singleton_OnClientConnectedCallback(ulong obj)
    {
        Hide();
    }


    public void UnirsePrivateLobby_Click()
    {
        // The text field holds the hexadecimal ID; it is turned back into the decimal string the
        // server expects.
        string LobbyID = LobbyConexion.FromIDLobbyHEXToDecimalString(LobbyIDClient.text);
        UnirsePrivateLobby(LobbyID);
    }
    /// <summary>
    /// Unirse a un lobby existente con sus datos de conexión.
    /// </summary>
    public void UnirsePrivateLobby(LobbyConexion LobbyConexion)
    {
      
        HelperNetWork.MsgBox_Iniciar(null, "Join Lobby", "Conecting to Lobby. Please Wait", MsgboxIcon.Info, MsgboxButtons.NoButton, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
        // Shows the lobby ID in hexadecimal so a later timeout reconnect can reuse it from the
        // field.
        LobbyIDClient.text = LobbyConexion.IDLobbyToHEX(LobbyConexion.IDLobby_IDInstancia);
        
        Hide();
        ClientStart(LobbyConexion);
    }
    public void UnirsePrivateLobby(string LobbyID)
    {
        HelperNetWork.MsgBox_Iniciar(null, "Join Lobby", "Conecting to Lobby. Please Wait", MsgboxIcon.Info, MsgboxButtons.NoButton, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
        // Asks the web server for the connection data of the lobby with this ID for this user; the
        // reply goes to UnirsePrivateLobby_OK.
        HTTPPTW htp = new HTTPPTW(HelperNetWork.ServidorURL + "/Formularios/Account/Lobby/unirselobyprivado.aspx");
        htp.AddField("ID0", LobbyID);
        htp.AddField("ID1", IDUsuarioCliente);
        htp.Send(true, UnirsePrivateLobby_OK, UnirsePrivateLobby_ErrorConexion, null);
    }

    private void UnirsePrivateLobby_ErrorConexion(string result, HTTPPTW hTTPPTW)
    {
        HelperNetWork.MsgBox_Iniciar(null, "Join Lobby", "Error Accesing To Server, check internet connection and try again!!!'", MsgboxIcon.Error, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
    }

    private void UnirsePrivateLobby_OK(string result, HTTPPTW hTTPPTW)
    {
        LobbyConexion = new LobbyConexion();

        // Uses the same OK#Base64 XML format as lobby creation; on failure the text after # is
        // shown as the error.
        string[] datos = result.Split("#".ToCharArray());
        if (datos[0] == "OK")
        {
            string Decoded = datos[1].Decode64toString();
            

            LobbyConexion.FromXML(Decoded);

            ClientStart(LobbyConexion);
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(null, "Join Lobby", "Error Accesing Lobby: '" + datos[1] + "'", MsgboxIcon.Error, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
            Show();
        }
    }

    public void ConfigurarRouter_Click(bool ReabrirPuertos)
    {
      
        // While a mapping is running, the request is dropped rather than queued.
        if (!AbriendoPuertos)
        {
            ConfigurarRouterMonoNat(ReabrirPuertos);
        }
       
     }

    /// <summary>
    /// Boton OK de la licencia de Miniupnp no se ha podido comprobar si el router admite settings o no, se avanza.
    /// </summary>
    public void CheckRouter_close()
    {
        ChekRouter.SetActive(false);
    }
    public void OpenRouterPorts_Click()
    {
       
        LobbyPanelWaitConnection.SetActive(false);
        ConfigurarRouter_Click(true);
    }

    private void Update()
    {
        if (ConfigurandoRouter)
        {
            ConfigurandoRouterCaption.text = ConfigurandoRouterCaptionSTR;
            // The slider maximum is the port count and the value is the zero-based index plus one;
            // with 4 ports, index 2 shows 3 of 4.
            ProgresoConfigurarRouter.maxValue = NumeroPuertos;
            ProgresoConfigurarRouter.value = ProgresoConfigurarRouterINT + 1;
        }

    }

    #endregion Eventos del formulario


    #region eventos

    //Eventos
    public event SinDatosDelegado BeforeDesconectarEvent;
    public event BooleanoDelegate MakeminiGame;
    public event SinDatosDelegado ReconectarMetaverso;
    public event SinDatosDelegado HideEvent;
    public event SinDatosDelegado CreadoLobbyOK_Event;
    public event SinDatosDelegado CreadoLobbyKO_Event;
    public event SinDatosDelegado MeetingPointClick;

    /// <summary>
    /// Si el actual mundo es el minijuego, la modalidad es no-servidor y se requiere lanzar el nuevo metaverso en caso de wue sea metaserver 
    /// </summary>
    public delegate void BooleanoDelegate(bool DefinoYoElMinijuego);//Boton para crear metaverso
    public delegate void SinDatosDelegado();


    #endregion eventos

}
