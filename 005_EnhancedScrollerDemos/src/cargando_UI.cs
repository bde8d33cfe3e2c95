/*
 * Runs the scene loading screen: it shows and hides the panels and gets a scene's scenario and
 * land bytes from history, the local cache or two downloads while moving the progress bars. It
 * then raises DescargadoFicheroMM with the bytes and bars for a subscriber, and
 * FinCargaEInstanciacion closes the screen afterwards. The static
 * HelperNetWork.CargandoSIXFromPortalSix flag is set by Show and cleared by
 * FinCargaEInstanciacion. Hide ignores calls while the flag is true, and Update uses it to sync
 * the portal view each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using PorralCore;
using UnityEngine.UI;

public class cargando_UI : MonoBehaviour
{

    public GameObject CanvasLogin;
    public CintaMain_MeshEditor CintaMain;
    public TextMeshProUGUI NombreEscena;
    public TextMeshProUGUI NombreEscena1;
    public TextMeshProUGUI DescripcionEscena;
    public CanvasFotoEscenaFromPortalController CanvasFotoEscenaFromPortal;
    public RawImage FotoEscenaRaw;
    public GameObject FotoEscena;
    public GameObject FotoEscenaFromPortal;
    public GameObject Cancel;
    public RecientesController Recientes;
    [SerializeField]
    private GameObject LoginScreen;
    /// <summary>
    /// Whether Cancel_Click may hide the screen instead of quitting; set by inicializar and Show.
    /// </summary>
    private bool CancelEnabled = false;
    private EstadoEnvio Estado;
    public List<Transform> LetrasSix = new List<Transform>();
    public bool CancelUpdate = false;
    /// <summary>
    /// Matches LetrasSix by index and is filled once in Awake, so LetrasSix must not gain entries
    /// afterwards or InitPosicionLetras reads past the end.
    /// </summary>
    private List<Vector2> PosicionInicialLetras = new List<Vector2>();
    private string url;
    public ProgresoPTW Progreso2;
    public ProgresoPTW Progreso1;
    public ProgresoPTW Progreso3;
    public ProgresoPTW Progreso21;
    public ProgresoPTW Progreso11;
    public ProgresoPTW Progreso31;
    public GameObject PanelFondoLogin;
    public ProfileIconController ProfileIcon;
    private EstadoCarga EstadoDeCarga = EstadoCarga.Esperando;
    /// <summary>
    /// Carries the scenario and land bytes, the item, and the three bars for the handler to keep
    /// reporting into; in CargarFicheroAsync either byte array may be null.
    /// </summary>
    public delegate void DescargadoFicheroMMDelegado(byte[] Fichero, byte[] FicheroEnviroment, RecienteItem_Data RecienteItem_Data,
                                                        ProgresoPTW Progreso1,
                                                        ProgresoPTW Progreso3,
                                                        ProgresoPTW Progreso2);
    public event DescargadoFicheroMMDelegado DescargadoFicheroMM;
    [SerializeField]
    private GameObject CargarProgreso;
    private void Awake()
    {
        for (int i = 0; i < LetrasSix.Count; i++)
        {
            PosicionInicialLetras.Add(LetrasSix[i].localPosition);
        }
    }
    private void InitPosicionLetras()
    {
        for (int i = 0; i < LetrasSix.Count; i++)
        {
            LetrasSix[i].localPosition = PosicionInicialLetras[i];
        }
    }
    public void inicializar(bool MostrarRecientes = true, bool CancelEnabled = false)
    {
        // Publishes these bars through helperPTW's static fields.
        helperPTW.Progreso2 = Progreso2;
        helperPTW.Progreso3 = Progreso3;
        CintaMain.DesactivarCamaras(true);
        this.CancelEnabled = CancelEnabled;
        Cancel.SetActive(true);
        InitPosicionLetras();
        helperPTW.CamaraPrincipalTransformada1(true).gameObject.SetActive(false);
        LoginScreen.SetActive(false);
        gameObject.SetActive(true);
        Estado = EstadoEnvio.Esperando;
        CancelUpdate = false;
        EstadoDeCarga = EstadoCarga.Esperando;
        Progreso2.Init("", 1f, TipoBarraProgreso.Normal, 0f);
        Progreso21.Init("", 1f, TipoBarraProgreso.Normal, 0f);
        PanelFondoLogin.gameObject.SetActive(true);
        Progreso2.transform.gameObject.SetActive(false);
        Progreso1.transform.gameObject.SetActive(false);

        // With no last scene recorded, escenaMM is closed and the screen activated just above is
        // hidden again; otherwise only the file progress panel is hidden until a load starts.
        if (Ologin.UltimaEscena == "")
        {
            helperPTW.escenaMM.Close();
            gameObject.SetActive(false);
        }
        else
        {
            CargarProgreso.SetActive(false);
        }
        ProfileIcon.CargarFoto(Ologin.ProfileIconData);
        if (MostrarRecientes)
            Recientes.Show(false,CancelEnabled);

    }
    /// <summary>
    /// StartCoroutine runs on this component, so the GameObject must be active when this is called;
    /// Unity does not start coroutines on inactive objects.
    /// </summary>
    internal void CargarFicheroFromHistorial(FilesItemHistory FilesItemHistory, RecienteItem_Data RecienteItemData, Texture Foto)
    {
        StartCoroutine(CargarFicheroFromHistorialAsync(FilesItemHistory, RecienteItemData, Foto));
    }
    /// <summary>
    /// Loads a scene already held in history, with no cache or network access: the XML and Land
    /// files from FilesItemHistory are passed straight on.
    /// </summary>
    public IEnumerator CargarFicheroFromHistorialAsync(FilesItemHistory FilesItemHistory, RecienteItem_Data RecienteItemData, Texture Foto)
    {
        // A null Foto falls back to the item's presentation icon.
        if (Foto==null)
             FotoEscenaRaw.texture = RecienteItemData.IconoPresentacion;
        else
            FotoEscenaRaw.texture = Foto;

        CanvasFotoEscenaFromPortal.Init(FotoEscenaRaw.texture, HelperNetWork.MiAvatarCabezaTransform);
        NombreEscena.text = RecienteItemData.NombreSixCaption;
        NombreEscena1.text = NombreEscena.text;
        DescripcionEscena.text = RecienteItemData.DescripcionCaption;

        CargarProgreso.SetActive(true);
        Progreso2.gameObject.SetActive(true);
        Progreso1.gameObject.SetActive(true);
        Progreso2.value = 0;
        Progreso1.value = 0;
        Progreso3.value = 0;
        // Lets the frame finish so the reset bars and captions are drawn before the handler runs.
        yield return new WaitForEndOfFrame();

        byte[] FicheroEscenario = FilesItemHistory.DameFichero(TipoFileItemHistory.XML);
        byte[] FicheroEnviroment = FilesItemHistory.DameFichero(TipoFileItemHistory.Land);
        EnviromentPTW.Voxeland.Modificado = false;

        DescargadoFicheroMM?.Invoke(FicheroEscenario,
            FicheroEnviroment,
            RecienteItemData,
            Progreso1,
            Progreso3,
            Progreso2);

        yield break;

    }

    internal void CargarFichero(RecienteItem_Data RecienteItemData)
    {
        StartCoroutine(CargarFicheroAsync(RecienteItemData));
    }
    /// <summary>
    /// Posts a usage record naming the viewer (Ologin.IDUsuario), the scene's creator and the scene
    /// id; the response is not read here.
    /// </summary>
    public void UpdateVisualizaciones(RecienteItem_Data RecienteItemData)
    {
        PorralCore.HTTPPTW Http = new PorralCore.HTTPPTW(helperPTW.ServidorURL + "/formularios/EstadisticasUso/SIXCargado.aspx");
        Http.AddField("idusuario", Ologin.IDUsuario);
        Http.AddField("IDCreador", RecienteItemData.IDusuario);
        Http.AddField("IDSix1", RecienteItemData.IDSix1);


        Http.Send(true);
        
    }

    /// <summary>
    /// Tries the local cache first. On a miss it downloads the .sixmm scenario and then the
    /// .SixLandZ land file, caches each non-empty successful result, and raises DescargadoFicheroMM
    /// once at the end whatever the outcome.
    /// </summary>
    public IEnumerator CargarFicheroAsync(RecienteItem_Data RecienteItemData)
    {
        // The usage record is sent on every call, before the cache is checked.
        UpdateVisualizaciones(RecienteItemData);
        FotoEscenaRaw.texture = RecienteItemData.IconoPresentacion;
        CanvasFotoEscenaFromPortal.Init(FotoEscenaRaw.texture, HelperNetWork.MiAvatarTransform);
        NombreEscena.text = RecienteItemData.NombreSixCaption;
        NombreEscena1.text = NombreEscena.text;
        DescripcionEscena.text = RecienteItemData.DescripcionCaption;

        CargarProgreso.SetActive(true);
        Progreso2.gameObject.SetActive(true);
        Progreso1.gameObject.SetActive(true);
        Progreso2.value = 0;
        Progreso1.value = 0;
        Progreso3.value = 0;
        yield return new WaitForEndOfFrame();

        EnviromentPTW.Voxeland.Modificado = false;

        // DameFicheroSixMM writes both through out, so on a miss these keep what it wrote until a
        // download replaces them.
        byte[] FicheroEscenario = null, FicheroEnviroment = null;

        // A cache hit fills both bars, raises the event and returns without any download.
        if (HelperCache.DameFicheroSixMM(RecienteItemData, out FicheroEscenario, out FicheroEnviroment))
        {
            Progreso2.value = 1f;
            Progreso1.value = 1f;

            DescargadoFicheroMM?.Invoke(FicheroEscenario,
                FicheroEnviroment,
                RecienteItemData,
                Progreso1,
                Progreso3,
                Progreso2);

            yield break;
        }

        // The folder and the file name both come from the requested item.
        string Url = helperPTW.ServidorURL + "/SIX/presentaciones/" + RecienteItemData.IDusuario + "/Sixs/" + RecienteItemData.NombreFicheroSIXGuardar + "/" + RecienteItemData.NombreFicheroSIXGuardar + ".sixmm";
        DebugPTW.Log(Url);
        WWW wwwSIXMM = new WWW(Url);

        Progreso2.gameObject.SetActive(true);
        Progreso1.gameObject.SetActive(true);
        Progreso2.value = 0;
        Progreso1.value = 0;
        Progreso3.value = 0;
        // Polls once per frame and shows progress on two bars. Progress runs from 0 to 1, so 40%
        // fetched shows as 0.4.
        while (!wwwSIXMM.isDone)
        {
            Progreso2.value = wwwSIXMM.progress;
            Progreso1.value = wwwSIXMM.progress;
            yield return new WaitForEndOfFrame();
        }
        Progreso2.value = 0;
        Progreso1.value = 1;

        // Success means no error text. Only then are non-empty bytes cached under the item's file
        // name and creator id and used as the scenario.
        if (wwwSIXMM.error == null || wwwSIXMM.error == "")
        {

            if (wwwSIXMM.bytes != null && wwwSIXMM.bytes.Length > 0)
            {
                HelperCache.GuardaFicheroSixMM(RecienteItemData.NombreFicheroSIXGuardar, RecienteItemData.IDusuario, wwwSIXMM.bytes);
                FicheroEscenario = wwwSIXMM.bytes;
            }
        }
        

        // An error only shows a message box; loading goes on to the land file.
        if (wwwSIXMM.error!=null && wwwSIXMM.error != "")
            HelperCache.MsgBox_Iniciar(this.gameObject, "Loading SIX File Error", wwwSIXMM.error, MsgboxIcon.Error, MsgboxButtons.OK);



        Url = helperPTW.ServidorURL + "/SIX/presentaciones/" + RecienteItemData.IDusuario + "/Sixs/" + RecienteItemData.NombreFicheroSIXGuardar + "/" + RecienteItemData.NombreFicheroSIXGuardar + ".SixLandZ";
        DebugPTW.Log(Url);
        WWW WWWenviroment = new WWW(Url);

        Progreso2.gameObject.SetActive(true);
        Progreso1.gameObject.SetActive(true);
        Progreso2.value = 0;
        Progreso1.value = 0;
        Progreso3.value = 0;


        while (!WWWenviroment.isDone)
        {
            Progreso2.value = WWWenviroment.progress;
            Progreso1.value = WWWenviroment.progress;
            yield return new WaitForEndOfFrame();
        }
        Progreso2.value = 0;
        Progreso1.value = 1;

    
        if (WWWenviroment.error == null || WWWenviroment.error == "")
        {

            if (WWWenviroment.bytes != null && WWWenviroment.bytes.Length > 0)
            {
                HelperCache.GuardaFicheroSixEnviroment(RecienteItemData.NombreFicheroSIXGuardar, RecienteItemData.IDusuario, WWWenviroment.bytes);
                FicheroEnviroment = WWWenviroment.bytes;
            }
        }

        // As with the scenario, an error leaves FicheroEnviroment unreplaced and does not stop the
        // event below.
        if (WWWenviroment.error != null && WWWenviroment.error != "")
            HelperCache.MsgBox_Iniciar(this.gameObject, "Loading Land File Error", WWWenviroment.error, MsgboxIcon.Error, MsgboxButtons.OK);

        // Raised on every path that reaches here, so the handler must cope with missing files.
        DescargadoFicheroMM?.Invoke(FicheroEscenario,
            FicheroEnviroment,
            RecienteItemData,
            Progreso1,
            Progreso3,
            Progreso2);


    }
    /// <summary>
    /// The flag is cleared before Hide, which would otherwise ignore the call while a portal load
    /// is marked.
    /// </summary>
    public void FinCargaEInstanciacion()
    {
        HelperNetWork.CargandoSIXFromPortalSix = false;
        CargarProgreso.SetActive(false);
        Hide();
    }

    /// <summary>
    /// In kiosk mode, a Yes/No box names SalirOK_MSG as its reply method. Otherwise, if cancelling
    /// was enabled, the editor camera is restored and the screen hidden; if not, the application
    /// quits.
    /// </summary>
    public void Cancel_Click()
    {
        if (helperPTW.ModoKiosko.Activo)
        {
            HelperCache.MsgBox_Iniciar(this.gameObject, "Exit Program", "Do you want quit", MsgboxIcon.Question, MsgboxButtons.Yes_No, "SalirOK_MSG");
        }
        else
        {
            if (CancelEnabled)
            {
                CintaMain.Camara.gameObject.SetActive(true);
                Hide();
                return;
            }
            Application.Quit();
        }
    }
    public void SalirOK_MSG()
    {
        Application.Quit();
    }
    /// <summary>
    /// Shows the plain, non-portal variant without cancel, and only if the screen is not already
    /// active in the hierarchy; an inactive parent also counts as not active.
    /// </summary>
    public void Show()
    {
        if (!gameObject.activeInHierarchy)
        Show(false,false);
    }
    /// <summary>
    /// FromPortal chooses between the normal scene photo and the portal photo canvas and sets the
    /// shared loading flag. The main camera stays disabled while the screen is up, and Hide
    /// re-enables it.
    /// </summary>
    public void Show(bool ShowCancelButton, bool FromPortal)
    {
        HelperNetWork.CargandoSIXFromPortalSix = FromPortal;
        CanvasLogin.SetActive(true);

        gameObject.SetActive(true);
        CancelEnabled = ShowCancelButton;
        Cancel.SetActive(true);
        FotoEscena.SetActive(!FromPortal);
        FotoEscenaFromPortal.SetActive(FromPortal);
        CanvasFotoEscenaFromPortal.gameObject.SetActive(FromPortal);
        if (helperPTW.Cameramain != null)
        helperPTW.Cameramain.enabled = false;


    }
    /// <summary>
    /// Ignores the call until CargandoSIXFromPortalSix is cleared, as FinCargaEInstanciacion does
    /// before calling here.
    /// </summary>
    public void Hide()
    {
        if (!HelperNetWork.CargandoSIXFromPortalSix)
        {
            PanelFondoLogin.SetActive(false);
            LoginScreen.SetActive(false);
            gameObject.SetActive(false);
            CanvasLogin.SetActive(false);
            if (helperPTW.Cameramain != null)
                helperPTW.Cameramain.enabled = true;
            CanvasFotoEscenaFromPortal.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Runs every frame while active. During a portal load it copies each main bar's maximum and
    /// value into its twin (Progreso2 into Progreso21, and so on). It also keeps the third-person
    /// camera off and the profile icon hidden, and places the player avatar, made visible, on the
    /// portal pivot.
    /// </summary>
    private void Update()
    {
        Recientes.UpdateRecientes();
        if(HelperNetWork.CargandoSIXFromPortalSix)
        {
            
            Progreso21.MaxValue = Progreso2.MaxValue;
            Progreso21.value = Progreso2.value;
            Progreso31.MaxValue = Progreso3.MaxValue;
            Progreso31.value = Progreso3.value;
            Progreso11.MaxValue = Progreso1.MaxValue;
            Progreso11.value = Progreso1.value;
            ProfileIcon.gameObject.SetActive(false);
            helperPTW.CintaMain_MeshEditor.TPCamera.enabled = false;
            if (HelperNetWork.MiAvatarTransform!=null)
            {
                HelperNetWork.MiAvatarTransform.transform.position = CanvasFotoEscenaFromPortal.PivotAvatar.position;
                HelperNetWork.MiAvatarTransform.gameObject.SetActive(true);
                HelperNetWork.MiAvatarTransform.gameObject.SetActive(true);
                HelperNetWork.MiAvatarTransform.parent.gameObject.SetActive(true);
                // Moves the avatar's parent to the scene root, so it no longer follows its former
                // parent.
                HelperNetWork.MiAvatarTransform.parent.SetParent(null);
            }
            FotoEscenaFromPortal.SetActive(true);
            CanvasFotoEscenaFromPortal.Show();
            if (HelperCache.MiAvatar.AvatarOculto)
                HelperCache.MiAvatar.VisibleAvatar(true);
        }

    }

}
