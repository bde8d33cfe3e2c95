/*
 * Drives the login screen and its display settings panel. Start fills Resoluciones from the screen
 * modes and sets up the resolution and quality sliders. The slider, toggle and button handlers
 * change monitor, resolution, VSync, full screen and quality as the user works them. A login call
 * passes the credentials to helperPTW.Loguearse and sets Estado to Logueandose, and Update then
 * polls helperPTW.HttpRequest each frame until it finishes, handling success or failure once. Show
 * resets the panel and starts a guest login at once when ArgumentosSIX.LoginasGuest is set.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

public class Controller_Login_UI : MonoBehaviour
{
    /// <summary>
    /// Distinct resolutions offered by SliderResolution; the slider value is an index into this
    /// list, so it must stay within 0 to Count - 1.
    /// </summary>
    public List<Vector2> Resoluciones = new List<Vector2>();

    public Toggle FullScreen;
    public Toggle VSync;
    public GameObject CanvasLogin;

    /// SETTINGS
    public TMPro.TextMeshProUGUI BuildVersion;
    public Text LabelResolution;
    public Slider SliderResolution;
    public Slider ActiveMonitor;
    public Text ActiveMonitorLabel;
    public Slider SliderQuality;
    public Text QualityLabel;

    [SerializeField]
    InputField Usuario;

    [SerializeField]
    InputField PassWordLabel;

    [SerializeField]
    GameObject wait;

    [SerializeField]
    GameObject LoguinErrorLabel;

    public TMPro.TextMeshProUGUI MensajeError;
    public GameObject Cargando;

    public RecientesController Recientes;

    [SerializeField]
    private BoxCollider2D ImagenCollision;

    public Toggle VisiblePAss;
   

    public GameObject PanelFondoLogin;

    private void Awake()
    {
        // The slider covers every connected display index, so with a single display both ends are
        // 0.
        ActiveMonitor.maxValue = Display.displays.Length - 1;
        ActiveMonitor.value = 0;
        ActiveMonitorLabel.text = "Monitor " + ActiveMonitor.value.ToString();


        FullScreen.isOn = Screen.fullScreen;
        // Any non-zero vSyncCount counts as on, while Vsync_Change only ever writes 1 or 0.
        VSync.isOn = QualitySettings.vSyncCount != 0;
    }

    public void Vsync_Change()
    {
        QualitySettings.vSyncCount = VSync.isOn ? 1 : 0;
    }

    public void FullScreen_change()
    {
        Screen.fullScreen = FullScreen.isOn;

        // The mode is set explicitly as well: Windowed when leaving full screen, FullScreenWindow
        // when entering it.
        if (Screen.fullScreen == false)
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
        }
        else
        {
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        }
    }

    public void ClearCache_Click()
    {
        // Logs the boolean result of clearing the asset cache.
        DebugPTW.Log(Caching.ClearCache());
    }

    public void ActiveMonitor_Drag()
    {
        int nIndex = (int)ActiveMonitor.value;
        // The slider value is truncated to an index, and the display is activated before the
        // resolution is changed to match it.
        Display.displays[nIndex].Activate();

        ActiveMonitorLabel.text = "Monitor " + ActiveMonitor.value.ToString();

        SetMonitorIndex(nIndex);
    }

    /// <summary>
    /// Only updates the label while dragging; SliderResolution_PointerUp applies the mode when the
    /// pointer is released.
    /// </summary>
    public void SliderResolution_Drag()
    {
        int nSliderResolutionValue = (int)SliderResolution.value;
        LabelResolution.text = Resoluciones[nSliderResolutionValue].x.ToString() +
            " X " +
            Resoluciones[nSliderResolutionValue].y.ToString();
    }

    public void Password_Change()
    {
        // Shows the visibility toggle once the password field is empty.
        if (PassWordLabel.text == "")
        {
            VisiblePAss.gameObject.SetActive(true);
        }
    }



    public void VisiblePass_Click()
    {
        PassWordLabel.contentType = VisiblePAss.isOn ? UnityEngine.UI.InputField.ContentType.Alphanumeric : UnityEngine.UI.InputField.ContentType.Password;
        // Deactivating and reactivating the field makes it redraw its text with the new content
        // type.
        PassWordLabel.gameObject.SetActive(false);
        PassWordLabel.gameObject.SetActive(true);
    }

    public void SetMonitorIndex(int newMonitorIndex)
    {
        // Stores the chosen index, then sizes the window to that display's native width and
        // height, keeping the current full-screen flag.
        PlayerPrefs.SetInt("UnitySelectMonitor", newMonitorIndex);
        Display _display = Display.displays[newMonitorIndex];
        int w = _display.systemWidth;
        int h = _display.systemHeight;


        Screen.SetResolution(w, h, Screen.fullScreen);
    }

    public void SliderResolution_PointerUp()
    {
        int nSliderResolutionValue = (int)SliderResolution.value;

        // Applies the selected mode, refreshes the label, then re-applies the current quality
        // slider value.
        Screen.SetResolution((int)Resoluciones[nSliderResolutionValue].x,
            (int)Resoluciones[nSliderResolutionValue].y,
            Screen.fullScreen);

        LabelResolution.text = Resoluciones[nSliderResolutionValue].x.ToString() +
            " X " +
            Resoluciones[nSliderResolutionValue].y.ToString();

        //logica que cambia la calidad en base a la resolucion.


        SliderQuality_Drag();
    }

    /// <summary>
    /// Returns the index of the current screen resolution in Resoluciones, or the last index when
    /// none matches; with [1024x768, 1920x1080] and a current 2560x1440 it returns 1.
    /// </summary>
    public int ResolucionActualToResolucionesIndex()
    {
        for (int i = 0; i < Resoluciones.Count; i++)
        {
            if (Resoluciones[i].x == Screen.currentResolution.width)
            {
                if (Resoluciones[i].y == Screen.currentResolution.height)
                {
                    return i;
                }
            }
        }


        return Resoluciones.Count - 1;
    }

    public void SliderQuality_Drag()
    {
        // Pushes the slider value into helperPTW.CalidadGrafica and shows its text form.
        helperPTW.CalidadGrafica = (int)SliderQuality.value;

        QualityLabel.text = helperPTW.CalidadGraficaToText();
    }

    public void Salir_Click()
    {
        Application.Quit();
    }


    void Start()
    {
        BuildVersion.text = "SIX 3D MeshMaker Build Version:" + helperPTW.CintaMain_MeshEditor.ProgramVersion;
        // Restores the credentials saved by the last successful login; a failed login clears them.
        Usuario.text = PlayerPrefs.GetString("usuario");
        PassWordLabel.text = PlayerPrefs.GetString("pass");
        // The main camera stays off while the login screen is up, and Update turns it back on
        // after a successful login.
        helperPTW.CamaraPrincipalTransformada1(true).gameObject.SetActive(false);


        Resolution[] _resolutions = Screen.resolutions;

        for (int i = 0; i < _resolutions.Length; i++)
        {
            // Keeps only modes larger than 800x600 in both dimensions.
            if (_resolutions[i].width > 800 && _resolutions[i].height > 600)
            {
                // Find returns Vector2.zero when nothing matches, so a size already listed, such
                // as 1920x1080 reported again at another refresh rate, is skipped and each size
                // appears once.
                if (Resoluciones.Find(e => { return e.x == _resolutions[i].width && e.y == _resolutions[i].height; }) == Vector2.zero)
                {
                    Resoluciones.Add(new Vector2(_resolutions[i].width, _resolutions[i].height));
                }
            }
        }

        // Assumes at least one mode passed the filter, since the label below reads Resoluciones at
        // the slider index.
        SliderResolution.maxValue = Resoluciones.Count - 1;
        SliderResolution.value = ResolucionActualToResolucionesIndex();

        int nSliderResolutionValue = (int)SliderResolution.value;
        LabelResolution.text = Resoluciones[nSliderResolutionValue].x.ToString() +
                    " X " +
                    Resoluciones[nSliderResolutionValue].y.ToString();

        SliderQuality_Drag();
    }





    /// <summary>
    /// Update only acts on Logueandose; Logueado marks a response as handled, and LoadScene sets
    /// CargadoEscena.
    /// </summary>
    public enum EstadodeLogueo { Esperando, Logueandose, Logueado, CargadoEscena, EscenaCargada }

    AsyncOperation ao;
    bool doneLoadingScene = false;
    string InputField;

    public void MakeNewAccount_Click()
    {
        HelperNetWork.PanelCuentasSixController.ShowCrearCuenta();
    }

    public void RecuperarContraseña_Click()
    {
        HelperNetWork.PanelCuentasSixController.ShowRecuperarContraseña();
    }

    public void LoginErrorCerrar_Click()
    {
        LoguinErrorLabel.SetActive(false);
    }

    EstadodeLogueo Estado = EstadodeLogueo.Esperando;


    #region Loguin     
    void Update()
    {
        // Recent items are refreshed every frame, whatever the login state.
        Recientes.UpdateRecientes();

        if (Estado == EstadodeLogueo.Logueandose)
        {
            if (helperPTW.HttpRequest.Finalizado())
            {
                // Leaving Logueandose here stops later frames from handling the same response
                // again.
                Estado = EstadodeLogueo.Logueado;

                DebugPTW.Log(helperPTW.HttpRequest.Respuesta);

                // Ologin.Logueado judges the response; on success, Ologin's fields supply the user
                // id, public name and avatar used below.
                if (Ologin.Logueado(helperPTW.HttpRequest.Respuesta))
                {
                    helperPTW.MetaversoController.AwakeINT();
                    helperPTW.MetaversoController.Hide();

                    HelperCache.IDUsuario = Ologin.IDUsuario.ToLong();

                    HelperNetWork.SetLoginInfo(
                        Ologin.IDUsuario.ToLong(),
                        Ologin.NombrePublico,
                        Ologin.URLAvatar
                        );

                    helperPTW.MetaversoController.CrearAvatarFromLogin(true);

                    wait.SetActive(false);
                    LoguinErrorLabel.SetActive(false);

                    // Credentials are saved only after a successful login.
                    PlayerPrefs.SetString("usuario", Usuario.text);
                    PlayerPrefs.SetString("pass", PassWordLabel.text);

                    Ologin.NombreUsuario_Login = Usuario.text;

                    helperPTW.ProfileIcon = (Texture2D)Resources.Load("Images\\profileicon");

                    // Hides this panel; the branch below either starts the loading screen or, when
                    // logging in from inside an experience, returns to the scene with kiosk mode
                    // on.
                    this.gameObject.SetActive(false);

                    if (!helperPTW.LoginDentrodeExperiencia)
                    {
                        Cargando.SetActive(true);
                        Cargando.GetComponent<cargando_UI>().inicializar(true);
                        helperPTW.CamaraPrincipalTransformada1(true).gameObject.SetActive(true);


                    }
                    else
                    {

                        helperPTW.CamaraPrincipalTransformada1(true).gameObject.SetActive(true);
                        CanvasLogin.SetActive(false);
                        helperPTW.CreandoEnviromentInicial = false;
                        helperPTW.ModoKiosko.enabled = true;


                    }

                }
                else
                {
                    LoguinErrorLabel.SetActive(true);

                    // Clears saved credentials so the next Start does not refill a rejected login.
                    PlayerPrefs.SetString("usuario", "");
                    PlayerPrefs.SetString("pass", "");

                    // A response of size 0 is taken as no connection; otherwise the error message
                    // from Ologin is shown.
                    if (helperPTW.HttpRequest.size != 0)
                    {
                        MensajeError.text = Ologin.MensajeError;
                    }
                    else
                    {
                        MensajeError.text = "Check Internet Connection!!!";
                    }


                    wait.SetActive(false);
                }
            }
        }
    }
    #endregion

    IEnumerator LoadScene(int NextSceneIndex)
    {
        // Starts the async load and marks the state before yielding, so the coroutine resumes only
        // once the scene has loaded.
        ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(NextSceneIndex);
        Estado = EstadodeLogueo.CargadoEscena;
        yield return ao;
    }

    public void MostrarTeclado(string InputField)
    {
    }

    public void Teclado_OK(string Palabra)
    {
        // The InputField string picks the target field; any value other than "Usuario" or
        // "Password" leaves both fields unchanged.
        if (InputField == "Usuario")
        {
            Usuario.text = Palabra;
        }
        else if (InputField == "Password")
        {
            PassWordLabel.text = Palabra;
        }
    }

    #region Login
    public void Loguin_Guest()
    {
        // A guest login sends an empty user and password.
        loguin("", "");
    }


    public void loguin()
    {
        loguin(Usuario.text, PassWordLabel.text);
    }

    /// <summary>
    /// Hides any earlier error, starts the request, shows the wait indicator and sets Estado so
    /// Update begins polling.
    /// </summary>
    public void loguin(string user, string pass)
    {
        LoguinErrorLabel.SetActive(false);

        helperPTW.Loguearse(user, pass);
        wait.SetActive(true);

        Estado = EstadodeLogueo.Logueandose;
    }
    #endregion

    internal void Show()
    {
        // Shares the loading object with helperPTW and keeps it hidden until a login succeeds.
        helperPTW.Cargando = Cargando;
        Cargando.SetActive(false);
        helperPTW.CintaMain_MeshEditor.CanvasLogin.SetActive(true);

        PanelFondoLogin.SetActive(true);
        helperPTW.CamaraPrincipalTransformada1(true).gameObject.SetActive(false);


        gameObject.SetActive(true);
        LoguinErrorLabel.SetActive(false);
        wait.SetActive(false);

        // Each showing gives ImagenCollision a new material with random bounciness between 0.25
        // and 1.25 and friction 0.4.
        PhysicsMaterial2D NoFriction = new PhysicsMaterial2D("reboteLogin");
        NoFriction.bounciness = UnityEngine.Random.Range(0.25f, 1.25f);
        NoFriction.friction = 0.4f;
        ImagenCollision.sharedMaterial = NoFriction;



        gameObject.SetActive(true);
        // With the guest flag set, login starts immediately without user input.
        if (ArgumentosSIX.LoginasGuest)
        {
            Loguin_Guest();
        }
    }

    private void OnDisable()
    {
    }
}
