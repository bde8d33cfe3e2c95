using System.Collections;
using System.IO;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using VacuumShaders.TextureAdjustments;
using PorralCore;
using UnityEngine.UI;
using UnityEngine;

public class FilePicker_UI : MonoBehaviour, IEnhancedScrollerDelegate
{
    /// <summary>
    /// Name of the method that SendMessage calls on AvisarA when a result is ready; every Show
    /// overload resets it, and the caller overload then overwrites it.
    /// </summary>
    private string Mensaje = "FotoSeleccionada";

    /// <summary>
    /// Buttons currently shown in the drive strip (My Pictures, drives, favourites); BorrarHDDS
    /// destroys them all and ExisteUnidad searches them by Path to skip duplicate drives.
    /// </summary>
    public List<FilePicker_HDD> UnidadesHD = new List<FilePicker_HDD>();

    /// <summary>
    /// Confirm-folder button; it is shown only in Path mode and made non-interactive while scene
    /// textures are listed.
    /// </summary>
    public GameObject SeleccionarDirectorio;
    public Text Dragbar;
    

    /// <summary>
    /// Assigned in the editor and not read in this class.
    /// </summary>
    public GameObject VoxelLand;

    //Este Listado referencia al listado de "items"    
    List<FileItemDataPTW> _data;
            

    // Ruta de la carpeta solo fotos
    public GameObject EscenaPhotos;

    /// <summary>
    /// Banner shown while the scene texture list ("SIX") is on screen and hidden again when a disk
    /// folder is listed.
    /// </summary>
    public GameObject CartelPhotosSix;
    public GameObject BackBoton;

    public Text ProcesandoArchivosLabel;
    /// <summary>
    /// Checked after each thumbnail in CrearMiniaturas; setting it true ends the loop after the
    /// current file. Each run resets it to false at the start and sets it true again in its finally
    /// block.
    /// </summary>
    public bool CancelarCrearMiniaturas=false;
    public GameObject ProcesandoArchivosPanel;

    /// <summary>
    /// Per-axis cap applied to a loaded photo before the preview size is derived; width and height
    /// are capped independently.
    /// </summary>
    public Vector2 TamanoMaximoTextura;
    public Vector2 TamanoMaximoMiniatura = new Vector2(256, 256);

    /// <summary>
    /// Scroller that pulls its rows from _data through this component's delegate methods.
    /// </summary>
    public EnhancedUI.EnhancedScroller.EnhancedScroller vScroller;
    public Preview_MusicController Preview_Music;
    public PreviewController Preview;

    /// <summary>
    /// Optional crop panel; after a successful upload it is hidden only if assigned.
    /// </summary>
    public RecortarFotosCrontoller RecortarFotos;

    /// <summary>
    /// When true, MandarImagen sends the photo through Select_Profile, and the upload handler does
    /// not apply the texture to PropiedadObjetoPTW.
    /// </summary>
    [SerializeField]
    public bool Profile_Seleccionando = false;

    /// <summary>
    /// Counts set by MostrarArchivos after both directories and files have been read;
    /// ElementosTotales is their sum.
    /// </summary>
    private int DirectoriosNun;
    private int FicherosNum;
    private int ElementosTotales;

    /// <summary>
    /// Image that gets encoded and uploaded. Select_Imagen fills it from the preview texture, and
    /// an OK reply renames it to the name the server returns.
    /// </summary>
    private Texture2D FotoOriginalReescalada;
    ficheroPTW Grafico;
    /// <summary>
    /// Update polls the upload only while this is MandandoFoto.
    /// </summary>
    public EstadoFilePicker EstadoFilePicker;

    public GridLayoutGroup Content;
    public RectTransform ScrollPanel;
    /// <summary>
    /// Chooses which extensions are listed, which preview loader runs and which send path Select
    /// takes.
    /// </summary>
    public TipoFicheros TipoFichero;

    
    /// <summary>
    /// Cell prefab: passed to the scroller for recycled views, used for the row height (Alto) of
    /// every item and for building thumbnails.
    /// </summary>
    public FileListItem_UI FileListItem;
    public GameObject FileListPanel;


    public GameObject HDDItem;
    public GameObject fondoHDDS;
    public GameObject fondoPaginador;
    public List<GameObject> Paginadores = new List<GameObject>();
    public Scrollbar ScrollBar;
 
    public Slider Progreso;
    public Slider ProgresoArchivo;

    public UnityEngine.UI.RawImage PreviewImage;
    public RectTransform MarcoPreview;
    public GameObject HDD;

    public PropiedadObjetoPTW PropiedadObjetoPTW;
    /// <summary>
    /// Material slot that AplicarTextura receives after an upload.
    /// </summary>
    public int MaterialNumero=0;

    /// <summary>
    /// Absolute folder being listed. MostrarArchivos builds it as LabelPath.text plus its argument,
    /// and Back trims its last segment.
    /// </summary>
    public string folder = "";

    //Dentro de la carpeta se localizan los ficheros pedidos
    public string filter = "*.jpg";

    //If you want to hide the path of the parent folder, you should move a step forward to get rid of the "/" at the beginning.
    public bool removePath = true;

    //The path type from which files will be searched.
    public DATAPATH dataPath = DATAPATH.USER;

    public float lineOffset = 76f;
    public int ElementosPorPagina = 25;

    // Local variables
    Texture2D Textura;

	public static string selectedFile = "<none>";

    [SerializeField]
    Text LabelPath;

    [SerializeField]
    InputField LabelFileName;

    /// <summary>
    /// Request tied to the file preview; it is disposed whenever a different file is previewed.
    /// </summary>
    HttpwebrequestPTW web;
    /// <summary>
    /// Image upload in flight. UpdateMandarFoto polls it, then disposes it and sets it to null when
    /// finished.
    /// </summary>
    HttpwebrequestPTW webMandarFoto;

    /// <summary>
    /// Names of the files in the current folder (prefix stripped when removePath is on).
    /// MostrarHDDS briefly stores drive names here before the next listing overwrites them.
    /// </summary>
    string[] files;
    /// <summary>
    /// Subfolder names set by MostrarDirectorios; Reload lists them before the files, and
    /// MostrarArchivos counts them.
    /// </summary>
    string[] Directorios;

    /// <summary>
    /// Pooled list items; BorrarLista and DesmarcarSeleccionados return at once when it is null.
    /// </summary>
    public List<FileListItem_UI> items;
    
    public int PaginaActiva;

    /// <summary>
    /// When true, Select_Imagen only loads the file into a temporary texture and uploads nothing.
    /// </summary>
    private bool RecortarTexturaAntesdeMandar;

    public Texture2D FotoOriginal_SinEscalar;
    private Vector2 RecuadroRecorte;
    public FilePickerPaginador PaginaActiva_controller;
    /// <summary>
    /// Receiver of SendMessage results. The object-based Show clears it, so in that mode the result
    /// only reaches AplicarTextura.
    /// </summary>
    private GameObject AvisarA;
    private int ProcesandoFotosDesde;
    public Sprite iconoMP3;

    /// <summary>
    /// Argument and path prefix of the last MostrarArchivos call; the caller Show replays them so
    /// the panel reopens where it was left.
    /// </summary>
    private string folder0 = "";
    private string LabelPath0 = "";

    public event DameElementosDelegate DameElementos;

    /// <summary>
    /// Gives Textura a 512x512 starting texture; Select_Profile later replaces this reference.
    /// </summary>
    void Awake()
    {
        Textura = new Texture2D(512, 512);
    }

