/*
 * Runs a shared PDF presentation panel for a master and its viewers. A PDF picked in a file dialog
 * is uploaded over HTTP, and DescargarPDF fetches one by owner and PDF ID. On the master, Update
 * broadcasts the serialized SIXPPSync state every SecondsSincronizar seconds through
 * SIXPTWsyncBytes. Viewers pass received state to SincronizarSIXPP, which follows the page or
 * switches to the screen-share receiver panel. On each page change, the page's first web link
 * decides whether the PDF view, a YouTube player or a browser is shown. Screen-share datagrams are
 * relayed out one by one through an event and in to MPTW_Manager.
 */
using PorralCore;
using Paroxe.PdfRenderer;
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class SIXPPEditorController : MonoBehaviour
{
    public delegate void ByteArrayDelegate(byte[] data);
    public delegate void ErrorDescargaFicheroDelegate(long iDUsuarioPropietarioPDF, long iDPDF, string error);
    public delegate void BoleanDelegate (bool valor);
    public delegate void StringDelegate(string cadena);

    public bool SoyMaster = true;
    /// <summary>
    /// Carries serialized SIXPPSync state and is raised only from Update while SoyMaster is true.
    /// </summary>
    public event ByteArrayDelegate SIXPTWsyncBytes;
    public event ByteArrayDelegate ScreenShareBytesProcesadosParaMandar;
    public event HelperNetWork.SinArgumentosDelegate Abrierto_SIXPPFromOpcionesLobby;
    public event HelperNetWork.SinArgumentosDelegate Cerrado_SIXPP;
    public event BoleanDelegate ShareScreen_SIXPP;

    public event StringDelegate CargarFichero;
    public event StringDelegate ErrorCargandoFichero;
    public event ErrorDescargaFicheroDelegate ErrorDescargadoFichero;

    public GameObject SendingFile;
    public Slider SendingProgress;
    public TextMeshProUGUI SendingText;
    /// <summary>
    /// Seconds accumulated since the last state broadcast.
    /// </summary>
    float Tiempoactivo;
    public bool SIXPPEditorPantallaCompleta = true;
    public SIXPPSync SIXPPSync;
    public PDFViewer PDFViewer;
    public GameObject PanelMaster;
    public GameObject PanelZoom;
    public GameObject PanelCerrar;
    public GameObject PanelreceiverScreen;
    public LightShaft.Scripts.YoutubePlayer YoutubePlayer;
    public GameObject VideoPlayer;
    public BrowserPTW Browser;
    public ScrollRect ViewPort;
    public GameObject ScrollBarCorner;
    public float SecondsSincronizar = 0.5f;
    public Toggle SharedScreen;
    public ShareScreenPTW PanelSharedScreen;
    public GameObject PanelSharingMonitorCaption;
    [SerializeField]
    bool _MostrarScrollBars = true;
    public bool MostrarScrollBars
    {
        get => _MostrarScrollBars;
        set
        {
            _MostrarScrollBars = value;
            UpdateMostrarScrollBars();
        }
    }
    byte[] PDFFile;
    long iDUsuarioPropietarioPDF;
    long iDPDF;
    bool DesactivarMainCamera=true;
    /// <summary>
    /// Guards Awake so the event subscriptions are made only once.
    /// </summary>
    bool Inicializado = false;
    public bool _ScrollRectEnabled = true;
    public bool ScrollRectEnabled { get => _ScrollRectEnabled;
        set
        {
            // Scrolling can be turned on only for the master; viewers always end up with false.
            _ScrollRectEnabled = value && SoyMaster;

            UpdateMostrarScrollBars();
            ViewPort.enabled = _ScrollRectEnabled;
        }
    }

    public void UpdateMostrarScrollBars()
    {
        // Scroll bars and their corner show only when scrolling is enabled and MostrarScrollBars
        // is set.
        PDFViewer.ShowVerticalScrollBar = _ScrollRectEnabled && MostrarScrollBars;
        PDFViewer.ShowHorizontalScrollBar = _ScrollRectEnabled && MostrarScrollBars;
        ScrollBarCorner.gameObject.SetActive(_ScrollRectEnabled && MostrarScrollBars);
    }

    public void MonitorCambiadoIndex_MSG(bool valor)
    {
    }

    private void Awake()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            PDFViewer.OnCurrentPageChanged += PDFViewer_OnCurrentPageChanged;
            PanelSharedScreen.EnviarChunks += PanelSharedScreen_EnviarChunks;
            SIXPPSync = new SIXPPSync();
            if (SIXPPEditorPantallaCompleta)
                HelperNetWork.AbrirSIXPPFromOpcionesLobby += HelperNetWork_AbrirSIXPPFromOpcionesLobby;

            UpdateMostrarScrollBars();
        }
    }

    private void OnDestroy()
    {
        HelperNetWork.AbrirSIXPPFromOpcionesLobby -= HelperNetWork_AbrirSIXPPFromOpcionesLobby;
    }

    private void PanelSharedScreen_EnviarChunks(List<byte[]> Chunks)
    {
        // Raises the event once per datagram, in list order.
        for (int i = 0, c = Chunks.Count; i < c; i++)
        {
            ScreenShareBytesProcesadosParaMandar?.Invoke(Chunks[i]);
        }
    }

    public void BytesScreenShareRecibidos(byte[] data)
    {
        MPTW_Manager.ProcesarChunk(data);
    }

    void HelperNetWork_AbrirSIXPPFromOpcionesLobby()
    {
        InitFromLobbyOpciones();
    }

    public void InitFromLobbyOpciones()
    {
        Init(true, true);
    }


    public void Init(bool SoyMaster,bool DesactivarMainCamera)
    {
        Show();

        this.SoyMaster = SoyMaster;
        PanelMaster.SetActive(this.SoyMaster);
        PanelCerrar.SetActive(this.SoyMaster);

        // Viewers get no scroll bars, thumbnails or bookmarks; the MostrarScrollBars setter also
        // refreshes the scroll bar state.
        MostrarScrollBars = this.SoyMaster;
        PDFViewer.ShowThumbnailsViewer = this.SoyMaster;
        PDFViewer.ShowBookmarksViewer = this.SoyMaster;

       
        SIXPPSync.SharingScreen = false;
        this.DesactivarMainCamera = DesactivarMainCamera;
        // The flag is kept so Hide can re-enable the main camera it disables here.
        if (this.DesactivarMainCamera)
        {
            HelperNetWork.MainCamera.gameObject.SetActive(false);
        }
        UpdateMostrarScrollBars();
    }

    string PathFicheroUpload;
    public void AbrirPdf_Click()
    {
        string[] Filtros = new[] { ".pdf" };
        SimpleFileBrowser.FileBrowser.SetFilters(false, Filtros);
        // Lists files and folders with multi-selection, starting at c:/, but FileBrowserOK uses
        // only the first selected path.
        SimpleFileBrowser.FileBrowser.ShowLoadDialog(new SimpleFileBrowser.FileBrowser.OnSuccess(FileBrowserOK), FileBrowserCancel, SimpleFileBrowser.FileBrowser.PickMode.FilesAndFolders, allowMultiSelection: true, "c:/", null, "Load", "Select");
    }

    private void FileBrowserCancel()
    {
    }

    private void FileBrowserOK(string[] paths)
    {
        PathFicheroUpload = paths[0];
        HTTPPTW P = new HTTPPTW(HelperCache.ServidorURL + "/formularios/Account/Lobby/GuardarPDFPresentacion.aspx");
        P.AddField("IDU", Ologin.IDUsuario);
        P.AddField("N", Path.GetFileName(PathFicheroUpload));
        
        // The bytes are kept in PDFFile so a successful upload can load them into the viewer
        // without downloading them again.
        PDFFile = File.ReadAllBytes(paths[0]);
        SendingText.text = "Sending File ";
        P.AddFileData("File1", PDFFile);
        P.Send(true, SendPDFOK, SendPDFKO, SendPDFProgress);
    }

    private void SendPDFProgress(float progreso, float Deltabytes, float TotalBytes, HTTPPTW HTTPPTW)
    {
        SendingFile.gameObject.SetActive(true);
        SendingProgress.value = progreso;

    }

    private void SendPDFKO(string result, HTTPPTW HTTPPTW)
    {
        SendingFile.gameObject.SetActive(false);
        ErrorCargandoFichero?.Invoke(PathFicheroUpload);
    }

    private void SendPDFOK(string result, HTTPPTW HTTPPTW)
    {
        SendingFile.gameObject.SetActive(false);
        // The reply is read as fields separated by '#': "OK" followed by the new PDF ID in base64.
        // Any other first field only hides the progress panel and leaves the viewer and sync state
        // unchanged.
        string[] Resultados = result.Split("#");
        if (Resultados[0] == "OK")
        {
            string ID = Resultados[1].Decode64toString();
            PDFViewer.LoadDocumentFromBuffer(PDFFile, 0);
            SIXPPSync.SharingScreen = false;
            // Sync state now names the uploaded PDF and its uploader and restarts at page 0 for
            // Update to broadcast; CargarFichero passes on the decoded ID.
            SIXPPSync.IDPdf = ID.ToLong();
            SIXPPSync.IDusuario = Ologin.IDUsuario.ToLong();
            SIXPPSync.PaginaIndex = 0;
            CargarFichero?.Invoke(ID);
        }
    }

    public void SincronizarSIXPP(byte[] data)
    {
        // Overwrites every field of the local SIXPPSync value with the received state.
        SIXPPSync.FromBytes(data);

        if (SIXPPSync.SharingScreen)
        {
            // CompartirEscritorioAbierto records the panel state, so the panel is switched only
            // when sharing actually changes.
            if (!CompartirEscritorioAbierto)
                CompartiendoEscritorio(true);
        }
        else
        {
            if (CompartirEscritorioAbierto)
                CompartiendoEscritorio(false);
            // Following the master's page applies only while no screen is shared.
            PDFViewer.CurrentPageIndex = SIXPPSync.PaginaIndex;
        }
    }

    internal void DescargarPDF(long iDUsuarioPropietarioPDF, long iDPDF)
    {
        this.iDUsuarioPropietarioPDF = iDUsuarioPropietarioPDF;
        this.iDPDF = iDPDF;
        SendingText.text = "Download File ";
        // The server path is built from the owner's ID and the PDF ID. Both IDs are stored first
        // so DescargaPDFKO can report them.
        new HTTPPTW(HelperCache.ServidorURL + "/SIX/Presentaciones/" + iDUsuarioPropietarioPDF.ToString() + "/Planos/" + iDPDF.ToString() + ".pdf").Send(false, DescargaPDFOK, DescargaPDFKO, DescargaPDFProgreso,false);
    }

    private void DescargaPDFProgreso(float progreso, float Deltabytes, float TotalBytes, HTTPPTW HTTPPTW)
    {
        SendingFile.gameObject.SetActive(true);
        SendingProgress.value = progreso;
    }

    private void DescargaPDFKO(string result, HTTPPTW HTTPPTW)
    {
        SendingFile.gameObject.SetActive(false);
        ErrorDescargadoFichero?.Invoke(iDUsuarioPropietarioPDF, iDPDF, result);
    }

    private void DescargaPDFOK(string result, HTTPPTW HTTPPTW)
    {
        SendingFile.gameObject.SetActive(false);
        // Loads the downloaded bytes from the request object; PDFFile keeps the last uploaded
        // file.
        PDFViewer.LoadDocumentFromBuffer(HTTPPTW.FileFromServer, 0);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void ShareScreen_click()
    {
        // Turning sharing on sets the sync flag viewers react to, raises ShareScreen_SIXPP and
        // starts the sharing panel; turning it off reverses each step.
        if (SharedScreen.isOn)
        {
            SIXPPSync.SharingScreen = true;
            ShareScreen_SIXPP?.Invoke(true);
            PanelSharedScreen.Init(SoyMaster);
            PanelSharingMonitorCaption.SetActive(true);
        }
        else
        {
            SIXPPSync.SharingScreen = false;
            ShareScreen_SIXPP?.Invoke(false);
            PanelSharedScreen.Hide();
            PanelSharingMonitorCaption.SetActive(false);
        }
    }

    public void Init(byte[] FicheroPDF,bool SoyMaster, bool DesactivarMainCamera)
    {
        PDFViewer.LoadDocumentFromBuffer(FicheroPDF, 0);
        Init(SoyMaster, DesactivarMainCamera);
    }

    private void PDFViewer_OnCurrentPageChanged(PDFViewer sender, int oldPageIndex, int newPageIndex)
    {
        PDFPage P = sender.Document.GetPage(newPageIndex);

        // Every page change re-decides whether the page's link replaces the PDF view.
        PonerVideoYoutube(sender, newPageIndex);

        
        // Records the new page so the master's next broadcast moves viewers to it.
        SIXPPSync.PaginaIndex = P.PageIndex;
    }

    public void PonerVideoYoutube(PDFViewer sender, int indexpage)
    {
        bool Video;
        string Enlace = DameEnlace(sender, indexpage, out Video);
        // An empty link means a plain PDF page: the zoom panel and scrolling come back, and the
        // browser and video are hidden.
        if (Enlace != "")
        {
            PanelZoom.SetActive(false);

            if (Video)
            {
                Browser.Hide();
                ScrollRectEnabled = false;
                VideoPlayer.gameObject.SetActive(true);
                if (YoutubePlayer == null)
                {
                    // Looked up lazily, including inactive children, when no player was assigned.
                    YoutubePlayer = VideoPlayer.GetComponentInChildren<LightShaft.Scripts.YoutubePlayer>(true);
                }
                // Null characters from the PDF text are stripped before the URL is loaded.
                YoutubePlayer.LoadUrl(Enlace.Replace("\0", ""));
            }
            else
            {
                Browser.LoadURL(Enlace,true);
                VideoPlayer.gameObject.SetActive(false);
                ScrollRectEnabled = false;
            }
        }
        else
        {
            PanelZoom.SetActive(true);
            ScrollRectEnabled = true;
            Browser.Hide();
            VideoPlayer.gameObject.SetActive(false);
        }
    }

    //solo habilitado en master
    public void Cerrar_click()
    {
        // Viewers are told to close before this panel hides.
        Cerrado_SIXPP?.Invoke();
        Cerrar();
    }
    public void Cerrar()
    {
        Hide();
    }

    private void Hide()
    {
        gameObject.SetActive(false);
        // Restores the main camera only when DesactivarMainCamera is set.
        if (DesactivarMainCamera)
            HelperNetWork.MainCamera.gameObject.SetActive(true);
    }

    public string DameEnlace(int IndexPage, out bool video)
    {
        return DameEnlace(PDFViewer, IndexPage,out video);
    }

    public string DameEnlace(PDFViewer sender, int IndexPage, out bool video)
    {
        PDFPage P = sender.Document.GetPage(IndexPage);
        if (P != null)
        {
            PDFTextPage P2 = P.GetTextPage();
            string Texto = P2.GetText(0, P2.CountChars()).Replace("\0", "");
            if (P2 != null)
            {
                var weblinks = P2.GetPageWebLinks();
                int Count = weblinks.LinksCount;
                // Only the first web link on the page is ever examined, since every branch returns
                // during the loop's first pass.
                for (int i = 0; i < Count; i++)
                {
                    var URL = weblinks.GetLinkUrlPTW(i, P);

                    // A bare YouTube home address is treated as a web page, not a video.
                    if (URL == "https://www.youtube.com" || URL == "https://www.youtube.com/")
                    {
                        video = false;
                        return URL;
                    }

                    // Any other address containing a YouTube host counts as a video; all remaining
                    // links open in the browser.
                    if (URL.Contains("youtube.com") || URL.Contains("m.youtube.com") || URL.Contains("youtu.be"))
                    {
                        video = true;
                        return URL;
                    }
                    else
                    {
                        video = false;
                        return URL;
                    }
                }
            }
        }
        // A missing page or a page without links yields an empty string, which PonerVideoYoutube
        // treats as a plain PDF page.
        video = false;
        return "";
    }

    bool CompartirEscritorioAbierto;

    private void Update()
    {
        // Only the master broadcasts state.
        if (SoyMaster)
        {
            bool EstoyCompartiendo = SharedScreen.isOn;
            Tiempoactivo += Time.deltaTime;
            // With SecondsSincronizar at 0.5, state goes out about twice a second. Resetting to 0
            // rather than subtracting drops any time beyond the threshold.
            if (Tiempoactivo > SecondsSincronizar)
            {
                Tiempoactivo = 0;
                SIXPTWsyncBytes?.Invoke(SIXPPSync.ToBytes());
            }
        }
    }

    internal void CompartiendoEscritorio(bool valor)
    {
        // Both branches hide the share toggle; only the receiver panel follows the value.
        CompartirEscritorioAbierto = valor;
        if (valor)
        {
            SharedScreen.gameObject.SetActive(false);
            PanelreceiverScreen.SetActive(true);
        }
        else
        {
            SharedScreen.gameObject.SetActive(false);
            PanelreceiverScreen.SetActive(false);
        }
    }
}
