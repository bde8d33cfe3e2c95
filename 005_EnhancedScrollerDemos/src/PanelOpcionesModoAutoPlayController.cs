/*
 * Runs the pause and options panel used during play. Init records the player's visibility and the
 * third-person camera state, then calls Show, which picks the buttons to display from the lobby
 * and VR state. Hide restores the recorded states, switches the panels back and turns the cursor
 * off. OnEnable and OnDisable save and restore the cursor and set or clear the global pause flag;
 * CancelRestaurarCursor lets some paths skip that restore. Confirmations go through a message box
 * that calls back a method of this object by name. While in a lobby, loading and quitting first
 * close the lobby and set flags that are acted on after the lobby exits.
 */
using MovementEffects;
using System;
using System.Collections;
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class PanelOpcionesModoAutoPlayController : MonoBehaviour
{
    public Slider Volumen;
    public Slider HoradelDia;
    public Toggle VR;
    public GameObject PanelOverAll;
    public GameObject CanvasVentanas;
    public GameObject LoadExperience;
    public GameObject PanelPlay;
    public GameObject Login;
    public GameObject MakeorJoinLobby;
    public GameObject CloseLobby;
    public GameObject UserAccount;
    public GameObject StopVR;
    /// <summary>
    /// Show sets this while it writes VR.isOn and HoradelDia.value, because those writes raise
    /// Unity UI change events; ToData skips writing values back while it is true.
    /// </summary>
    public bool Cancel=false;
    /// <summary>
    /// Cursorvisible and CursorlockState hold the cursor state captured in OnEnable. OnDisable and
    /// LobbyManager_HideEvent put that state back.
    /// </summary>
    bool Cursorvisible = false;
    public bool InicializadoNetworkControllerPTW = false;

    CursorLockMode CursorlockState;

    /// <summary>
    /// These two are captured in Init and restored in Hide, so the panel returns the player and the
    /// camera to the state they had before it opened.
    /// </summary>
    public bool PlayerActivoVisible = false;
    public bool TPCameraenabled = false;
    /// <summary>
    /// Set by the login paths and by LoadExperienceAsync, and cleared again in OnEnable. While it
    /// is true, OnDisable does not write the saved cursor state back.
    /// </summary>
    bool CancelRestaurarCursor;
    bool LobbyEventInicializado;

    public void Init()
    {
        helperPTW.PlayerActivo.CancelQuitar = true;// no queremos que clickando el player este desaparezca
        helperPTW.PanelOpcionesModoAutoPlayController = this;
        PlayerActivoVisible = helperPTW.PlayerActivo.gameObject.activeInHierarchy;
        TPCameraenabled =  helperPTW.CintaMain_MeshEditor.TPCamera.enabled;
        Volumen.value = HelperCache.VolumenGeneral;
        LoadExperience.gameObject.SetActive(ArgumentosSIX.CargarEscena);
        Login.gameObject.SetActive(!ArgumentosSIX.LoginasGuest);
        // Init can run many times, but the flag makes sure ExitLobbyOK is subscribed only once, so
        // one lobby exit runs it once.
        if (!InicializadoNetworkControllerPTW)
        {
            InicializadoNetworkControllerPTW = true;
            HelperNetWork.ExitLobbyOK += ExitLobbyOK;
        }
        Show();
    }


    void ExitLobbyOK()
    {
        // LoadExperience_MSG sets this flag when it must close the lobby first. It is cleared
        // before the reload so that the callback loads only once per request.
        if (HelperNetWork.CargarNuevaExperiencia)
        {
            HelperNetWork.CargarNuevaExperiencia = false;
            LoadExperience_MSG();
        }
    }

    public void MakeLobby_Click()
    {
        Hide();
        helperPTW.MetaversoController.AwakeINT();

        // Subscribed only once, for the same reason as the ExitLobbyOK handler in Init.
        if (!LobbyEventInicializado)
        {
            LobbyEventInicializado = true;
            helperPTW.MetaversoController.LobbyManager.HideEvent += LobbyManager_HideEvent;
        }
        helperPTW.MetaversoController.MakeLobby_Click();
        SetCursorVisible(true);
    }

    public void ExitLobby_Click()
    {
        // The last two strings name the methods of this object that the message box calls for OK
        // and for Cancel.
        HelperCache.MsgBox_Iniciar(gameObject, "Close Lobby", "Are you sure to close the Lobby?", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "CloseLobbyOK_MSG", "CloseLobbyKO_MSG");
    }

    public void CloseLobbyOK_MSG()
    {
        Hide();
        helperPTW.MetaversoController.CloseLobby();
    }


    private void LobbyManager_HideEvent()
    {
        // The saved cursor state is not restored while a minigame is running.
        if (!MinijuegoBase.Jugando)
        {
            SetCursorVisible(Cursorvisible);
        }
    }

    void PreloginClick()
    {
        // This must be set before Hide. Hide's SetActive(false) runs OnDisable, which would
        // otherwise write the saved cursor visibility and lock state back.
        CancelRestaurarCursor = true;
        SetCursorVisible(true);
        PanelPlay.gameObject.SetActive(true);
        Hide();
    }

    public void CrearCuentaUsuario()
    {    
        PreloginClick();
        helperPTW.CintaMain_MeshEditor.MakenewAccount();      
    }

    public void Login_Click()
    {      
        PreloginClick();
        helperPTW.CintaMain_MeshEditor.LoguinFromEscene();       
    }


    public void SetCursorVisible(bool value)
    {
        if (value)            
        {
            InputPTW.CursorActivar();
        }
        else
        {
            InputPTW.CursorDesactivar();
        }
    }

    public void Volumen_Change()
    {
        HelperCache.VolumenGeneral = Volumen.value;
    }

    internal void Show()
    {
        Cancel = true;
        // Any exception is swallowed, so Cancel is always cleared at the end and ToData does not
        // stay blocked.
        try
        {
            HelperNetWork.CargarNuevaExperiencia = false;

            CanvasVentanas.gameObject.SetActive(true);
            PanelOverAll.SetActive(false);
            gameObject.gameObject.SetActive(true);       

            PanelPlay.gameObject.SetActive(false);
            MakeorJoinLobby.SetActive(!HelperNetWork.ConectadoaLobby_o_Metaverso);
            CloseLobby.SetActive(HelperNetWork.Conectado_Lobby);
            UserAccount.SetActive(!HelperNetWork.ConectadoaLobby_o_Metaverso);
            LoadExperience.SetActive(true);
            Login.SetActive(!HelperNetWork.ConectadoaLobby_o_Metaverso);

            VR.isOn = helperPTW.CintaMain_MeshEditor.VREnabled.isOn;
            HoradelDia.value = PanelTipoSelectorController.GetHora();

            // This branch sets the final visibility of the lobby, load, login and account buttons,
            // overriding the values set just above; in VR, only StopVR is shown.
            if (HelperNetWork.VRPTWActiva)
            {
                MakeorJoinLobby.SetActive(false);
                LoadExperience.SetActive(false);
                Login.SetActive(false);
                UserAccount.SetActive(false);
                StopVR.SetActive(true);
            }
            else
            {
                MakeorJoinLobby.SetActive(true);
                LoadExperience.SetActive(true);
                Login.SetActive(true);
                UserAccount.SetActive(true);
                StopVR.SetActive(false);
            }
        }
        catch (Exception)
        {

        }
        Cancel=false;
    }

    public void StopVR_Click()
    {
        // VR is turned off before EscapeKey_Click and Play_Click restart play, so the restart runs
        // with VR disabled.
        VR.isOn = false;
        helperPTW.CintaMain_MeshEditor.VREnabled.isOn=false;
        helperPTW.CintaMain_MeshEditor.EscapeKey_Click();
        helperPTW.CintaMain_MeshEditor.Play_Click(false);
        helperPTW.CintaMain_MeshEditor.VREnabled.isOn = VR.isOn;
        Hide();
    }

    public void ToData()
    {
        // While Show is still filling the controls, their values are not copied back to the editor
        // or the time of day.
        if (!Cancel)
        {
            helperPTW.CintaMain_MeshEditor.VREnabled.isOn = VR.isOn;
            PanelTipoSelectorController.SetHora(HoradelDia.value);
        }
    }

    internal void Hide()
    {        
        // Hide releases the player lock taken in Init and restores the visibility and camera
        // recorded there. Its SetActive(false) on this object then triggers OnDisable.
        helperPTW.PlayerActivo.CancelQuitar = false;
        helperPTW.PlayerActivo.Visible(PlayerActivoVisible,false);


        helperPTW.CintaMain_MeshEditor.TPCamera.enabled = TPCameraenabled;        

        PanelOverAll.SetActive(true);
        gameObject.gameObject.SetActive(false);

        CanvasVentanas.SetActive(false);
        InputPTW.CursorDesactivar();
    }

    private void OnDisable()
    {
        // OnDisable always clears the pause. The saved cursor is restored only in play mode and
        // only when no path has asked to keep the current cursor.
        helperPTW.Pause = false;

        if (Application.isPlaying)
        {
            if (!CancelRestaurarCursor)
            {
                CursorPTW.visible = Cursorvisible;
                CursorPTW.lockState = CursorlockState;
            }
        }
        helperPTW.PanelOpcionesModoAutoplayVisible=false;
        helperPTW.CintaMain_MeshEditor.GizmoPlayer.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        CancelRestaurarCursor = false;

        // The cursor state is saved before it is forced visible, so OnDisable can restore what
        // gameplay had.
        Cursorvisible = CursorPTW.visible;
        CursorlockState = CursorPTW.lockState;
        SetCursorVisible(true);
        helperPTW.PanelOpcionesModoAutoplayVisible = true;
        helperPTW.Pause = true;
        helperPTW.CintaMain_MeshEditor.GizmoPlayer.gameObject.SetActive(false);

    }

    private void Update()
    {
        // Pressing Escape while the panel is active does the same as the Resume button.
        if (InputPTW.GetKeyDown(KeyCode.Escape))
        {
            Resume_Click();
        }
    }

    public void Resume_Click()
    {
        Hide();
    }

    public void LoadExperience_Click()
    {
        HelperCache.MsgBox_Iniciar(gameObject, "Load new Experience", "Do you want really exit this experience, and load another one?", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "LoadExperience_MSG");
    }

    public void LoadExperience_MSG()
    {
        // Without a lobby, the load starts at once. In a lobby, the flag is set and the lobby is
        // closed; ExitLobbyOK then calls this method again.
        if (!HelperNetWork.ConectadoaLobby_o_Metaverso)
        {
            StartCoroutine(LoadExperienceAsync());
        }
        else
        {
            HelperNetWork.CargarNuevaExperiencia = true;
            helperPTW.MetaversoController.CloseLobby();
        }
    }
    IEnumerator LoadExperienceAsync()
    {
        // CloseEscena starts leaving play mode. The loop waits one frame at a time until
        // HelperCache.SaliendoPlayMode clears, and only then loads.
        helperPTW.CintaMain_MeshEditor.CloseEscena();
        while (HelperCache.SaliendoPlayMode)
        {
            yield return new WaitForEndOfFrame();
        }
        // Hide turns the cursor off, so the cursor is turned back on after it. The flag stops
        // OnDisable from restoring the cursor state saved earlier.
        CancelRestaurarCursor = true;
        helperPTW.CintaMain_MeshEditor.LoadAll_Click();
        helperPTW.ModoKiosko.Dispose();
        Hide();
        InputPTW.CursorActivar();
    }


    public void Replay_Click()
    {
        HelperCache.MsgBox_Iniciar(gameObject, "Reinit Experience", "Do you want really reinit experience", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "ReinitOK_MSG");
    }

    public void ReinitOK_MSG()
    {
        Hide();
        helperPTW.CintaMain_MeshEditor.EscapeKey_Click();
        helperPTW.CintaMain_MeshEditor.Play_Click(false);
    }

    public void Exit_Click()
    {
        HelperCache.MsgBox_Iniciar(gameObject, "Exit Program", "Do you want quit", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "SalirOK");
    }

    public void SalirOK()
    {
        // In a lobby, the program does not quit directly: it sets SalirdelSIX and closes the
        // lobby, leaving the quit to whatever handles that flag.
        if (!HelperNetWork.ConectadoaLobby_o_Metaverso)
        {
            helperPTW.CintaMain_MeshEditor.Quit();
        }
        else
        {
            HelperNetWork.SalirdelSIX = true;
            helperPTW.MetaversoController.CloseLobby();
        }
        
    }




}