    /// <summary>
    /// Runs on every caller Show. It hides the prefab cell, rebuilds the drive strip (which can
    /// auto-click a button and list a folder) and then registers itself as the scroller delegate.
    /// </summary>
    void StartPTW()
    {        
        FileListItem.SetActive(false);

        Grafico = GetComponent<ficheroPTW>();

        MostrarHDDS();

        vScroller.Delegate = this;
    }

    //Update is called once per frame
    void Update()
    {
           // Only the MandandoFoto state does work each frame; the other states just wait.
           switch( EstadoFilePicker )
        {
            case EstadoFilePicker.Normal: break;            
            case EstadoFilePicker.MandandoFoto:                 
                UpdateMandarFoto(); break;  
            case EstadoFilePicker.CargandoFotoLocal: break;
        }        
    }

    /// <summary>
    /// Handles the finished upload. The reply is split on '#': the first field is the status and
    /// the second is the stored name, so "OK#x.jpg" names the texture "x.jpg".
    /// </summary>
    void UpdateMandarFoto()
    {
        if (webMandarFoto != null)
        {
            if (webMandarFoto.Finalizado())
            {
                string[] fRespuesta = webMandarFoto.Respuesta.Split("#"[0]);

                if (fRespuesta[0] == "OK")
                {
                    Progreso.value = 1.0f;                        
                    EstadoFilePicker = EstadoFilePicker.Normal;
                    FotoOriginalReescalada.name = fRespuesta[1];
                    
                    // The texture is applied to the object only when one was given and profile
                    // mode is off.
                    if (PropiedadObjetoPTW != null && !Profile_Seleccionando)
                    {
                        PropiedadObjetoPTW.AplicarTextura(FotoOriginalReescalada, MaterialNumero);
                    }

                    // For a caller, a copy of the uploaded image is registered in the scene
                    // (linked to the object's asset when there is one) and sent to AvisarA. The
                    // rescaled original is then destroyed, so only the copy remains.
                    if (AvisarA != null)
                    {
                        Texture2D UnicaTextura = new Texture2D(0, 0);

                        UnicaTextura.name = fRespuesta[1];
                        FotoOriginalReescalada.name = fRespuesta[1];
                        FotoOriginalReescalada.CopyTo(ref UnicaTextura);
                        TexturaEscena Textura;

                        if (PropiedadObjetoPTW != null && PropiedadObjetoPTW.Asset!=null)
                        {
                            Textura = helperPTW.escena.AddTextura(UnicaTextura, PropiedadObjetoPTW.Asset);
                        }
                        else
                        {
                            Textura = helperPTW.escena.AddTextura(UnicaTextura, null);

                        }

                        AvisarA.SendMessage(Mensaje, Textura);
                        FotoOriginalReescalada.Destruir();
                    }

                    if (RecortarFotos){
                        RecortarFotos.Hide();                            
                    }

                    Preview.Hide();
                    Hide();

                    helperPTW.Refresh();
                    
                }
                else
                {
                    // On a non-OK reply the state stays MandandoFoto, but the request is set to
                    // null below, so later Update calls do nothing.
                    Preview.Error(helperPTW.Traducir("Error Al Mandar la Fotografia al Servidor:"));                        
                }            

                // Runs for both OK and error replies, so each finished request is released exactly
                // once.
                webMandarFoto.Dispose();
                webMandarFoto = null;
                
            }
            else
            {
                // Progress here is only an animation: each frame adds 0.05. With a 0 to 1 slider
                // the value clamps at 1 and is then reset, so the bar loops about every 20 frames.
                Progreso.gameObject.SetActive(true);
                Progreso.value += .05f;
                if (Progreso.value == 1.0f) Progreso.value = 0.0f;
                EstadoFilePicker = EstadoFilePicker.MandandoFoto;                
            }
        }
    }

    /// <summary>
    /// Shortcut for image mode with the default message name.
    /// </summary>
    public void Show(GameObject AvisarA)
    {
        Show(AvisarA, "FotoSeleccionada", TipoFicheros.grafico);
    }

    /// <summary>
    /// Calls the object overload first because it resets shared state (AvisarA, profile and crop
    /// flags, Mensaje). AvisarA and Mensaje must be set after that call, or they would be cleared.
    /// </summary>
    public void Show(GameObject AvisarA, string Mensaje, TipoFicheros TipoFichero)
    {
        // Read before anything else so the last folder can be replayed after StartPTW.
        string UltimaCarpeta = folder0;
        string UltimoPath = LabelPath0;

        // Turns off the editor camera and main camera while the picker is open; Hide turns them
        // back on.
        helperPTW.CintaMain_MeshEditor.Camara.enabled = false;
        SeleccionarDirectorio.SetActive(false);

        this.TipoFichero = TipoFichero;
        Show(null, 0, new Vector2(1024, 512), false, false);
        this.AvisarA = AvisarA;
        gameObject.SetActive(true);
        this.Mensaje = Mensaje;

        switch (TipoFichero)
        {
            case TipoFicheros.grafico:
                Dragbar.text = helperPTW.Traducir("Selecciona un JPG o PNG");
                break;
            case TipoFicheros.musica:
                Dragbar.text = helperPTW.Traducir("Selecciona un WAV o MP3");
                break;
            case TipoFicheros.obj:
                Dragbar.text = helperPTW.Traducir("Selecciona un fichero  .OBJ");
                break;
            case TipoFicheros.Path:
                Dragbar.text = helperPTW.Traducir("Selecciona un Directorio");
                SeleccionarDirectorio.SetActive(true);
                break;
        }

        helperPTW.CamaraPrincipal_VR_o_3D.gameObject.SetActive(false);

        StartPTW();

        // An empty saved prefix means no folder was opened yet. Otherwise the prefix is restored
        // and the same argument listed again, so prefix "C:\" and folder "Fotos" reopen
        // "C:\Fotos".
        if (UltimoPath != "")
        {
            LabelPath.text = UltimoPath;
            MostrarArchivos(UltimaCarpeta);
        }
    }

    /// <summary>
    /// Same as the full overload with no crop rectangle.
    /// </summary>
    public void Show(PropiedadObjetoPTW PropiedadObjetoPTW, int MaterialNumero)
    {
        Show(PropiedadObjetoPTW,MaterialNumero, new Vector2(0, 0));
    }

    /// <summary>
    /// Resets the per-session fields and opens the panel for an object's material slot. Caller mode
    /// is turned off by clearing AvisarA.
    /// </summary>
    public void Show(PropiedadObjetoPTW PropiedadObjetoPTW, int MaterialNumero, Vector2 RecuadroRecorte, bool seleccionarProfile = false, bool RecortarTexturaAntesdeMandar=false)
    {
        Mensaje = "FotoSeleccionada";

        // The scene-texture button is shown only when the scene holds textures. MostrarHDDS later
        // uses this visibility to decide which button to auto-click.
        if (helperPTW.escena.Texturas.Count == 0)
        {
            EscenaPhotos.SetActive(false);
        }
        else
        {
            EscenaPhotos.SetActive(true);
        }

        this.RecuadroRecorte = RecuadroRecorte;
        this.RecortarTexturaAntesdeMandar = RecortarTexturaAntesdeMandar;
        Profile_Seleccionando = seleccionarProfile;
        this.PropiedadObjetoPTW = PropiedadObjetoPTW;
        this.AvisarA = null;
        this.MaterialNumero = MaterialNumero;
        gameObject.SetActive(true);
        gameObject.ZOrder(0);
    }

