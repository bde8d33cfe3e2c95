/*
 * Drives a slide-out panel of profile options by animating its RectTransform width, and it shows
 * either the local user's own options (notices, account, log out) or actions on another user
 * (friendship, follow, message, join lobby). Init stores the profile data and the parent
 * controller and picks the active sub-panel. ToForm redraws buttons and labels from
 * ProfileIconData, and it runs again after each successful server reply that changes that data.
 * Server calls use HTTPPTW, and their replies are '#'-separated strings whose first field is "OK"
 * on success; results appear in HelperNetWork message boxes that are given method names here, such
 * as HideMSGBOX_MSG, as callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using PorralCore;
using System;
using TMPro;

public class PanelOpcionesProfileController : MonoBehaviour
{
    /// <summary>
    /// The profile being shown; Init replaces it, and server callbacks change it in place
    /// (Siguiendole, EstadoAmistad, Estadisticas, Lobby, notice count).
    /// </summary>
    public ProfileIconData ProfileIconData;

    public PanelEstadisticasFollowesController PanelEstadisticas;

    public Image FollowImage;
    public Text FollowText;

    /// <summary>
    /// The only request kept in a field, so it can be disposed before a new one starts;
    /// CloseLobbyConexionRequest disposes it, sets it to null and enables RefreshLobby again.
    /// </summary>
    public HTTPPTW HttpLobbyConexion;
    public Button RefreshLobby;

    /// <summary>
    /// Set only by Init, so LogOut_Click, JoinLobby_Otros_click and FriendViewExperiences_Click
    /// need Init to have run first.
    /// </summary>
    [HideInInspector]
    private ProfileIconController Padre;

    /// <summary>
    /// For the user's own profile (SoyYo), false means Init toggles neither sub-panel, Show and
    /// Hide neither activate nor animate, and ToForm hides the notice controls.
    /// </summary>
    public bool MostrarPanelSiSoyYo;
    public GameObject PanelOpciones;
    public Button UserAccountButton;
    public GameObject PanelOtrosOpciones;

    /// <summary>
    /// The running width animation; Show and Hide dispose it before starting another, so only one
    /// drives the width at a time. DatosZoom is reused, with desde and hasta overwritten on each
    /// call.
    /// </summary>
    public PTWZoomSync Zoom;
    public PTWZoomConfigData DatosZoom;

    public Button AddFriend_Otros;
    public Button Friend_ViewExperiences;
    public Button ShowEnviarMensajePanel;
    public GameObject EnviarMensajePanel;
    public TMP_InputField Mensaje;
    public Button RemoveFriend_Otros;
    public BolaAvisosController BolaAvisos;
    public GameObject RefreshAvisos;

    public CentroNotificacionesController CentroNotificaciones
    {
        get
        {
            return HelperNetWork.PanelCentronotificaciones.CentroNotificaciones;
        }
    }

    public PanelCentroNotificaciones PanelCentroNotificaciones
    {
        get
        {
            return HelperNetWork.PanelCentronotificaciones;
        }
    }

    public int AvisosPendientes;

    public Button JoinLobby_Otros;

    public TextMeshProUGUI EstadoAmistad;
    public Image PanelEstadoAmistad;
    /// <summary>
    /// Indexed by the integer value of EstadoAmistad in ToForm, so it needs an entry for every
    /// state value that can occur.
    /// </summary>
    public Color[] ColoresEstadoAmistad;



    /// <summary>
    /// Target width for Show; Awake collapses the panel to zero width, and Hide animates back to
    /// zero.
    /// </summary>
    public float AnchoPanel = 512;

    /// <summary>
    /// Init calls Awake explicitly because Init may run before Unity has woken this object; the
    /// Inicializado flag makes the collapse happen once, whichever call comes first, so a later
    /// Unity Awake cannot shrink and deactivate a panel that is already shown.
    /// </summary>
    void Awake()
    {
       
        if (!Inicializado)
        {
            MyRect = this.GetComponent<RectTransform>();
            // Zero width plus inactive is the closed state that Show grows from.
            MyRect.sizeDelta = new Vector2(0, MyRect.sizeDelta.y);
            MyRect. gameObject.SetActive(false);
            Inicializado = true;
        }

    }

    /// <summary>
    /// Success callback of NumeroAvisosPendientes: it stores the count and statistics in
    /// ProfileIconData, redraws the statistics, refreshes the notification centre when one exists
    /// and shows the count on BolaAvisos.
    /// </summary>
    public void AvisosServidorObtener_AvisoOK(int NumAvisos, EstadisticasFollowers estadisticas)
    {
        this.ProfileIconData.AvisosPendientesServidor = NumAvisos;
        this.ProfileIconData.Estadisticas = estadisticas;

        PanelEstadisticas.Init(this.ProfileIconData.Estadisticas);
        if (CentroNotificaciones != null)
        {
            CentroNotificaciones.Refresh();
        }

        if (BolaAvisos != null)
        {
            BolaAvisos.Init(NumAvisos);
        }

    }
    
    /// <summary>
    /// Failure callback: it only sets DirtyAddDatos on the notification centre and shows no message
    /// to the user.
    /// </summary>
    void AvisosServidorObtener_AvisoKO()
    {
        CentroNotificaciones.DirtyAddDatos = true;
    }
    
    /// <summary>
    /// Order matters: Awake prepares MyRect, the message panel is closed and emptied, the data and
    /// parent are stored, and only then does ToForm read them. For the user's own profile with
    /// MostrarPanelSiSoyYo false, neither sub-panel is touched.
    /// </summary>
    internal void Init(ProfileIconData ProfileData,ProfileIconController Padre)
    {
        Awake();
        CancelEnviarMensaje_Click();

        this.ProfileIconData = ProfileData;
        PanelEstadisticas.Init(ProfileData.Estadisticas);
        this.Padre = Padre;

        if (this.ProfileIconData.SoyYo)
        {
            if (MostrarPanelSiSoyYo)
            {
                PanelOtrosOpciones.SetActive(false);
                PanelOpciones.SetActive(true);

                // Notices are fetched only when the user's own options panel is actually shown.
                MirarAvisosPendientes();
            }
        }
        else
        {
            PanelOtrosOpciones.SetActive(true);
            PanelOpciones.SetActive(false);
        }
        
        ToForm();
    }

    public void RefreshAvisos_Click()
    {
        MirarAvisosPendientes();
    }

    /// <summary>
    /// Hides the notice ball and clears the stored server notices before the asynchronous request;
    /// the ball reappears only when the OK callback calls BolaAvisos.Init.
    /// </summary>
    public void MirarAvisosPendientes()
    {
        BolaAvisos.Hide();        

        this.ProfileIconData.ClearAvisosServidor();

        AvisosServidorObtener.NumeroAvisosPendientes(AvisosServidorObtener_AvisoOK, AvisosServidorObtener_AvisoKO);
    }


    /// <summary>
    /// Accept and cancel both restore the ball from the stored server count, and only when the
    /// user's own panel is shown.
    /// </summary>
    public void CentroNotificaciones_AceptarClick()
    {
        if (ProfileIconData.SoyYo && MostrarPanelSiSoyYo)
        {
            BolaAvisos.Init(ProfileIconData.AvisosPendientesServidor);
        }
    }

    public void CentroNotificaciones_CancelarClick()
    {
        if (this.ProfileIconData.SoyYo && MostrarPanelSiSoyYo)
        {
            BolaAvisos.Init(ProfileIconData.AvisosPendientesServidor);
        }
    }

    public void CentroNotificaciones_MasInfoClick()
    {
    }


    /// <summary>
    /// Passes the profile data and BolaAvisos so the notification centre can work on the same count
    /// and ball.
    /// </summary>
    public void ShowCentroNotificaciones_Click()
    {       
        PanelCentroNotificaciones.Init(this.ProfileIconData, BolaAvisos);
    }

    public void ShowAccountOptions_Click()
    {
      
        HelperNetWork.MetaversoControllerShowAccountOptions();
    }

    /// <summary>
    /// Relies on Padre from Init to close the options panel after logging out.
    /// </summary>
    public void LogOut_Click()
    {
         HelperNetWork.MetaversoControllerLogOut();
        Padre.HidePanelOpciones();
    }

    
    /// <summary>
    /// Rebuilds the whole form from ProfileIconData. For example, a friend (Amigo) who is not
    /// connected to a lobby gets the send-message and join-lobby buttons shown, but join-lobby is
    /// not interactable.
    /// </summary>
    void ToForm()
    {
        // Hidden first; only the Amigo case turns it back on.
        ShowEnviarMensajePanel.gameObject.SetActive(false);
        PanelEstadisticas.Init(this.ProfileIconData.Estadisticas);

        // On the user's own profile, the early return leaves the friendship and follow controls
        // untouched and only sets the notice controls.
        if (this.ProfileIconData.SoyYo)
        {
            PanelEstadoAmistad.gameObject.SetActive(false);

            if (MostrarPanelSiSoyYo)
            {
                RefreshAvisos.gameObject.SetActive(true);
            }
            else
            {
                RefreshAvisos.gameObject.SetActive(false);                
                BolaAvisos.gameObject.SetActive(false);
                CentroNotificaciones.Hide();
            }
            return;
        }

        RefreshAvisos.gameObject.SetActive(false);
        BolaAvisos.gameObject.SetActive(false);

        PanelEstadoAmistad.gameObject.SetActive(true);

        // The enum value is used directly as the colour index, for example 2 picks
        // ColoresEstadoAmistad[2].
        int i = (int)this.ProfileIconData.EstadoAmistad;
        PanelEstadoAmistad.color = this.ColoresEstadoAmistad[i];

        // There is no default branch, so a state not listed keeps whatever button states were set
        // before.
        switch (this.ProfileIconData.EstadoAmistad)
        {
            case EstadoAceptacionAmistad.NoAmigo:
                EstadoAmistad.text = HelperNetWork.Traducir("No Friend");
                AddFriend_Otros.gameObject.SetActive(true);
                ShowEnviarMensajePanel.gameObject.SetActive(false);
                RemoveFriend_Otros.interactable = false;
                JoinLobby_Otros.gameObject.SetActive(false);
                break;

            case EstadoAceptacionAmistad.PendienteAmistad:
                EstadoAmistad.text = HelperNetWork.Traducir("Await Response");
                AddFriend_Otros.gameObject.SetActive(false);
                ShowEnviarMensajePanel.gameObject.SetActive(false);
                RemoveFriend_Otros.interactable = true;
                JoinLobby_Otros.gameObject.SetActive(false);
                break;
            case EstadoAceptacionAmistad.Amigo:
                EstadoAmistad.text = HelperNetWork.Traducir("Friend");
                AddFriend_Otros.gameObject.SetActive(false);
                ShowEnviarMensajePanel.gameObject.SetActive(true);
                RemoveFriend_Otros.interactable = true;
                JoinLobby_Otros.gameObject.SetActive(true);
                JoinLobby_Otros.interactable = ProfileIconData.ConectadoaLobby;
                break;
            case EstadoAceptacionAmistad.Rechazado:
                EstadoAmistad.text = HelperNetWork.Traducir("Rejected");
                AddFriend_Otros.gameObject.SetActive(true);
                ShowEnviarMensajePanel.gameObject.SetActive(false);
                RemoveFriend_Otros.interactable = false;
                JoinLobby_Otros.gameObject.SetActive(false);
                break;

        }
        // View-experiences is shown exactly when add-friend is hidden, which is in the
        // PendienteAmistad and Amigo cases.
        Friend_ViewExperiences.gameObject.SetActive(!AddFriend_Otros.gameObject.activeSelf);

        // Red with "Following" while following, otherwise white with "Follow it".
        if (this.ProfileIconData.Siguiendole)
        {
            FollowImage.color = Color.red;            
            FollowText.text = HelperNetWork.Traducir("Following");
        }
        else
        {
            FollowImage.color = Color.white;            
            FollowText.text = HelperNetWork.Traducir("Follow it");

        }

    }

    /// <summary>
    /// Starts closing the panel before asking the parent to join this user's lobby.
    /// </summary>
    public void JoinLobby_Otros_click()
    {
        Hide();
        Padre.UnirmeAEsteLobby();        
    }


   
    public void ShowEnviarMensajePanel_click()
    {
        EnviarMensajePanel.gameObject.SetActive(true);
        Mensaje.text = "";
    }

    /// <summary>
    /// Replaces the input panel with a buttonless wait box, then posts the sender id, receiver id,
    /// login name, public name and message text; the OK or KO callback replaces the box.
    /// </summary>
    public void EnviarMensaje_click()
    {
        EnviarMensajePanel.gameObject.SetActive(false);
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Send Message", "Sending Message... please wait", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");

        HTTPPTW Http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/EnviarMensaje.aspx");
        Http.AddField("IDS", Ologin.IDUsuario);
        Http.AddField("IDR", this.ProfileIconData.IDusuario);        
        Http.AddField("N", Ologin.NombreUsuario_Login);
        Http.AddField("NP", Ologin.NombrePublico);
        Http.AddField("M", this.Mensaje.text);

        Http.Send(true, EnviarMensajeOK, EnviarMensajeKO, null);
    }

    private void EnviarMensajeKO(string result, HTTPPTW HTTPPTW)
    {
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Send Message", "Sending Message... Error!!!, try again Later!!!", MsgboxIcon.Error, MsgboxButtons.OK
            , "HideMSGBOX_MSG", "");
    }

    /// <summary>
    /// Only a first field of "OK" counts as sent; any other reply shows the same error box as a
    /// transport failure.
    /// </summary>
    private void EnviarMensajeOK(string result, HTTPPTW HTTPPTW)
    {
        string[] parametros = result.Split('#');
        if (parametros[0] == "OK")
        {
            HelperNetWork.MsgBox_Iniciar(this.gameObject, "Send Message", "Sending Message... OK!!!", MsgboxIcon.Info, MsgboxButtons.OK, "", "");
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(this.gameObject, "Send Message", "Sending Message... Error!!!, try again Later!!!", MsgboxIcon.Error, MsgboxButtons.OK
            , "HideMSGBOX_MSG", "");
        }
    }

    /// <summary>
    /// Init also calls this, so every profile opens with the message panel closed and empty.
    /// </summary>
    public void CancelEnviarMensaje_Click()
    {
        EnviarMensajePanel.gameObject.SetActive(false);
        Mensaje.text = "";
    }

    public void FriendViewExperiences_Click()
    {
        Padre.VerSIXsAmigo(ProfileIconData);
    }

    

    /// <summary>
    /// Chooses by the locally stored Siguiendole flag, which the success callbacks keep in step.
    /// </summary>
    public void Follow_Click()
    {
        if (this.ProfileIconData.Siguiendole)
        {
            UnFollow();
        }
        else
        {
            Follow();
        }
    }

    /// <summary>
    /// FS carries today's date formatted by ToStringPTW(true); the wait box is shown after Send
    /// starts, and the callback later replaces it.
    /// </summary>
    public void UnFollow()
    {
        HTTPPTW Http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/Follow/DejardeSeguir.aspx");
        Http.AddField("IDS", Ologin.IDUsuario);
        Http.AddField("IDR", this.ProfileIconData.IDusuario);

        Http.AddField("FS", DateTime.Today.ToStringPTW(true));
        Http.AddField("NUS", Ologin.NombreUsuario_Login);
        Http.AddField("NUR", this.ProfileIconData.NombreUsuario);


        Http.Send(true, EnviarUnFollowingOK, ErrorServidor);
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Sending UnFollowing ... Please Wait", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
    }

    /// <summary>
    /// The reply text is not inspected; any success callback updates both counts locally. For
    /// example, a viewed user with 10 followers drops to 9, and the logged-in user's Siguiendo
    /// drops by one; then ToForm redraws the statistics.
    /// </summary>
    private void EnviarUnFollowingOK(string result, HTTPPTW HTTPPTW)
    {
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Now you Don't Following this user!!! ", MsgboxIcon.Info, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
        this.ProfileIconData.Siguiendole = false;
        ProfileIconData.Estadisticas.Seguidores--;
        Ologin.ProfileIconData.Estadisticas.Siguiendo--;
        ToForm();
    }

    public void Follow()
    {
        HTTPPTW Http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/Follow/EmpezarASeguir.aspx");
        Http.AddField("IDS", Ologin.IDUsuario);
        Http.AddField("IDR", this.ProfileIconData.IDusuario);
        Http.AddField("FS", DateTime.Today.ToStringPTW(true));
        Http.AddField("NUS", Ologin.NombreUsuario_Login);
        Http.AddField("NUR", this.ProfileIconData.NombreUsuario);

        Http.Send(true, EnviarFollowingOK, ErrorServidor);
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Sending Following ... Please Wait", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
    }

    /// <summary>
    /// Mirror of the unfollow path: a viewed user's followers go from 10 to 11, and the logged-in
    /// user's Siguiendo rises by one.
    /// </summary>
    private void EnviarFollowingOK(string result, HTTPPTW HTTPPTW)
    {
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Now you Following this user!!! ", MsgboxIcon.Info, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
        this.ProfileIconData.Siguiendole = true;
        ProfileIconData.Estadisticas.Seguidores++;
        Ologin.ProfileIconData.Estadisticas.Siguiendo++;
        ToForm();
    }

    /// <summary>
    /// Sends the ids, login names and public names of both users plus today's date;
    /// EnviarInvitacionOK interprets the reply.
    /// </summary>
    public void AddFriend_Otros_Click()
    {
        HTTPPTW Http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/EnviarInvitacion.aspx");
        Http.AddField("IDS", Ologin.IDUsuario);
        Http.AddField("IDR", this.ProfileIconData.IDusuario);
        Http.AddField("FS", DateTime.Today.ToStringPTW(true));
        Http.AddField("NUS", Ologin.NombreUsuario_Login);
        Http.AddField("NPS", Ologin.NombrePublico);
        Http.AddField("NUR", this.ProfileIconData.NombreUsuario);
        Http.AddField("NPR", this.ProfileIconData.NombrePublico);

        Http.Send(true, EnviarInvitacionOK, ErrorServidor);
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Sending friend's Request ... Please Wait", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
    }

    /// <summary>
    /// Only asks for confirmation; QuitarAmigo_MSG is the method name handed to the Yes_No box.
    /// </summary>
    public void QuitarAmigo_click()
    {
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Remove Friend", "Do you want remove this user?", MsgboxIcon.Question, MsgboxButtons.Yes_No, "QuitarAmigo_MSG", "");        
    }
    /// <summary>
    /// A pending request is revoked; any other state removes the friendship. ToForm makes remove
    /// interactable only in the PendienteAmistad and Amigo states.
    /// </summary>
    public void QuitarAmigo_MSG()
    {
        if (ProfileIconData.EstadoAmistad == EstadoAceptacionAmistad.PendienteAmistad)
        {
            EliminarInvitacion();
        }
        else
        {
            EliminarAmigo();
        }
    }
    
    public void EliminarInvitacion()
    {
        HTTPPTW Http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/ElimiarPeticion.aspx");
        Http.AddField("IDS", Ologin.IDUsuario);
        Http.AddField("IDR", this.ProfileIconData.IDusuario);

        Http.Send(true, EliminarInvitacionOK, ErrorServidor);
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Remove Friend's Request", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");

    }

    /// <summary>
    /// On "OK" the state returns to NoAmigo, so ToForm shows add-friend again; otherwise the second
    /// reply field is shown as the reason.
    /// </summary>
    private void EliminarInvitacionOK(string result, HTTPPTW HTTPPTW)
    {
        string[] parametros = result.Split('#');
        if (parametros[0] == "OK")
        {
            HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Revoke the Friend's Request. OK ;-) ", MsgboxIcon.Info, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
            this.ProfileIconData.EstadoAmistad = EstadoAceptacionAmistad.NoAmigo;
            ToForm();
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Can`t execute your request: " + parametros[1], MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
        }
    }

    /// <summary>
    /// This endpoint takes its own field names (IDU, IDA, NU, NPU) rather than the IDS and IDR used
    /// by the other social calls.
    /// </summary>
    public void EliminarAmigo()
    {
        HTTPPTW Http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/EliminarAmigo.aspx");
        Http.AddField("IDU", Ologin.IDUsuario);
        Http.AddField("IDA", this.ProfileIconData.IDusuario);
        Http.AddField("NU", Ologin.NombreUsuario_Login);
        Http.AddField("NPU", Ologin.NombrePublico);

        Http.Send(true, EliminarAmigoOK, ErrorServidor);
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Revoking Friend's status", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
    }

    /// <summary>
    /// Success sets the state to Rechazado, not NoAmigo, so ToForm then shows "Rejected" with
    /// add-friend available.
    /// </summary>
    private void EliminarAmigoOK(string result, HTTPPTW HTTPPTW)
    {
        string[] parametros = result.Split('#');
        if (parametros[0] == "OK")
        {
            HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Revoke the Friend's status. OK ;-) ", MsgboxIcon.Info, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
            this.ProfileIconData.EstadoAmistad = EstadoAceptacionAmistad.Rechazado;
            ToForm();
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Can`t execute your request: " + parametros[1], MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
        }
    }

    /// <summary>
    /// Shared failure callback for the follow, friend-request and removal calls.
    /// </summary>
    void ErrorServidor(string result, HTTPPTW HTTPPTW)
    {
        HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Server Error ... try again later!!!", MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
    }

    /// <summary>
    /// Public because message boxes call it by name to close themselves.
    /// </summary>
    public void HideMSGBOX_MSG()
    {
        HelperNetWork.MsgBox_Hide();
    }

    /// <summary>
    /// On "OK", the second field is Base64-decoded and parsed as an integer (0 if parsing fails),
    /// then cast to the response enum. Only the Ok result changes local state, to PendienteAmistad;
    /// every other result only shows a message.
    /// </summary>
    private void EnviarInvitacionOK(string result, HTTPPTW HTTPPTW)
    {
        string[] parametros = result.Split('#');
        if (parametros[0] == "OK")
        {
            HelperNetWork.RespuesSolicitudAmistad error = (HelperNetWork.RespuesSolicitudAmistad)parametros[1].Decode64toString().ToInt(0);

            switch (error)
            {
                case HelperNetWork.RespuesSolicitudAmistad.Error:
                    HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Can`t process your request: " + parametros[1], MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
                    break;
                case HelperNetWork.RespuesSolicitudAmistad.Ok:
                    HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Your request has been procesed, wait for user response ;-) ", MsgboxIcon.Info, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
                    this.ProfileIconData.EstadoAmistad = EstadoAceptacionAmistad.PendienteAmistad;
                    ToForm();
                    break;
                case HelperNetWork.RespuesSolicitudAmistad.SolicitudYaEnviadayPendiente:
                    HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Your request is pending of response!!", MsgboxIcon.Info, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
                    break;
                case HelperNetWork.RespuesSolicitudAmistad.YaEsAmigo:
                    HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "This user is already your friend", MsgboxIcon.Info, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
                    break;
                case HelperNetWork.RespuesSolicitudAmistad.SolicitudYaEnviadayRechazadaSevuelveAEnviar:
                    HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "This user rejects you as a friend, we have sent him the friend request again", MsgboxIcon.Info, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
                    break;

            }
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(this.gameObject, "Social ", "Can`t process your request: " + parametros[1].Decode64toString(), MsgboxIcon.Error, MsgboxButtons.OK, "HideMSGBOX_MSG", "");
        }
    }


    /// <summary>
    /// Closes any pending lobby request, then animates from the current width, so reopening during
    /// a Hide continues from where the width is. For other users it also fetches their lobby
    /// connection, and ToForm runs in every case.
    /// </summary>
    public void Show()
    {
        CloseLobbyConexionRequest();
        if (Zoom != null)
        {
            Zoom.Dispose();
        }

      
        DatosZoom.desde = MyRect.sizeDelta.x;
        DatosZoom.hasta = AnchoPanel;

        if ((!this.ProfileIconData.SoyYo) || (MostrarPanelSiSoyYo))
        {
            this.gameObject. SetActive(true);
            Zoom = new PTWZoomSync(DatosZoom, ZoomChange, null);

            if (!this.ProfileIconData.SoyYo)
            {
                UpdateLobbyConexion();
            }
        }
        ToForm();
    }



    public void ResfreshLobby_Click()
    {
        UpdateLobbyConexion();
    }
    /// <summary>
    /// RefreshLobby stays disabled until a reply arrives or the request is closed.
    /// </summary>
    public void UpdateLobbyConexion()
    {
        CloseLobbyConexionRequest();
        RefreshLobby.interactable = false;
        HttpLobbyConexion = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/lobby/DameLobbyConexion.aspx");
        HttpLobbyConexion.AddField("IDU", this.ProfileIconData.IDusuario);
        HttpLobbyConexion.Send(true, OnUpdateLobbyConexionOK, OnUpdateLobbyConexionKO);

    }

    void OnUpdateLobbyConexionKO(string result, HTTPPTW HTTPPTW)
    {
        CloseLobbyConexionRequest();
    }
    /// <summary>
    /// An empty decoded XML means the user has no lobby, so Lobby is set to null; otherwise the
    /// existing LobbyConexion object is reused or created and then filled. The request is closed
    /// after any reply, whether or not it is "OK".
    /// </summary>
    void OnUpdateLobbyConexionOK(string result, HTTPPTW HTTPPTW)
    {
        string[] parametros = result.Split('#');
        if (parametros[0] == "OK")
        {
            string XmlLobbyConexion = parametros[1].Decode64toString();
            if (XmlLobbyConexion != "")
            {
                if (ProfileIconData.Lobby == null)
                {
                    ProfileIconData.Lobby = new LobbyConexion();
                }
                ProfileIconData.Lobby.FromXML(XmlLobbyConexion);
            }
            else
            {
                ProfileIconData.Lobby = null;
            }

            ToForm();
        }
        CloseLobbyConexionRequest();
    }


    private void CloseLobbyConexionRequest()
    {
        if (HttpLobbyConexion != null)
        {
            HttpLobbyConexion.Dispose();
            HttpLobbyConexion = null;
        }
        RefreshLobby.interactable = true;

    }

    /// <summary>
    /// Animates the width to zero, and ZoomFinHide deactivates the object when the animation ends;
    /// the object is kept active until then so the closing animation can be seen.
    /// </summary>
    public void Hide()
    {
        if (Zoom != null)
        {
            Zoom.Dispose();            
        }

        DatosZoom.desde = MyRect.sizeDelta.x;
        DatosZoom.hasta = 0;
        if ((!this.ProfileIconData.SoyYo) || (MostrarPanelSiSoyYo))
        {
            this.gameObject.SetActive(true);
            Zoom = new PTWZoomSync(DatosZoom, ZoomChange, ZoomFinHide);
        }
    }

    private void ZoomFinHide(PTWZoomSync PTWZoom)
    {
        this.gameObject.SetActive(false);   
    }

    /// <summary>
    /// Called for each animation step; only the width changes, and the height is kept.
    /// </summary>
    void ZoomChange(float valor, PTWZoomSync PTWZoom)
    {
        MyRect.sizeDelta = new Vector2(valor, MyRect.sizeDelta.y);
    }

    bool MirandoAvisos;

    /// <summary>
    /// Fetches the pending notice count; MirarAvisosPendientes gives it both the success and
    /// failure callbacks.
    /// </summary>
    AvisosServidorObtener AvisosServidorObtener = new AvisosServidorObtener();


    /// <summary>
    /// Cached in Awake; Show, Hide and ZoomChange all read and write its width.
    /// </summary>
    RectTransform MyRect;

    /// <summary>
    /// Makes the collapse in Awake run only once.
    /// </summary>
    bool Inicializado;

}
