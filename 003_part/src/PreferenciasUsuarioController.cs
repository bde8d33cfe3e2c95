/*
 * Runs a profile-editing panel for a logged-in non-guest user. It redirects the main camera into
 * RenderTexture, shows that live view in a RawImage, freezes a frame as a photo, and edits a
 * public name and avatar URL before posting them to the server. Dialogs, avatar loading and
 * account creation are not handled here: they go out through events the host subscribes to. The
 * host reports load results back through CargadoAvatarOK and ErrorAlCargarAvatar. The strings
 * passed as dialog OK/Cancel arguments match this class's public method names. Init must run
 * first, because it sets Camera and hooks the per-frame callback that fills T; Hide undoes that
 * setup.
 */
using PorralCore;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class PreferenciasUsuarioController : MonoBehaviour
{
    public PanelEmocionesAvatarController PanelEmocionesAvatar;
    public GameObject PanelLog;
    public TextMeshProUGUI PanelLogTexto;
    public RenderTexture RenderTexture;
    public TMP_InputField NombreUsuario;
    public TMP_InputField URLAvatar;
    public Button LoadAvatar;
    public Button UpdateAvatar;

    public GameObject PanelOpcionesPhoto;
    public RawImage FotoIcon;

    Camera Camera;
    RenderTextureCamera RenderTextureCamera;
    public Texture2D Foto;
    private Texture2D T;
    bool EstabaEditandoEscena;

    public delegate void BoolDelegate(bool EstabaEditandoEscena);
    public delegate void StringDelegate(string NewURL);
    public delegate void MSGBOX(GameObject AvisarA, string Caption, string Mensaje, MsgboxIcon Icono, MsgboxButtons Botones, string MensajeOK = "MSGBox_Ok_Msg", string MensajeCancel = "MSGBox_Cancel_Msg");

    public event BoolDelegate Exit;
    public event Texture2dDelegado FotoMandada;
    public event StringDelegate CargarAvatarFromNewURL;
    public event StringDelegate MsgBox_Hide;
    public event MSGBOX MsgBox_Show;
    public event StringDelegate CrearCuentausaurio;

    public delegate void Texture2dDelegado(Texture2D Texture);

    /// <summary>
    /// Returns false for guests, showing only an account prompt. The RenderTextureCamera component
    /// is added and subscribed once, so repeated Init calls just re-enable it without stacking
    /// TexturaGrabada handlers.
    /// </summary>
    public bool Init(bool EstabaEditandoEscena,AvatarSyncPTWController Avatar)
    {
        if (!Ologin.EsGuestUser)
        {
            this.EstabaEditandoEscena = EstabaEditandoEscena;
            PanelEmocionesAvatar.Init(Avatar);
            Camera = HelperNetWork.MainCamera;
            if (RenderTextureCamera == null)
            {
                RenderTextureCamera = Camera.gameObject.AddComponentSiNoExiste<RenderTextureCamera>();
                RenderTextureCamera.TexturaGrabada += RenderTextureCamera_TexturaGrabada;
            }
            RenderTextureCamera.enabled = true;
            // The main camera now renders into RenderTexture instead of the screen, and FotoIcon
            // displays that live view.
            Camera.targetTexture = RenderTexture;
            FotoIcon.texture = Camera.targetTexture;
            Show();
            ToForm();
            InputPTW.CursorDesactivar();
            // Both avatar URL buttons start hidden. Editing the URL shows Load, and a successful
            // load also shows Update.
            URLAvatarBotones(false, false);
            return true;
        }
        else
        {
            // The OK and Cancel arguments equal the names of CrearCuentaSIX and CrearCuentaSIXKO
            // below.
            MsgBox_Show?.Invoke(gameObject, "User Account", $"You are logged in as a guest user, in order to customize your avatar you have to create an account in SIX3D.", MsgboxIcon.Info, MsgboxButtons.OK_Cancel, "CrearCuentaSIX", "CrearCuentaSIXKO");
            Show();
            InputPTW.CursorActivar();
            return false;
        }
      
    }

    public void CrearCuentaSIXKO()
    {
        Hide();
    }

    public void CrearCuentaSIX()
    {
        CrearCuentausaurio?.Invoke("Crear");
        Hide();
        InputPTW.CursorActivar();

    }

    public void URLAvatarBotones(bool Load, bool Update)
    {
        UpdateAvatar.gameObject.SetActive(Update);
        this.LoadAvatar.gameObject.SetActive(Load);
    }

    private void ToForm()
    {
        NombreUsuario.text = Ologin.NombrePublico;
        URLAvatar.text = Ologin.URLAvatar;
    }

    public void LoadAvatar_click()
    {
        CargarAvatarFromNewURL?.Invoke(URLAvatar.text);

    }

    public void RandomAvatar_Click()
    {
        MsgBox_Show?.Invoke(gameObject, "User Account", $"Getting Random Avatar... Please Wait", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");

        var h = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/AddUser/DameAvatarRandom.aspx");
        h.AddField("idusuario", Ologin.IDUsuario);
        h.Send(true, AvatarRandomOK, AvatarRandomError);
    }

    private void AvatarRandomError(string result, HTTPPTW hTTPPTW)
    {
        MsgBox_Show?.Invoke(gameObject, "User Account", $"Server or Internet Connection ERROR!!!", MsgboxIcon.Error, MsgboxButtons.OK, "", "");
    }
    /// <summary>
    /// The reply is "status#payload" with a base64 payload. On "OK" the payload is the new URL,
    /// which goes through the same load path as the Load button; otherwise the payload is an error
    /// text.
    /// </summary>
    private void AvatarRandomOK(string result, HTTPPTW hTTPPTW)
    {
        MsgBox_Hide?.Invoke("");
        var a = result.Split("#");
        if (a[0] == "OK")
        {
            URLAvatar.text = a[1].Decode64toString();
            LoadAvatar_click();
        }
        else
        {
            MsgBox_Show?.Invoke(gameObject, "User Account", $"Error: " + a[1].Decode64toString(), MsgboxIcon.Error, MsgboxButtons.OK,"","");
        }
            

    }

    public void URLAvatar_Change()
    {
        URLAvatarBotones(true, false);
    }
    public void ToData()
    {
        Ologin.NombrePublico = NombreUsuario.text;
        Ologin.URLAvatar = URLAvatar.text;
     
    }
    /// <summary>
    /// Called for each frame the camera renders, so T always holds the latest frame. T is created
    /// once at the first frame's size and then reloaded from a JPG encoding of the camera target.
    /// Errors are only logged, so rendering continues.
    /// </summary>
    private void RenderTextureCamera_TexturaGrabada(RenderTexture RenderTexture)
    {
        try
        {
            if (T == null)
            {
                T = new Texture2D(RenderTexture.width, RenderTexture.height);
            }
            T.LoadImage(Camera.targetTexture.EncodeToJPG());
        }
        catch (Exception E)
        {
            DebugPTW.LogError(E.StackTrace);
        }
    }
    /// <summary>
    /// Copies the current T into Foto, so the shown image freezes while T keeps updating. This
    /// relies on at least one frame having been rendered since Init.
    /// </summary>
    public void TakePhoto_Click()
    {
        if (Foto == null)
        {
            Foto = new Texture2D(T.width, T.height);
        }
        Foto.LoadImage(T.EncodeToJPG());
        FotoIcon.texture = Foto;
        PanelOpcionesPhoto.SetActive(true);

    }

    public void UpdateAvatar_Click()
    {
        if (MsgBox_Show != null)
        {
            MsgBox_Show?.Invoke(gameObject, "User Account", $"Do you want Really update your Avatar?", MsgboxIcon.Info, MsgboxButtons.OK_Cancel, "UpdateAvatarOK","");
        }
        
    }
    /// <summary>
    /// If Update is visible, a new URL was loaded successfully and is kept. Otherwise the field
    /// reverts to the stored URL, so an unloaded edit is not saved. An empty name keeps the
    /// previous public name.
    /// </summary>
    public void UpdateAvatarOK()
    {
        if (UpdateAvatar.gameObject.activeInHierarchy)
        {
            Ologin.URLAvatar = URLAvatar.text;
        }
        else
        {
            URLAvatar.text = Ologin.URLAvatar;
        }
        if(NombreUsuario.text != "")
        {
            Ologin.NombrePublico = NombreUsuario.text;
        }
        
        var h = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/UpdateAvatarInfo.aspx");
        h.AddField("idusuario", Ologin.IDUsuario);
        h.AddField("avatarURL", Ologin.URLAvatar);
        h.AddField("NombrePublico", Ologin.NombrePublico);
        h.Send(false, AvatarActualizadoOK, ErrorServidor);
        MsgBox_Show?.Invoke(gameObject, "User Account", $"Updating Avatar... Please Wait", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
    }

    private void ErrorServidor(string result, HTTPPTW hTTPPTW)
    {
        MsgBox_Show?.Invoke(gameObject, "User Account", $"Error Server, Try Again!!!", MsgboxIcon.Error, MsgboxButtons.OK, "", "");
    }

    private void AvatarActualizadoOK(string result, HTTPPTW hTTPPTW)
    {
        MsgBox_Hide?.Invoke("");
        MsgBox_Show?.Invoke(gameObject, "User Account", $"Updating Avatar... Please Wait", MsgboxIcon.Info, MsgboxButtons.OK, "", "");
    }

    /// <summary>
    /// Sends the texture currently shown, which after TakePhoto_Click is Foto, at JPG quality 75.
    /// UpdateAvatarOK then runs at once without waiting for the photo reply.
    /// </summary>
    public void SendPhoto_Click()
    {
        byte[] Icon_pic = ((Texture2D)FotoIcon.texture).EncodeToJPG(75);
        var h = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/guardarfoto_profile.aspx");
        h.AddField("idusuario", Ologin.IDUsuario);
        h.AddFileData("File1", Icon_pic);
        h.Send(false, FotoOK, FotoKO);
        UpdateAvatarOK();
    }

    public void OtherPhoto_Click()
    {
        // Puts the live camera view back so another frame can be frozen.
        FotoIcon.texture = Camera.targetTexture;
        PanelOpcionesPhoto.SetActive(false);
        ShowPanelLog("Press 'M' key for move the camera and press 'M' key again for release the camera and take the photo.", 3);
    }

    /// <summary>
    /// A value of -1 means no timed message has been shown; PanelLog_Click closes the panel only
    /// after a timed message has set this.
    /// </summary>
    float TiempoPanel = -1;
    public void ShowPanelLog(string Texto, float Tiempo = -1)
    {
        // When a host listens to MsgBox_Show, messages go to its dialog and Tiempo is ignored.
        // PanelLog is only the fallback.
        if (MsgBox_Show != null)
        {
            MsgBox_Show?.Invoke(gameObject, "User Account", Texto, MsgboxIcon.Info, MsgboxButtons.OK, "","");
        }
        else
        {
            PanelLog.gameObject.SetActive(true);
            PanelLogTexto.text = Texto;
            // For example, Tiempo = 3 starts a coroutine that hides PanelLog three seconds later.
            if (Tiempo != -1)
            {
                TiempoPanel = Tiempo;
                StartCoroutine(CerrarPanelLog(Tiempo));
            }
        }
       
    }

    IEnumerator CerrarPanelLog(float Tiempo)
    {
        yield return new WaitForSeconds(Tiempo);
        PanelLog.gameObject.SetActive(false);
    }

    private void FotoKO(string result, HTTPPTW hTTPPTW)
    {
        ShowPanelLog("Error in Photo Update, try again!!!", 3);

    }
    public void CargadoAvatarOK(string uRLAvatar, AvatarSyncPTWController Avatar)
    {
        PanelEmocionesAvatar.Init(Avatar);
        UpdateAvatar.interactable = true;
        MsgBox_Show?.Invoke(gameObject, "Avatar Load OK", "Your new Avatar is now in SIX3D, press Update for Save", MsgboxIcon.Info, MsgboxButtons.OK, "", "");
        URLAvatarBotones(true, true);
    }

    public void ErrorAlCargarAvatar(string URLAvatar)
    {
        MsgBox_Show?.Invoke(gameObject, "Avatar Load Error", "Can't Load the Avatar, review the URL and Try Again", MsgboxIcon.Error, MsgboxButtons.OK, "", "");
        URLAvatarBotones(true, false);
    }

    public void PanelLog_Click()
    {
        if (TiempoPanel != -1)
        {
            PanelLog.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same "status#..." reply format. On OK it raises FotoMandada with Foto and posts the
    /// avatar info again. Any exception while parsing is reported the same way as a failed upload.
    /// </summary>
    private void FotoOK(string result, HTTPPTW hTTPPTW)
    {
        try
        {
            var a = result.Split("#");
            if (a[0] == "OK")
            {
                FotoMandada?.Invoke(Foto);
                UpdateAvatarOK();
            }
            else
            {
                ShowPanelLog("Error in Photo Update, try again!!!", 3);
            }
        }
        catch (Exception E)
        {

            ShowPanelLog("Error in Photo Update, try again!!!", 3);
        }
        
    }

    private void Update()
    {
        try
        {
            // Restores the redirect if the camera target was cleared while the panel is active.
            if (Camera.targetTexture == null)
            {
                Camera.targetTexture = RenderTexture;
            }

            // The object's name is the same key registered with InputPTW.SetModuloActivo in Show.
            // M toggles the cursor for moving the camera, and Escape forces the cursor back on.
            if (InputPTW.GetKeyDown(KeyCode.M, name))
            {
                InputPTW.CursorSwich();
            }
            if (InputPTW.GetKeyDown(KeyCode.Escape, name))
            {
                InputPTW.CursorActivar();
            }
        }
        catch (Exception E)
        {

        }
        
    }
    public void Show()
    {
        // Registers this panel as the active input module and hides the photo options, so each
        // opening starts from the live view.
        InputPTW.SetModuloActivo(name);
        gameObject.SetActive(true);
        PanelOpcionesPhoto.SetActive(false);

    }
    public void Hide()
    {
        // Undoes Show and Init: it releases input, lets the main camera render to the screen again
        // and stops the per-frame capture. It then raises Exit with the editing flag captured by
        // Init.
        InputPTW.ReleaseModuloActivo(name);
        gameObject.SetActive(false);
        if (Camera != null)
        {
            Camera.targetTexture = null;
        }
        if (RenderTextureCamera != null)
        {
            RenderTextureCamera.enabled = false;
        }
        Exit?.Invoke(EstabaEditandoEscena);
    }

}