    /// <summary>
    /// Stops every coroutine on this component (preview loads and uploads), releases cells and the
    /// preview, then hides.
    /// </summary>
    public void Close()
    {
        StopAllCoroutines();
        Dispose();
        Hide();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Uploads FotoOriginalReescalada as a JPG named after the encoded user id. It polls the real
    /// request progress every fixed update, then hides the panel and clears Ologin.Textura.
    /// </summary>
    IEnumerator Select_Profile()
    {
        Progreso.transform.gameObject.SetActive(true);
        
        string url = helperPTW.ServidorURL + "/formularios/Account/guardarfoto_profile.aspx";
        WWWForm form = new WWWForm();
        form.AddField("idusuario", helperPTW.Encode64(Ologin.IDUsuario));
        form.AddField("directorioMedia", helperPTW.Encode64(helperPTW.DirectorioProfile()));
        
            Textura = FotoOriginalReescalada;
                        
            byte[] fichero = Textura.EncodeToJPG();
            form.AddBinaryData("File1", fichero);
            string filename =  "profile_" + helperPTW.Encode64(Ologin.IDUsuario) + ".jpg";
            
            form.AddField("nombre", helperPTW.Encode64(filename));
            Progreso.transform.gameObject.SetActive(true);
            Progreso.value = 0;
            webMandarFoto = new HttpwebrequestPTW(url, form);
            

            // Set to Normal so that Update does not also poll this request; this coroutine owns
            // it.
            EstadoFilePicker = EstadoFilePicker.Normal;
            while (!webMandarFoto.Finalizado())
            {
                Progreso.value = webMandarFoto.progress();
                yield return new WaitForFixedUpdate();                
            }
            Progreso.value = 0;
            gameObject.SetActive(false);
            Ologin.Textura = null;
    }

    /// <summary>
    /// Sends the chosen file according to mode; video and Path modes do nothing here.
    /// </summary>
    public void Select(string Archivo)
    {
        
        switch (TipoFichero)
        {
            case TipoFicheros.grafico: Select_Imagen(Archivo); break;
            case TipoFicheros.musica: Select_Cancion(Archivo); break;
            case TipoFicheros.video: break;
            case TipoFicheros.obj: Select_Obj(Archivo); break;
        }        
    }
    /// <summary>
    /// In crop mode it only loads the file into a shared temporary texture and returns. Otherwise
    /// it copies whatever texture PreviewImage shows into FotoOriginalReescalada and uploads it.
    /// </summary>
    void Select_Imagen(string Archivo)
    {
        if (RecortarTexturaAntesdeMandar)
        {
            WWW www = new WWW("File:///" + WWW.EscapeURL(LabelPath.text + Archivo, System.Text.Encoding.Default)
            .Replace("+", "%20"));                                    
            if (www.error == "" || www.error == null)
            {
                // The second dot-separated part is taken as the extension: "foto.JPG" gives "jpg"
                // and uses the JPG temp texture, and anything else uses the PNG one.
                if (Archivo.Split(".".ToCharArray())[1].ToLower() == "jpg")
                {
                    www.LoadImageIntoTexture(helperPTW.TexturaTemporalJPG);
                }
                else
                {
                    www.LoadImageIntoTexture(helperPTW.TexturaTemporalPNG);
                }
                
            }

            return;
        }
        else
        {
            Preview_Music.Hide();

            (PreviewImage.texture as Texture2D).CopyTo(ref FotoOriginalReescalada);

            MandarImagen();
        }
    }

    void Select_Cancion(string Archivo)
    {
        StartCoroutine(MandarCancion(Archivo));
    }

    void Select_Obj(string Archivo)
    {
        StartCoroutine(EmpaquetarOBJ(Archivo));              
    }
    
    IEnumerator EmpaquetarOBJ(string Archivo)
    {
        yield return new WaitForEndOfFrame();
    }

    IEnumerator MandarObj(string FileEmpaquetadoPath)
    {
        yield return 0;            
    }

    /// <summary>
    /// Public message target: closes both previews and the panel, then refreshes the helper.
    /// </summary>
    public void ErrorUploadCargaOBJ_MSG()
    {
        Preview_Music.Hide();
        Preview.Hide();

        Hide();

        helperPTW.Refresh();
    }

    void MandadadoObj_OK(string Respuesta, string FileEmpaquetadoPath)
    {
    }

    IEnumerator Instanciar(string NombreFichero)
    {        
        yield return 0;
    }

    /// <summary>
    /// Passes the file name to the caller, if one is set, then closes the panel.
    /// </summary>
    void PostInstanciar_OBJ(string NombreFichero)
    {
        if (AvisarA)
        {
            AvisarA.SendMessage(Mensaje, NombreFichero);
        }

        Hide();

        helperPTW.Refresh();
        

    }

    /// <summary>
    /// Reads the song bytes from disk through a file URL and builds the stored name locally. It
    /// then passes a ready "OK#name#file" string to MandadaCancion_OK; no request to the url is
    /// made here.
    /// </summary>
    IEnumerator MandarCancion(string Archivo)
    {
        string url = helperPTW.ServidorURL + "/formularios/Account/guardarCancion.aspx";

        string pathForm = "File:///" + WWW.EscapeURL(LabelPath.text + Archivo, System.Text.Encoding.Default)
            .Replace("+", "%20");
        WWW www = new WWW(pathForm);
        
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("Loaded file successfully");
        }
        else
        {
            Debug.Log("Open file error: " + www.error);
            yield break;
        }

        // All dot parts except the last are joined without dots, Base64-encoded, then "----", the
        // byte count and the extension are appended. "mi.tema.mp3" with 1000 bytes gives
        // Encode64("mitema") + "----1000.mp3". The name comes from LabelFileName, not from
        // Archivo.
        string AudioName = "";
        string[] fAudioName = LabelFileName.text.Split(".".ToCharArray());

        for (int i = 0; i < fAudioName.Length - 1; i++)
        {
            AudioName += fAudioName[i];
        }

        AudioName = helperPTW.Encode64(AudioName);
        AudioName +=  "----" + www.bytes.Length.ToString() + "." + fAudioName[fAudioName.Length - 1];

        // The third field is the file name with backslashes removed; it becomes the song bank's
        // file name.
        MandadaCancion_OK("OK#" + AudioName + "#" + Archivo.Replace("\\",""), www.bytes); 
    }

    /// <summary>
    /// Stores the clip now loaded in the preview player, together with its bytes, in the scene's
    /// song bank. The caller receives the song name, or the clip name when that is empty.
    /// </summary>
    private void CancionSeleccinada(string NombreCancion, byte[] fichero, string NombreFichero)
    {
        helperPTW.escena.BancoCanciones.AddCancion(Preview_Music.AudioSource.clip, fichero, NombreFichero);
                

        if (AvisarA)
        {
            NombreCancion = (NombreCancion == "") ? Preview_Music.AudioSource.clip.name : NombreCancion;

            AvisarA.SendMessage(Mensaje, NombreCancion);
        }
    }

    /// <summary>
    /// Parses "status#name#file". On OK it renames the preview clip, registers it and closes the
    /// panel. MandadoOK runs whatever the status.
    /// </summary>
    private void MandadaCancion_OK(string Respuesta, byte[] fichero)
    {
        string[] fRespuesta = Respuesta.Split("#"[0]);

        if (fRespuesta[0] == "OK")
        {
            Progreso.value = 1.0f;

            string NombreCancion = fRespuesta[1];            
            Preview_Music.AudioSource.clip.name = NombreCancion;
            CancionSeleccinada(NombreCancion, fichero, fRespuesta[2]);

            Preview_Music.Hide();
            Hide();

            helperPTW.Refresh();
        }
        Preview_Music.MandadoOK();
    }

    private void MandarCancion_old()
    {
    }

    /// <summary>
    /// Profile mode goes to Select_Profile. Otherwise it posts the user id, the scene file id and
    /// the media folder, each Base64-encoded, with the image and its name.
    /// </summary>
    private void MandarImagen()
    {        
        if (Profile_Seleccionando)
        {
            StartCoroutine(Select_Profile());
            return;
        }
        Progreso.transform.gameObject.SetActive(true);
        string url = helperPTW.ServidorURL + "/formularios/Account/guardarfoto.aspx";
        
        WWWForm form = new WWWForm();
        form.AddField("idusuario", helperPTW.Encode64(Ologin.IDUsuario));
        form.AddField("idsix", helperPTW.Encode64(helperPTW.escenaMM.idSixFichero));
        form.AddField("directorioMedia", helperPTW.Encode64(helperPTW.DirectorioMultimierda()));
        
              
        byte[] fichero;
        // JPG and unknown extensions are encoded at quality 20; PNG stays lossless.
        switch (helperPTW.FormatoFichero(LabelFileName.text))
        {
            case "jpg":                
                fichero = FotoOriginalReescalada.EncodeToJPG(20); break;
            case "png":
                fichero = FotoOriginalReescalada.EncodeToPNG(); break;
            default:
                fichero = FotoOriginalReescalada.EncodeToJPG(20); break;
        }
                
        form.AddBinaryData("File1", fichero);

        // Same naming rule as songs, but the whole result is encoded once more for the "nombre"
        // field. "casa.png" of 5000 bytes sends Encode64(Encode64("casa") + "----5000.png").
        string filename = "";
        string[] fileArray = LabelFileName.text.Split(".".ToCharArray());
        for (int i = 0; i < fileArray.Length - 1; i++)
        {
            filename += fileArray[i];
        }

        // codificamos al base64
        filename = helperPTW.Encode64(filename);
        filename += "----" + fichero.Length.ToString() + "." + fileArray[fileArray.Length - 1];

        form.AddField("nombre", helperPTW.Encode64(filename));
        form.AddField("U", helperPTW.Encode64("0"));
        webMandarFoto = new HttpwebrequestPTW(url, form);

        // From here Update takes over: it polls the request and handles the reply.
        EstadoFilePicker = EstadoFilePicker.MandandoFoto;                   

        Progreso.transform.gameObject.SetActive(true);
        Progreso.value = 0.0f;
    }


    /// <summary>
    /// Unlike Hide, it only deactivates the panel and leaves the cameras and previews untouched.
    /// </summary>
    void Cancel()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// "SIX" selects the scene texture list. Any other path becomes the prefix, and
    /// MostrarArchivos("") lists it, since prefix plus "" is the drive itself.
    /// </summary>
    public void HDDSeleccionado(string Path)
    {
        LabelPath.text = Path;
        if (Path != "SIX")
        {

            MostrarArchivos("");            
        }
        else
        {
            MostrarArchivosSix();
        }
        
    }
    /// <summary>
    /// Clears the prefix so MostrarArchivos treats the Pictures path as absolute.
    /// </summary>
    public void MyPicturesFolder()
    {

        LabelPath.text="";
        folder = "";
        MostrarArchivos(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures));
    }
    /// <summary>
    /// Forwards an item from the scene texture list to the caller, then closes.
    /// </summary>
    public void TexturaSeleccionada(FileItemDataPTW NombreTextura)
    {
        if (AvisarA != null)
        {
            AvisarA.SendMessage(Mensaje, NombreTextura);
        }

        Hide();
    }

    /// <summary>
    /// Reverses the camera changes made by Show and closes both previews.
    /// </summary>
    public void Hide()
    {
        helperPTW.CintaMain_MeshEditor.Camara.enabled = true;

        gameObject.SetActive(false);
        Preview.Hide ();
        Preview_Music.Hide();
        helperPTW.CamaraPrincipal_VR_o_3D.transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Stops every running coroutine first, so only one preview load runs. This also stops an
    /// upload coroutine started from this component.
    /// </summary>
    public void ArchivoSeleccionado(string Archivo)
    {
        switch (TipoFichero)
        {
            case TipoFicheros.grafico:
            
                StopAllCoroutines();
                StartCoroutine(ArchivoSeleccionadoCorutina(Archivo));
                break;
            case TipoFicheros.musica: // MUSICA     

                StopAllCoroutines();
                StartCoroutine(CargarCancionFromDisk(Archivo, false, false));
                
                break;
            case TipoFicheros.video:

                break;

            case TipoFicheros.obj:                
                StopAllCoroutines();
                StartCoroutine(CargarOBJFromDisk(Archivo));
                break;
        }

    }

    void CancelCargaOBJ_MSG()
    {
        Preview.Hide();        
    }
    IEnumerator CargarOBJFromDisk(string Archivo)
    {
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Downloads audio, guesses the format from the url extension (falling back to WAV), decodes it
    /// from memory and waits while the clip is Loading before handing it to the music preview.
    /// </summary>
    IEnumerator CargarCancionFromUrl(string url, bool doStream = false, bool loadInBackground = true)
    {
        WWW www = new WWW(url);

        yield return www;
           

        // After the request yields it also waits, frame by frame, until progress reports 1.
        while (www.progress != 1.0f)
        {
            yield return new WaitForEndOfFrame();
        }
        
        MemoryStream ms = new MemoryStream(www.bytes);
        RuntimeAudioClipLoader.AudioFormat fmoAudioFormat = RuntimeAudioClipLoader.Manager.GetAudioFormat(url);



        if (fmoAudioFormat == RuntimeAudioClipLoader.AudioFormat.unknown)
        {
            // Hack! 
            // GetAudioFormat could not recognize audio file format by extension in the Url, which is most likely given to your WWW request as a Url to your php, asp, asp.net or some other script that is responsible for serving audio to you client.
            // For these cases you need to rely on actual audio data that is stored inside response, so lets say we guessed it was WAV.
            fmoAudioFormat = RuntimeAudioClipLoader.AudioFormat.wav;
        }

        Preview_Music.Show(true);
        
        var clip = RuntimeAudioClipLoader.Manager.Load(ms, fmoAudioFormat,url , doStream, loadInBackground, true);

        while (RuntimeAudioClipLoader.Manager.GetAudioClipLoadState(clip) == AudioDataLoadState.Loading)
        {            
            yield return new WaitForEndOfFrame();
        }
        if(clip!=null)
        StartCoroutine(Preview_Music.ProcesarClip(clip,""));
    }
    /// <summary>
    /// Does nothing when the file is already the one shown in LabelFileName, so clicking the same
    /// row again does not reload it.
    /// </summary>
    IEnumerator CargarCancionFromDisk(string Archivo, bool doStream = false, bool loadInBackground = true)
    {
        if (Archivo != LabelFileName.text)
        {

            yield return new WaitForEndOfFrame();

            DesmarcarSeleccionados();
            if (web != null)
            {
                web.Dispose();
                web = null;
            }

            LabelFileName.text = Archivo.Replace("\\","");
            

            string urlRelativa = LabelPath.text + Archivo;
            string url = WWW.EscapeURL(urlRelativa, System.Text.Encoding.Default).Replace("+", "%20");

            Preview_Music.Show(true);
            // Loads straight from the full disk path (prefix plus name); the loop below waits
            // until the clip leaves the Loading state.
            var clip = RuntimeAudioClipLoader.Manager.Load(LabelPath.text + Archivo, doStream, loadInBackground, true);

            while (RuntimeAudioClipLoader.Manager.GetAudioClipLoadState(clip) == AudioDataLoadState.Loading)
            {                
                yield return new WaitForEndOfFrame();
            }

            if (clip != null)
            {
                StartCoroutine(Preview_Music.ProcesarClip(clip, Archivo));
            }
        }
    }

    /// <summary>
    /// Loads the image into a shared temp texture, caps its size, builds a reduced copy for the
    /// preview and keeps the full-size texture as FotoOriginal_SinEscalar. Re-clicking the current
    /// file is skipped.
    /// </summary>
    IEnumerator ArchivoSeleccionadoCorutina(string Archivo)
    {
            if (Archivo != LabelFileName.text)
        {
            Preview.transform.gameObject.SetActive(true);
            Progreso.transform.gameObject.SetActive(true);

            // The previous preview texture is destroyed before a new one is loaded.
            PreviewImage.texture.Destruir();

            yield return new WaitForEndOfFrame();

            DesmarcarSeleccionados();


            if (web != null)
            {
                web.Dispose();
                web = null;
            }

            LabelFileName.text = Archivo.Replace("\\", "");

                string rutaCompleta = LabelPath.text + Archivo;

                WWW Foto = new WWW("File:///" + WWW.EscapeURL(rutaCompleta, System.Text.Encoding.Default).Replace("+", "%20"));
                yield return Foto;

                if (Foto.error == "" || Foto.error == null)
                {
                    Texture2D FotoCargada;

                    if (Archivo.Split(".".ToCharArray())[1].ToLower() == "jpg")
                    {
                        Foto.LoadImageIntoTexture(helperPTW.TexturaTemporalJPG);
                        FotoCargada = helperPTW.TexturaTemporalJPG;
                    }
                    else
                    {
                        Foto.LoadImageIntoTexture(helperPTW.TexturaTemporalPNG);
                        FotoCargada = helperPTW.TexturaTemporalPNG;
                    }

                    // Each axis is capped on its own: 4000x3000 with a 2048x2048 cap passes
                    // 2048x2048, and 1000x3000 passes 1000x2048. DevolverTamanoTextura then
                    // derives the final size from these.
                    int AnchoFinal = (FotoCargada.width > TamanoMaximoTextura.x) ?
                        (int)TamanoMaximoTextura.x :
                        FotoCargada.width;

                    int AltoFinal = (FotoCargada.height > TamanoMaximoTextura.y) ?
                        (int)TamanoMaximoTextura.y :
                        FotoCargada.height;

                    Vector2 nuevoTamano = helperPTW.DevolverTamanoTextura(FotoCargada, AnchoFinal, AltoFinal);

                    EstadoFilePicker = EstadoFilePicker.Normal;

                    PreviewImage.GetComponent<RectTransform>().sizeDelta = nuevoTamano;
                    PreviewImage.texture = FotoCargada;
                                                                               
                    PreviewImage.gameObject.SetActive(false);

                    // The helper's progress value is set to 0 before the synchronous scaling and
                    // to 1 after it.
                    helperPTW.ProcesoAsincrono_Porcentaje = 0.0f;

                    Texture2D nuevaTamanoReducido = new Texture2D((int)nuevoTamano.x, (int)nuevoTamano.y);
                    Adjust.CopyAndScale(ref FotoCargada, ref nuevaTamanoReducido, (int)nuevoTamano.x, (int)nuevoTamano.y, false, FilterMode.Point, false);
                    helperPTW.ProcesoAsincrono_Porcentaje = 1.0f;

                    // The old full-size texture is destroyed before the reference moves to the new
                    // one.
                    FotoOriginal_SinEscalar.Destruir();
                    FotoOriginal_SinEscalar = FotoCargada;

                    PreviewImage.gameObject.SetActive(true);
                    Preview.Show(nuevaTamanoReducido, Archivo);

                    helperPTW.TexturasTemporales_Destruir();
                    Foto.Dispose();
                    Foto = null;
                }

        }
    }

    /// <summary>
    /// Returns the logical drive names, or null when the query throws; the exception is only
    /// logged.
    /// </summary>
    public string[] GetDriveInformation()
    {
        try
        {
            string[] drives = Directory.GetLogicalDrives();
            return drives;
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.ToString());
        }
        return null;
    }
    
    /// <summary>
    /// Inside a folder, the favourite is the current prefix plus the subfolder name; at the root it
    /// is the name alone. The path is saved and a shortcut button added at once.
    /// </summary>
    public void AddFavoritos_Click(string Directorio)
    {
        string Path;
        if (LabelPath.text != "")
        {
            Path = LabelPath.text + Directorio;
        }
        else
        {
            Path = Directorio;
        }

        AddFavoritos(Path);

        //Aquí instanciamos el fichero.    
        GameObject fileItem = Instantiate(HDDItem);

        // The name uses the button count in two digits; with 3 buttons it is "file_03".
        fileItem.name = string.Format("file_{0:00}", UnidadesHD.Count);
        fileItem.transform.SetParent(fondoHDDS.transform);

        FilePicker_HDD nuevoitem = fileItem.GetComponent<FilePicker_HDD>();
        nuevoitem.Path = Path;
        nuevoitem.AccesoDirecto = true;

        UnidadesHD.Add(nuevoitem);
    }

    /// <summary>
    /// Removes the shortcut from the list, from saved preferences and from the scene.
    /// </summary>
    public void EliminarAccesoDirecto(FilePicker_HDD FilePickerHDD)
    {
        UnidadesHD.Remove(FilePickerHDD);
        RemoveFavoritos(FilePickerHDD.Path);
        Destroy(FilePickerHDD.gameObject);
    }

    /// <summary>
    /// Favourites are one '#'-joined string. "C:\A#D:\B" minus "D:\B" gives "C:\A", and minus
    /// "C:\A" gives "#D:\B"; the empty leading entry is skipped when buttons are built.
    /// </summary>
    public void RemoveFavoritos(string Path)
    {
        string ListadoFavoritos = "";
        if (PlayerPrefs.HasKey("favoritosPath"))
        {
            ListadoFavoritos = PlayerPrefs.GetString("favoritosPath");            
            ListadoFavoritos = ListadoFavoritos.Replace("#" + Path, "");
            ListadoFavoritos = ListadoFavoritos.Replace(Path, "");

            PlayerPrefs.SetString("favoritosPath", ListadoFavoritos);            
        }
    }

    /// <summary>
    /// The first entry is stored bare and later ones are appended with '#'. A path is skipped when
    /// the stored string already contains it anywhere.
    /// </summary>
    public void AddFavoritos(string Path)
    {
        string ListadoFavoritos = "";
        if (PlayerPrefs.HasKey("favoritosPath") == false)
        {
            ListadoFavoritos = Path;
        }
        else
        {
            ListadoFavoritos = PlayerPrefs.GetString("favoritosPath");
            if (ListadoFavoritos.IndexOf(Path) == -1)
            {
                ListadoFavoritos += "#" + Path;
            }
        }

        PlayerPrefs.SetString("favoritosPath", ListadoFavoritos);
    }

    /// <summary>
    /// Returns the saved entries; with nothing saved the list holds one empty string, which
    /// MostrarHDDS skips.
    /// </summary>
    public List<string> FavoritosPath()
    {
        string ListadoFavoritos = "";
        if (PlayerPrefs.HasKey("favoritosPath"))
        {
            ListadoFavoritos = PlayerPrefs.GetString("favoritosPath");            
        }
        return new List<string>(ListadoFavoritos.Split("#"));
    }

    /// <summary>
    /// Uses DestroyImmediate so the old buttons are gone before new ones are laid out in the same
    /// frame.
    /// </summary>
    public void BorrarHDDS()
    {
        
        int cuantosHDDS = UnidadesHD.Count;
        for (int i = 0; i < cuantosHDDS; i++)
        {
            DestroyImmediate(UnidadesHD[i].gameObject);
        }

        UnidadesHD.Clear();
    }
    /// <summary>
    /// Builds the strip: My Pictures first, then drives and favourites cloned from that button so
    /// they share its setup. Drives whose path is already present are skipped.
    /// </summary>
    private void MostrarHDDS()
    {
        BorrarHDDS();

        int Num = 0;
        files = GetDriveInformation();
        Num = files.Length;

        GameObject primerItem = Instantiate(HDDItem,fondoHDDS.transform);

        primerItem.SetActive(true);
        primerItem.GetComponent<FilePicker_HDD>().Path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
        primerItem.GetComponent<FilePicker_HDD>().Nombre.text = "My Pictures";
        UnidadesHD.Add(primerItem.GetComponent<FilePicker_HDD>());

        int contador = 0;

        for (int i = 0; i < Num; i++)
        {

            if (ExisteUnidad(files[i]) == false)
            {
                contador++;

                //Aquí instanciamos el fichero.    
                GameObject fileItem = Instantiate(primerItem);

                fileItem.SetActive(true);
                fileItem.name = string.Format("file_{0:00}", UnidadesHD.Count);
                fileItem.transform.SetParent(fondoHDDS.transform);

                fileItem.GetComponent<FilePicker_HDD>().Path = files[i];

                UnidadesHD.Add(fileItem.GetComponent<FilePicker_HDD>());
            }
       }

        List<string> fav = FavoritosPath();
        int cuantos = fav.Count;

        for (int i = 0; i < cuantos; i++)
        {
            string path = fav[i];
            if (path != "")
            {
                contador++;

                //Aquí instanciamos el fichero.    
                GameObject fileItem = Instantiate(primerItem);

                fileItem.SetActive(true);
                fileItem.name = string.Format("file_{0:00}", UnidadesHD.Count);
                fileItem.transform.SetParent(fondoHDDS.transform);
                FilePicker_HDD itemPersonal = fileItem.GetComponent<FilePicker_HDD>();

                itemPersonal.Path = path;

                UnidadesHD.Add(itemPersonal);

                itemPersonal.AccesoDirecto = true;
            }
        }


       
        // The strip is sized to one button width per entry. Two drives and one favourite give
        // contador 3, so the width is 4 * Ancho.
        float AnchoHDD = primerItem.GetComponent<FilePicker_HDD>().Ancho;
        fondoHDDS.GetComponent<RectTransform>().sizeDelta = new Vector2(AnchoHDD * (contador + 1), fondoHDDS.GetComponent<RectTransform>().sizeDelta.y);

        // When the scene-texture button is hidden, My Pictures is clicked and its path shown; when
        // it is visible, that button is clicked instead.
        if (!EscenaPhotos.activeInHierarchy)
        {
            primerItem.GetComponent<FilePicker_HDD>().Click();
            LabelPath.text = primerItem.GetComponent<FilePicker_HDD>().Path;            
        }
        if (EscenaPhotos.activeInHierarchy)
        {
            EscenaPhotos.GetComponent<FilePicker_HDD>().Click();
            
        }

    }

    /// <summary>
    /// True when any strip button already has exactly this path.
    /// </summary>
    private bool ExisteUnidad(string NombreUnidad)
    {
        return UnidadesHD.Find((e) => { return e.Path==NombreUnidad; }) != null;
        
    }

    /// <summary>
    /// Disables folder confirmation, shows the banner and hides Back. Refresh then lists scene
    /// textures because the prefix is "SIX".
    /// </summary>
    public void MostrarArchivosSix()
    {
        SeleccionarDirectorio.GetComponent<Button>().interactable = false;
        CartelPhotosSix.SetActive(true);
        BackBoton.gameObject.SetActive(false);
        Refresh();
    }

    /// <summary>
    /// Lists a folder: it builds this.folder, clears the cells, saves the call for Show, reads
    /// subfolders and then files, updates the prefix and reloads the scroller.
    /// </summary>
    public void MostrarArchivos(string folder)
    {
        SeleccionarDirectorio.GetComponent<Button>().interactable = true;
        BackBoton.gameObject.SetActive(true);

        CartelPhotosSix.SetActive(false);
        int filesCount = 0;

        // Asking for the folder already in the prefix returns early, after the buttons above have
        // been updated.
        if (folder == LabelPath.text) return;

        //si no estamos en root path, lo concatenamos
        if (LabelPath.text != "")
        {
            this.folder = LabelPath.text + folder;
        }
        else
        {
            this.folder = folder;

        }

        BorrarLista();

        // Saved before the prefix changes, so replaying them from Show starts from the same base.
        folder0 = folder;
        LabelPath0 = LabelPath.text;
        // Must run before the counts below, which read Directorios. It works on this.folder.
        MostrarDirectorios(this.folder);

        LabelPath.text = this.folder;

        //We're finding the files within our folder path in different ways, depending on the data path type that we are choosing.
        try
        {
            if (dataPath == DATAPATH.USER)
            {
                switch (TipoFichero)
                {
                    case TipoFicheros.grafico:
                        // JPGs are placed before PNGs; Reload walks files from the end, so PNGs
                        // appear first in the list.
                        string[] FOTOS_JPG = Directory.GetFiles(this.folder, "*.jpg");
                        string[] FOTOS_PNG = Directory.GetFiles(this.folder, "*.png");

                        files = null;

                        files = new string[FOTOS_JPG.Length + FOTOS_PNG.Length];

                        FOTOS_JPG.CopyTo(files, 0);
                        FOTOS_PNG.CopyTo(files, FOTOS_JPG.Length);                        
                        break;
                    case TipoFicheros.musica:
                        string[] MUSIC_WAV = Directory.GetFiles(this.folder, "*.wav");
                        string[] MUSIC_MP3 = Directory.GetFiles(this.folder, "*.mp3");

                        files = null;
                        files = new string[MUSIC_WAV.Length + MUSIC_MP3.Length];

                        MUSIC_WAV.CopyTo(files, 0);
                        MUSIC_MP3.CopyTo(files, MUSIC_WAV.Length);
                        
                        break;
                    case TipoFicheros.obj:
                        string[] OBJ = Directory.GetFiles(this.folder, "*.obj");

                        files = null;
                        files = new string[OBJ.Length];

                        OBJ.CopyTo(files, 0);                        
                        break;
                }  

                filesCount = files.Length;

                //If removePath is true, lets get rid of the path.
                if (removePath)
                {
                    for (int i = 0; i < filesCount; i++)
                    {
                        // Stripping the folder keeps the separator: "C:\Fotos\a.jpg" in "C:\Fotos"
                        // becomes "\a.jpg", which LabelPath.text + name turns back into the full
                        // path. LabelFileName later drops the backslash.
                        files[i] = files[i].Replace(this.folder, "");
                    }
                }
            }
            // Application and persistent modes use the filter field instead of the mode's
            // extensions.
            if (dataPath == DATAPATH.LOCAL)
            {

                files = Directory.GetFiles(Application.dataPath + this.folder, filter);

                //If removePath is true, lets get rid of the path.
                if (removePath)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        files[i] = files[i].Replace(Application.dataPath + this.folder, "");
                    }
                }

            }
            if (dataPath == DATAPATH.PERSISTENT)
            {

                // The persistent folder is created when missing so the listing does not throw.
                Directory.CreateDirectory(Application.persistentDataPath + this.folder);
                files = Directory.GetFiles(Application.persistentDataPath + this.folder, filter);

                //If removePath is true, lets get rid of the path.
                if (removePath)
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        files[i] = files[i].Replace(Application.persistentDataPath + this.folder, "");
                    }
                }
            }

            DirectoriosNun = Directorios.Length;
            FicherosNum = files.Length;
            ElementosTotales = DirectoriosNun + FicherosNum;

            switch (TipoFichero)
            {
                case TipoFicheros.grafico:
                    break;
                case TipoFicheros.musica:
                    break;
                case TipoFicheros.video:
                    break;
            }

            Refresh();

        }
        catch (System.Exception)
        {
            throw;
        }


    }

    /// <summary>
    /// Sets the cancel flag that CrearMiniaturas checks after each file.
    /// </summary>
    public void StopCorutinaCrearMiniaturas()
    {
        StopCoroutine(CrearMiniaturas());
        CancelarCrearMiniaturas = true;
    }

    private void AvisarMuchosArchivosenelDirectorio()
    {
    }

    /// <summary>
    /// Builds thumbnails from the last file to the first and shows progress as a count.
    /// </summary>
    public IEnumerator CrearMiniaturas()
    {
        try
        {
            CancelarCrearMiniaturas = false;
            ProgresoArchivo.maxValue = files.Length;
            ProgresoArchivo.gameObject.SetActive(true);
            ProcesandoArchivosPanel.SetActive(true);
            ProgresoArchivo.value = 0.0f;
            ProcesandoArchivosLabel.text = ProgresoArchivo.value.ToString() + " :: " + ProgresoArchivo.maxValue.ToString();

            // The first four files run without yielding (counter 3, 2, 1, 0). From the fifth on,
            // the loop waits half a second after a true result and one frame otherwise.
            int ProcesarAlInicio = 3;

            for (int i = FicherosNum - 1; i >= 0; i--)
            {
                if (FileListItem.CrearMiniatura(LabelPath.text, files[i], TipoFichero) == true)
                {
                    // Orange marks a file for which CrearMiniatura returned true; green marks the
                    // other result.
                    ProgresoArchivo.fillRect.GetComponent<Image>().color = new Color32(255, 69, 0, 255);
                    ProcesandoArchivosPanel.GetComponent<Image>().color = new Color32(255, 69, 0, 255);
                    if (ProcesarAlInicio < 0)
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    ProgresoArchivo.fillRect.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
                    ProcesandoArchivosPanel.GetComponent<Image>().color = new Color32(0, 255, 0, 255);
                    if (ProcesarAlInicio < 0)
                    yield return new WaitForEndOfFrame();
                }
                ProgresoArchivo.value++;
                ProcesandoArchivosLabel.text = ProgresoArchivo.value.ToString() + " # " + ProgresoArchivo.maxValue.ToString();

                if (CancelarCrearMiniaturas == true)
                {
                    break;
                }
                ProcesarAlInicio--;
                
            }
        }
        finally
        {
            ProgresoArchivo.gameObject.SetActive(false);
            ProcesandoArchivosPanel.SetActive(false);

            CancelarCrearMiniaturas = true;
        }
    }
    
    /// <summary>
    /// Deselects and hides every pooled item without destroying it.
    /// </summary>
    void BorrarLista()
    {
        if (items == null) return;

        for (int i = 0; i < items.Count; i++)
        {
            items[i].MarcarComoSeleccionado(false);
            items[i].SetActive(false);
        }
    }


    /// <summary>
    /// The "SIX" prefix means scene textures; any other prefix means the disk listing.
    /// </summary>
    public void Refresh()
    {
        if (LabelPath.text != "SIX")
        {
                Reload();
        }
        else
        {            
            ReloadSixTextures();
        }
    }
    
    /// <summary>
    /// Sets the same cancel flag that CrearMiniaturas checks after each file.
    /// </summary>
    public void PararRenderizar()
    {
        CancelarCrearMiniaturas = true;
    }

    /// <summary>
    /// Releases each pooled item and the preview controller, then hides the preview.
    /// </summary>
    private void Dispose()
    {
        int j = 0;

        for (int i = 0; i < items.Count; i++)
        {
            items[j].Dispose();
            j++;
        }

        Preview.GetComponent<PreviewController>().Dispose();
        Preview.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds rows from the scene textures, starting at texture 1, so texture 0 is never listed.
    /// Old items lose their selectedChanged handler first, so cleared entries cannot call back.
    /// </summary>
    public void ReloadSixTextures()
    {
        int index = 0;

        if (_data != null)
        {
            for (int i = 0; i < _data.Count; i++)
            {
                _data[i].selectedChanged = null;
            }

            _data.Clear();
        }
        else
        {
            _data = new List<FileItemDataPTW>();
        }
                  
        index = 0;

        FileItemDataPTW newfileIt = new FileItemDataPTW();
        for (int i = 1; i < helperPTW.escena.Texturas.Count; i++)
        {
            switch (helperPTW.escena.Texturas[i].Tipo)
            {
                case TipodeTextura.None:
                    
                    break;
                case TipodeTextura.JPG:
                    
                    // JPG rows carry no public name; PNG and screenshot rows also store NamePublic
                    // and keep their own type.
                    newfileIt = new FileItemDataPTW();
                    newfileIt.itemName = helperPTW.escena.Texturas[i].Name;
                    newfileIt.Alto = FileListItem.gameObject.Alto();
                    newfileIt.Directorio = false;                    
                    newfileIt.Fichero = helperPTW.escena.Texturas[i].Name;
                    newfileIt.Path = LabelPath.text;
                    newfileIt.index = index;
                    newfileIt.TipoTextura = TipodeTextura.JPG;


                    break;
                case TipodeTextura.PNG:
                case TipodeTextura.ScreenShot:
                    
                    newfileIt = new FileItemDataPTW();
                    newfileIt.itemName = helperPTW.escena.Texturas[i].Name;
                    newfileIt.NombrePublico = helperPTW.escena.Texturas[i].NamePublic;                    
                    newfileIt.Alto = FileListItem.gameObject.Alto();
                    newfileIt.Directorio = false;
                    newfileIt.Fichero = helperPTW.escena.Texturas[i].Name;
                    newfileIt.Path = LabelPath.text;
                    newfileIt.index = index;
                    newfileIt.TipoTextura = helperPTW.escena.Texturas[i].Tipo;
                    
                    break;

            }
            _data.Add(newfileIt);
            index++;
        }

        RefreshLista(true);
    }
    /// <summary>
    /// Rows are the subfolders in order, then the files from last to first, with index running
    /// across both. Two folders and files [a.jpg, b.png] give rows folder0, folder1, b.png, a.jpg
    /// with index 0 to 3.
    /// </summary>
    public void Reload()
    {
        int index = 0;

        // Handlers are detached before the clear so removed items cannot fire them.
        if (_data != null)
        {
            for (int i = 0; i < _data.Count; i++)
            {
                _data[i].selectedChanged = null;
            }

            _data.Clear();
        }
        else
        {
            _data = new List<FileItemDataPTW>();
        }                  
        index = 0;
        for (int i = 0; i < Directorios.Length; i++)
        {
            _data.Add(new FileItemDataPTW() { itemName = Directorios[i], Alto = FileListItem.gameObject.Alto(), Directorio = true, Fichero = Directorios[i], Path = LabelPath.text, index = index, TipoTextura = TipodeTextura.None });
            index++;
        }

        for (int i = files.Length - 1; i >= 0; i--)
        {
            _data.Add(new FileItemDataPTW() { itemName = files[i], Alto = FileListItem.gameObject.Alto(), Directorio = false, Fichero = files[i], Path = LabelPath.text, index = index, TipoTextura = TipodeTextura.None });
            index++;
        }


        RefreshLista(true);
    }

    /// <summary>
    /// Optionally rebuilds the scroller from _data, then moves its anchored position down by
    /// 0.0001.
    /// </summary>
    public void RefreshLista(bool ReloadData)
    {
        if (ReloadData)
        {
            vScroller.ReloadData();
        }
        vScroller.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, -0.0001f);
    }

    #region EnhancedScroller Handlers


    /// <summary>
    /// Zero rows until the first load creates _data.
    /// </summary>
    public int GetNumberOfCells(EnhancedUI.EnhancedScroller.EnhancedScroller scroller)
    {
        if (_data != null)
            return _data.Count;
        else
            return 0;
    }

    /// <summary>
    /// Row height is taken from the item, which copied it from the prefab.
    /// </summary>
    public float GetCellViewSize(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex)
    {
        return _data[dataIndex].Alto;
    }

    /// <summary>
    /// Gets a recycled or new view of the prefab from the scroller. It names it for the hierarchy,
    /// wires selection and binds the item at dataIndex.
    /// </summary>
    public EnhancedScrollerCellView GetCellView(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        FileListItem_UI cellView = scroller.GetCellView(FileListItem) as FileListItem_UI;



        cellView.name = (_data[dataIndex].EsJPG ?"JPG":"No JPG") + " "  + _data[dataIndex].itemName;

        cellView.selected = CellViewSelected;
        cellView.SetData(dataIndex, _data[dataIndex]);

        return cellView;
    }

    /// <summary>
    /// Single selection: only the item whose index matches the clicked cell is marked selected, and
    /// every other item is cleared.
    /// </summary>
    private void CellViewSelected(EnhancedScrollerCellView cellView)
    {

        if (cellView == null)
        {
            return;
        }

       

        FileListItem_UI cellitem = cellView as FileListItem_UI;
        var dataIndex = cellitem.DataIndex;

        for (var i = 0; i < _data.Count; i++)
        {
            _data[i].Selected = (dataIndex == i);
        }
    }

    /// <summary>
    /// Clears the highlight on every pooled item; returns at once when the pool is null.
    /// </summary>
    private void DesmarcarSeleccionados()
    {
        if (items == null) return;

        for (int i = 0; i < items.Count; i++)
        {
            items[i].MarcarComoSeleccionado(false);
        }
    }

    /// <summary>
    /// Clears the highlight on every pager button.
    /// </summary>
    void DesmarcarPaginador()
    {
        for (int i = 0; i < Paginadores.Count; i++)
        {
            Paginadores[i].GetComponent<FilePickerPaginador>().MarcarSeleccionado(false);
        }
    }

    #endregion

    /// <summary>
    /// Path mode: sends the current prefix to the caller as the chosen folder, then closes.
    /// </summary>
    public void SeleccionarDirectorio_click()
    {

        if (AvisarA != null)
        {
            AvisarA.SendMessage(Mensaje, LabelPath.text);
        }
        SeleccionarDirectorio.SetActive(false);
        Hide();
    }

    /// <summary>
    /// Reads the subfolders of this.folder into Directorios and strips the prefix the same way file
    /// names are stripped.
    /// </summary>
    private void MostrarDirectorios(string folder)
    {
        int Direcorios = 0;
        PaginaActiva_controller = null;
        
        try
        {
            if (dataPath == DATAPATH.USER)
            {
                Directorios = Directory.GetDirectories(this.folder);
                Direcorios = Directorios.Length;

                //If removePath is true, lets get rid of the path.
                if (removePath)
                {
                    for (int i = 0; i < Direcorios; i++)
                    {
                        Directorios[i] = Directorios[i].Replace(this.folder, "");
                    }

                    
                }
            }
            if (dataPath == DATAPATH.LOCAL)
            {


                // For APPLICATION, Directorios is filled with the subdirectories of the folder.
                Directorios = Directory.GetDirectories(Application.dataPath + this.folder);

                //If removePath is true, lets get rid of the path.
                if (removePath)
                {
                    for (int i = 0; i < Directorios.Length; i++)
                    {
                        Directorios[i] = Directorios[i].Replace(Application.dataPath + this.folder, "");
                    }
                }
            }
            if (dataPath == DATAPATH.PERSISTENT)
            {
                // The persistent folder is created when missing so the listing does not throw.
                Directory.CreateDirectory(Application.persistentDataPath + this.folder);
                // For PERSISTENT, Directorios is filled with the subdirectories of the subfolder.
                Directorios = Directory.GetDirectories(Application.persistentDataPath + this.folder);

                //If removePath is true, lets get rid of the path.
                if (removePath)
                {
                    for (int i = 0; i < Directorios.Length; i++)
                    {
                        Directorios[i] = Directorios[i].Replace(Application.persistentDataPath + this.folder, "");
                    }
                }
            }
        }
        catch (System.Exception)
        {

            throw;
        }
    }

    /// <summary>
    /// Goes up one level. A trailing backslash is dropped, the path is split on '\', and all
    /// segments but the last are joined with '\'. "C:\Fotos\Viaje" becomes "C:\Fotos\", while "C:\"
    /// becomes "C:" and stays put.
    /// </summary>
    public void Back()
    {
        if (this.folder == null) return;

        if (helperPTW.Right(this.folder ,1) == "\\")
        {
            this.folder = helperPTW.Mid(this.folder ,0, this.folder.Length - 1);
        }

        string[] Directorios = this.folder.Split("\\"[0]);
        if(Directorios.Length==1)
        {
            return;
        }

        string newRoot = "";
        for (int i = 0; i < Directorios.Length-1; i++)
        {
            newRoot += Directorios[i] + "\\";
        }
        this.folder = newRoot;
        // The prefix is cleared so MostrarArchivos takes the parent as an absolute path, then it
        // is restored for display.
        LabelPath.text = "";
        MostrarArchivos(this.folder);
        LabelPath.text = this.folder;
    }


    /// <summary>
    /// Resets both the prefix and the folder to the empty root.
    /// </summary>
    private void Root()
    {
        LabelPath.text = "";
        this.folder = "";        
    }


    #region Paginador


    public void DameMasElementos(EnhancedUI.EnhancedScroller.EnhancedScroller scroller, int LastCellIndex, int numeroelementos)
    {
    }

    #endregion

    #region Paginador VIRTUAL

    /// <summary>
    /// Virtual paging is off: this always returns false.
    /// </summary>
    public bool PaginadorVirtualActivo()
    {
        return false;
    }



    #endregion
}
