/*
 * Runs the asset store panel. It asks server forms for pages of asset tiles, fills a grid from a
 * pool of reusable cells, and loads each tile's preview texture in turn through one coroutine.
 * Downloading an asset fetches its XML and bundle list, then each missing bundle, then hands
 * everything to an instancing coroutine. Update drives that chain by polling EstadoDeCarga:
 * CargandoXML leads to ComprobarCargaXML, CargandoBundles to ComprobarDescargaBundles, which calls
 * DownloadBundle again until the list is done. Requests share the web and url fields, so a new
 * request replaces the one being polled, and bulk actions read the static selection list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Battlehub.UIControlsPTW;
using MovementEffects;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A MonoBehaviour, so its public and [SerializeField] fields are serialized by Unity, and Awake,
/// Start, Update, OnDisable and OnRectTransformDimensionsChange are called by the engine.
/// </summary>
public class AssetStoreController : MonoBehaviour
{
    [Serializable]
    public enum EstadoCarga
    { CargandoListadeAssets, CargandoTexturas, CargandoBundles, TodoCargado, enEspera, CargandoXML, BundlesCargados, InstanciandoAssets }
    /// <summary>
    /// The preview whose clip is loaded in AudioSource. PlaySound, StopSound and FinHide keep its
    /// Playing flag in step with the source.
    /// </summary>
    public Store_PreviewAudioController PreviewAudioActivo;
    public AudioSource AudioSource;
    /// <summary>
    /// Images tinted each frame by UpdateRecientes. Only those that are active and enabled at that
    /// moment are changed.
    /// </summary>
    public List<Image> ImagenesCambiarColor = new List<Image>();
    public List<Vector3> OffSetColor = new List<Vector3>();
    /// <summary>
    /// Scales the hue step: each UpdateRecientes call adds 0.1 * divisor to indexOffsetColor, so
    /// the default 0.1 moves the hue by 0.01 per frame.
    /// </summary>
    public float divisor = 0.1f;
    public bool UpdateEnabled = true;
    /// <summary>
    /// Hue wraps at this value. With 1.0 and a step of 0.01, the tint cycles once every 100 frames.
    /// </summary>
    public float Modulo = 1.0f;
    /// <summary>
    /// Alpha written into the tint colour of PanelBurcarMaterial's material. The hue animation
    /// overwrites all other channels each frame.
    /// </summary>
    public float AlphaPanelBuscarMaterial_Alpha = 0.85f;
    public InputField InputFieldKeywords, InputFieldDescripcion, InputFieldPesetas, InputFiledDiamantes;

    public Toggle ToggleOrden, ToggleValoracion, ToggleFecha, ToggleAlfabetico;
    public GameObject OpcionesOcultas;
    public InputField NombreNuevoDirectorio;

    public PanelInstruccionesCarpetaDescargasController PanelInstruccionesCarpetaDescargas;
    public List<ItemDataTreeviewBase> AntiguosSeleccionados;
    public PanelCarpetasDescargasController PanelCarpetasDescargas;
    public GameObject Home;
    public GameObject Black;
    public GameObject PanelOpcionesDescargas;
    public Button AddCarrito, MoverA;
    public ScrollViewSmoothWhelMousePTWController TiendaScroll, PanelArbolDirectoriosScroll;
    public Image PanelBurcarMaterial;
    /// <summary>
    /// Grows by the hue step every frame and is never reset. Only its remainder modulo Modulo is
    /// used.
    /// </summary>
    private float indexOffsetColor = 0;
    public HSBColor ColorFrom;

    public HSBColor ColorTo;
    /// <summary>
    /// Shader property id for "_TintColor". Show sets it before the panel appears, and
    /// UpdateRecientes passes it to Material.SetColor.
    /// </summary>
    int PanelBuscarMaterialID;

    [SerializeField]
    private Slider PorgresoCargarTiles;

    [SerializeField]
    private Text LabelProgresoCargaTiles;


    /// <summary>
    /// Backing field for ElementosCarrito. Writing it directly skips the cart button update the
    /// property performs.
    /// </summary>
    public int _ElementosCarrito = 0;

    [SerializeField] private GameObject BarrasdeProgeso;
    [SerializeField] private GameObject Opciones;
    [SerializeField] public CarritodelaCompraController CarritodelaCompra;
    public BotonCarritoController BotonCarrito, TIP_ElementosSeleccionados_Comprar, TIP_ElementosSeleccionados_Descargar;

    public SeleccionarTipoMonedaController SeleccionarMoneda;
    public Text Pesetas, Diamantes;
    public MasInformacionAssetController MasInfoPanel;
    public GridLayoutGroup Grid;
    public float AltoPieFormulario = 0;
    public GameObject Item;

    public GameObject Lista;
    public List<CasillaAssetController> Botones;
    public GameObject Desplegable;
    public Scrollbar ScrollBar;
    public Text TextItemSeleccionado;
    public float Altolista = 300f;
    public float AltoBoton = 50f;
    public Mask Mask_Deshabiliar;
    public GameObject AvisarA;

    public float tiempo = 0;
    
    public Texture2D spritesheetTexture;
    public int maxItemCount = 8;
    public int maxRows = 4;
    public int maxColumns = 4;
    public int spacing = 128;
    public int padding = 10;
    
    public PestanaTiendaController Pestana;
    public GameObject BotonDescargarTodo;

    public string _elementosporpagina = "";
    public string Mensaje = "";
    public Texture2D TexturaErrorCarga;
    private int TexturaCargada = 0;
    /// <summary>
    /// Index into BundlesaCargar of the bundle being downloaded. ComprobarCargaXML sets it to -1 so
    /// the first increment in DownloadBundle gives 0.
    /// </summary>
    private int BundleCargado = 0;

    [SerializeField]
    private System.Text.StringBuilder XMLAssetDB = new System.Text.StringBuilder("");

    /// <summary>
    /// Request slot shared by the list, edit, move, XML and bundle requests. ComprobarCargaXML and
    /// ComprobarDescargaBundles poll whatever request is stored here.
    /// </summary>
    private HttpwebrequestPTW web;

    /// <summary>
    /// True while the texture coroutine's loop runs. CargarTextura uses it so that at most one
    /// texture coroutine is started.
    /// </summary>
    public bool CargandoTexturas = false;

    /// <summary>
    /// Bundles needed by the asset being downloaded, built by crearListaBundles from the server
    /// reply. DownloadBundle walks it by index.
    /// </summary>
    public List<Bundle> BundlesaCargar = new List<Bundle>();

    EstadoCarga EstadoDeCarga = EstadoCarga.enEspera;

    private HttpwebrequestPTW WebAsset;
    [SerializeField]
    private GameObject Zoom;

    [SerializeField] private ProgresoPTW
        Progreso1,
        Progreso2,
        Progreso3;

    [SerializeField] Button Back;

    /// <summary>
    /// Page size sent to the server. It is computed from the grid only while the cached string is
    /// empty, and Start fills it, so later grid resizes do not change it.
    /// </summary>
    private string elementosporpagina
    {
        get
        {
            if (_elementosporpagina == "")
                _elementosporpagina = ElementosporPagina;
            return _elementosporpagina;
        }
        set
        {
            _elementosporpagina = value;
        }
    }

    /// <summary>
    /// Setting the count also refreshes the number shown on BotonCarrito.
    /// </summary>
    public int ElementosCarrito
    {
        get { return _ElementosCarrito; }
        set
        {
            _ElementosCarrito = value;
            BotonCarrito.PonerElementos(_ElementosCarrito);
        }
    }

    /// <summary>
    /// Computes how many whole cells fit in the grid and resizes the grid to match. Columns are
    /// truncated and rows rounded half away from zero. For example, a 1000x650 rect with 200x200
    /// cells gives ancho 5 and alto Round(3.25) = 3. The rect becomes 1150x600 and "15" is
    /// returned; with a height of 700 rows would be Round(3.5) = 4.
    /// </summary>
    public string ElementosporPagina
    {
        get
        {
            
            Vector2 cellsize = Grid.cellSize;
            RectTransform R = Grid.GetComponent<RectTransform>();
            int ancho = (int)(R.rect.size.x / cellsize.x);
            int alto = (int)Math.Round(R.rect.size.y / cellsize.y, MidpointRounding.AwayFromZero);

            // Snaps the grid to the whole-cell size plus 150 extra units of width. Reading this
            // property therefore changes the layout as well as returning a value.
            RectTransformExtensions.SetSizeDeltaIgnorandoAnchors(R, new Vector2(ancho*cellsize.x+150.0f, alto*cellsize.y));
            return ((ancho) * (alto)).ToString();
        }
    }

    /// <summary>
    /// Static, so the selection is shared by every instance and survives hiding the panel. It holds
    /// clones made by SeleccionadoParaDescargar_Comprar and is matched by idassetDB rather than by
    /// reference.
    /// </summary>
    public static List<TileAssetStore> SeleccionadosParaDescargar_Comprar = new List<TileAssetStore>();
    /// <summary>
    /// Tiles on the current page, in grid order. Each tile's Boton is the pooled cell showing it.
    /// </summary>
    public List<TileAssetStore> Tiles = new List<TileAssetStore>();

    #region EventosZoom

    #region Assetinstaciado

    /// <summary>
    /// Raised after instancing with a ref argument; InstanciarAssetFromAssetStore passes a local
    /// that starts as null.
    /// </summary>
    public delegate void AssetInstanciado(AssetMMLoad Asset, ref DrawPoligonPTW_Controller instanciado);

    public event AssetInstanciado AssetInstanciadoEvent;

    #endregion

    #region AssetStoreControllerHide

    public delegate void AssetStoreControllerHide();

    /// <summary>
    /// Raised from FinHide once the hide animation has finished and the main camera is back.
    /// </summary>
    public event AssetStoreControllerHide AssetStoreControllerHideEvent;

    #endregion

    #endregion

    /// <summary>
    /// Cells waiting for their preview texture, handled front first by the CargarTextura coroutine.
    /// </summary>
    public List<CasillaAssetController> CargarTexturas = new List<CasillaAssetController>();

    /// <summary>
    /// Only the cell is queued; the coroutine later reads the tile and its byte count from
    /// casillaAssetController.Tile. A coroutine is started only when none is running, so queuing
    /// during a load just extends the queue.
    /// </summary>
    internal void CargarTextura(CasillaAssetController casillaAssetController, TileAssetStore value, long texturabytes)
    {
        CargarTexturas.Add(casillaAssetController);

        if(!CargandoTexturas)
            CargandoTexturaRutina =  StartCoroutine(CargarTextura());
    }

    /// <summary>
    /// When true, the loop stops at its next check, the queue is cleared and the flag is reset to
    /// false.
    /// </summary>
    private bool CancelCargarTexturas;
    /// <summary>
    /// Handle of the running texture coroutine, kept so BorrarRegilla can stop it.
    /// </summary>
    Coroutine CargandoTexturaRutina=null;
    IEnumerator CargarTextura()
    {
        // Processes one queued cell per iteration and yields inside the wait loop. Texture
        // requests therefore run one after another.
        while (CargarTexturas.Count != 0 && CancelCargarTexturas==false)
        {
            CargandoTexturas = true;

            TileAssetStore tile = CargarTexturas[0].Tile;
            // Tiles whose NombreTextura is the literal "0" or "null" make no request, but they are
            // still removed from the queue below.
            if (tile.NombreTextura != "0" && tile.NombreTextura != "null")
            {
                TileAssetStore.CargandoTextura = true;
                enabled = true;
                string url;

                // Texture URL: server base, "/SIX/bundles/", the tile's path, then the texture
                // file name.
                url = helperPTW.ServidorURL + "/SIX/bundles/" + tile.path + "/" + tile.NombreTextura;
                DebugPTW.Log(url);
                HttpwebrequestPTW web = new HttpwebrequestPTW(url, tile.texturabytes);
                // Yields one frame per check until the request reports finished or a cancel is
                // flagged.
                if (web != null)
                    while (!web.Finalizado()&&!CancelCargarTexturas)
                    {
                        yield return null;
                    }

                // A failed image load is swallowed, so the tile keeps whatever texture it had and
                // the queue moves on.
                try
                {
                    if(!CancelCargarTexturas)
                        tile.Textura = web.LoadImageIntoTexture();
                }
                catch (Exception)
                {
                }
            }
            // The front entry is always removed, even when skipped or failed, so one bad tile
            // cannot stall the queue.
            CargarTexturas.RemoveAt(0);
        }

        if(CancelCargarTexturas)
            CargarTexturasClear();
        
        // Reset at the end so the next CargarTextura call starts a new coroutine.
        CargandoTexturas = false;
        CancelCargarTexturas = false;
        CargandoTexturaRutina = null;
    }

    /// <summary>
    /// Stops the previous preview's flag, then plays the new clip from a fraction of its length.
    /// For example, SliderValue 0.25 on an 8 s clip starts playback at 2 s.
    /// </summary>
    internal void PlaySound(Store_PreviewAudioController store_PreviewAudioController,float SliderValue)
    {
        if (PreviewAudioActivo != null)
        {
            PreviewAudioActivo.Playing = false;
        }
        PreviewAudioActivo = store_PreviewAudioController;
        AudioSource.clip = PreviewAudioActivo.Audio;
        AudioSource.time = PreviewAudioActivo.Audio.length* SliderValue;
        AudioSource.Play();
        PreviewAudioActivo.Playing = true;
    }

    /// <summary>
    /// Clears the active preview if there is one; the AudioSource is stopped either way.
    /// </summary>
    internal void StopSound()
    {
        if (PreviewAudioActivo != null)
        {
            PreviewAudioActivo.Playing = false;
            PreviewAudioActivo = null;
        }
        AudioSource.Stop();
    }

    /// <summary>
    /// Empties the texture queue and marks loading as stopped, without stopping the coroutine
    /// itself.
    /// </summary>
    private void CargarTexturasClear()
    {
        CargarTexturas.Clear();
        CargandoTexturas = false;
    }

    [SerializeField] private ConectandoServidorController CartelCargando;

    /// <summary>
    /// Send state set to Enviando when a list request starts and back to Esperando in OnDisable.
    /// </summary>
    private enum EstadoEnvio
    { Esperando, Enviando, Enviado }

    private string url;
    public Camera CamaraPrincipal;
    public Image AssetStorePanel;
    public GameObject AssetStoreZoom;
    /// <summary>
    /// Live search text, copied from the Buscar field by BuscarTexto_Cambiado and Buscar_Click.
    /// </summary>
    private string KeyWords = "";
    private string OrderBy = "";
    private string Directorio = "";
    private string IDDirectorio = "";
    /// <summary>
    /// The fields ending in 0 record the parameters of the last list request. Back navigation,
    /// breadcrumbs and page clicks reuse them.
    /// </summary>
    private string KeyWords0 = "";
    private string OrderBy0 = "";
    private string Directorio0 = "root";

    /// <summary>
    /// Directory tiles entered from the Home tab, top being the most recent. It is pushed and
    /// popped in step with PanelArbolDirectoriosScroll.Paginador.
    /// </summary>
    private Stack<TileAssetStore> Ruta = new Stack<TileAssetStore>();
    /// <summary>
    /// Folder path shown in the breadcrumb on the downloads tab. PonerRutaCarpetaSeleccionada
    /// rebuilds the paginator from it.
    /// </summary>
    private List<ItemDataTreeviewBase> RutaCarpetaSeleccionada;

    private float TiempoAnimacion = 0;
    /// <summary>
    /// Minimum (x) and maximum (y) seconds for the random show animation in Show1.
    /// </summary>
    public Vector2 TiempoAnimacionMaximo = new Vector2(0.5f, 1.25f);
    /// <summary>
    /// Page index of the last list request. CrearListaTiles passes it to the paginator as the
    /// current page.
    /// </summary>
    private int PaginadorIndex0 = 0;

    private string IDAsset;

    /// <summary>
    /// When true, the progress bars are hidden after instancing. DownloadsXMLs_Seleccionados sets
    /// it to false so they stay visible between items.
    /// </summary>
    private bool OcularBarrasProgresoTrasDescarga = true;

    private EstadoEnvio Estado = EstadoEnvio.Esperando;

    public PestanaTiendaController.PestanasTiendaType PestanaActiva = PestanaTiendaController.PestanasTiendaType.Home;

    private bool VaciandoCestadelacompra = false;
    /// <summary>
    /// Copied from the Instanciar argument of DownloadXML and read after the XML and bundles are
    /// loaded. It decides whether InstanciarAsset instantiates and whether AssetInstanciadoEvent
    /// fires.
    /// </summary>
    private bool IntanciaralDescargar = false;
    /// <summary>
    /// Toggled by MoverA_Click. While true, a folder click updates the move instructions instead of
    /// loading that folder.
    /// </summary>
    public bool MoviendoAssets;

    private CarpetaDescargasItemData CarpetaDescargasItemData0;
    /// <summary>
    /// When true, SeleccionadaCarpeta sends the chosen folder to the cart instead of browsing it.
    /// </summary>
    public bool SeleccionandoCarpteDescarga = false;
    private bool ActualizandoXMLServidor = false;
    private string DirectorioOrigen;
    /// <summary>
    /// When true, Show skips the initial Home load and the zoom-in animation, and the panel appears
    /// at full scale.
    /// </summary>
    internal bool FromIRaDirectorio;
    /// <summary>
    /// Unity calls this when the RectTransform's size changes; the store scroll content size is
    /// recomputed then.
    /// </summary>
    private void OnRectTransformDimensionsChange()
    {
        TiendaScroll.UpdateContentSize(false);
    }

    public TileAssetStore TileActivo = null;

    public void Resize()
    {
        UpdatePanelScroll();
    }

    /// <summary>
    /// Waits for the end of two frames before resetting the scrollbar, so the reset comes after the
    /// newly shown cells have gone through layout.
    /// </summary>
    public IEnumerator UpdatePanelScrollAsync()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        UpdatePanelScroll();
    }

    public void UpdatePanelScroll()
    {
        // Puts the scrollbar at its value-1 end after the grid is refilled.
        ScrollBar.value = 1;
    }

    /// <summary>
    /// Animates the tint. The hue is the offset modulo Modulo, and the panel gets the opposite hue
    /// 1-h. For example, h 0.3 tints images with hue 0.3 and the panel with hue 0.7. The flipped
    /// hue stays stored in ColorFrom.h, so when UpdateEnabled is false the stored hue alternates
    /// between h and 1-h on each call.
    /// </summary>
    public void UpdateRecientes()
    {
        indexOffsetColor += 0.1f * divisor;
        if (UpdateEnabled)
            ColorFrom.h = indexOffsetColor % Modulo;


        Color CFrom = HSBColor.ToColor(ColorFrom);
        ColorFrom.h = 1-ColorFrom.h;
        Color CTo = HSBColor.ToColor(ColorFrom);
      
        for (int i = 0; i < ImagenesCambiarColor.Count; i++)
        {
            if (ImagenesCambiarColor[i].isActiveAndEnabled)
            {
                    ImagenesCambiarColor[i].color = CFrom;
            }
        }

        // Only the panel colour gets the configured alpha; the image colour keeps the alpha from
        // HSBColor.ToColor.
        CTo.a = AlphaPanelBuscarMaterial_Alpha;
        PanelBurcarMaterial.material.SetColor(PanelBuscarMaterialID, CTo);
    }

    public void UpdateMonedas()
    {
        // Copies both balances from Ologin into their labels. AddMonedas later edits these label
        // texts directly.
        Pesetas.text = Ologin.Pesetas.ToString();
        Diamantes.text = Ologin.Diamantes.ToString();
    }

    /// <summary>
    /// Pushes the new rating to the cell of every tile on the page with the same idassetDB, so
    /// duplicates all update.
    /// </summary>
    public void FinValoracion(TileAssetStore tilevotado)
    {
        for (int i = 0; i < Tiles.Count; i++)
        {
            if (Tiles[i].idassetDB == tilevotado.idassetDB)
            {
                Tiles[i].Boton.Valoracion.PonerValoracion(tilevotado.valoracion, tilevotado.NumeroValoraciones, tilevotado.Publicador);
            }
        }
    }

    /// <summary>
    /// Finds the pooled cell currently showing that asset id. Ids not on the page, and cells
    /// without a tile, are ignored.
    /// </summary>
    public void UpdateSeleciconadoParaDescargar(string IDAssetDB)
    {
        CasillaAssetController casillaAssetController = Botones.Find(e => e.Tile != null && e.Tile.idassetDB == IDAssetDB);
        if (casillaAssetController != null)
        {
            casillaAssetController.UpdateSeleciconadoParaDescargar();
        }
    }

   

    /// <summary>
    /// Escape closes the info panel if it is open, otherwise it hides the whole store.
    /// </summary>
    void Update()
    {
        if (InputPTW.escapeDown)
        {
            if (MasInfoPanel.gameObject.activeInHierarchy)
                MasInfoPanel.Hide();
            else
            {
                Hide();
            }
        }

        UpdateRecientes();

        // Refreshes the selection mark of every selected asset each frame. The cost grows with the
        // size of the static selection.
        for (int i = 0; i < SeleccionadosParaDescargar_Comprar.Count; i++)
        {
            UpdateSeleciconadoParaDescargar(SeleccionadosParaDescargar_Comprar[i].idassetDB);
        }

        switch (EstadoDeCarga)
        {
            case EstadoCarga.CargandoBundles: ComprobarDescargaBundles(); break;
            case EstadoCarga.CargandoListadeAssets: break;
            case EstadoCarga.CargandoTexturas: break;
            case EstadoCarga.CargandoXML: ComprobarCargaXML(); break;
            case EstadoCarga.enEspera: break;
            case EstadoCarga.BundlesCargados: EstadoDeCarga = EstadoCarga.enEspera; break;
            case EstadoCarga.InstanciandoAssets: break;
            case EstadoCarga.TodoCargado: FindeCarga(); break;
        }
    }

    /// <summary>
    /// MEC coroutine started by InstanciarTodo. It sets InstanciandoAssets, runs
    /// CintaMain.InstanciarAsset on the collected XML and waits for it to finish.
    /// DownloadsXMLs_Seleccionados waits for the state this method restores at the end.
    /// </summary>
    public IEnumerator<float> InstanciarAssetFromAssetStore()
    {
        EstadoDeCarga = AssetStoreController.EstadoCarga.InstanciandoAssets;
        Progreso2.value = 1;
        DebugPTW.ClearDeveloperConsole();

        // Passes the XML by ref, so the builder may be changed before it is instanced.
        helperPTW.CintaMain.PreClonarRename(ref XMLAssetDB, false);
        var wait = Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.CintaMain.InstanciarAsset(XMLAssetDB, Progreso1, Progreso2, Progreso3, Clonando: false, PathObjetoClonado: null, Instanciar: IntanciaralDescargar, FromStore: true)));
        yield return wait;

        // Hides the bars after a single download but keeps them when a bulk download cleared
        // OcularBarrasProgresoTrasDescarga.
        BarrasdeProgeso.SetActive(!OcularBarrasProgresoTrasDescarga);

        DrawPoligonPTW_Controller dummy=null;
        if (IntanciaralDescargar && AssetInstanciadoEvent!=null)
            AssetInstanciadoEvent(helperPTW.AssetInstanciado, ref dummy);

        // Returning to enEspera releases the wait loop in DownloadsXMLs_Seleccionados so the next
        // selected asset can start.
        EstadoDeCarga = EstadoCarga.enEspera;
    }

    private void FindeCarga()
    {
        CrearRegilla();
        EstadoDeCarga = EstadoCarga.enEspera;
    }

    public TileAssetStore RutaPop()
    {
        return Ruta.Pop();
    }

    public void RutaPush(TileAssetStore item)
    {
        Ruta.Push(item);
    }

    /// <summary>
    /// An open cart is closed first and nothing else happens. Otherwise the grid is cleared and the
    /// top tile is popped. The top is usually the tile for the current directory, pushed by
    /// AssetSeleccionado, whose directorio equals Directorio. The recursive call then pops again
    /// and loads the parent. An empty stack goes Home instead.
    /// </summary>
    public void BotonAtras_Click()
    {
        if (CarritodelaCompra.gameObject.activeInHierarchy)
        {
            CarritodelaCompra.gameObject.SetActive(false);
            return;
        }

        BorrarRegilla(false);
        if (Ruta.Count != 0)
        {
            TileAssetStore Tile = RutaPop();
            PanelArbolDirectoriosScroll.Paginador.Pop();
            // A null tile ends the chain without loading anything.
            if (Tile != null)
                if (Tile.directorio != Directorio)
                {
                    StartCoroutine(CargarListaTiles(Tile, Tile.directorio, KeyWords0, OrderBy0, Tile.idassetDB, 0));
                }
                else
                {
                    BotonAtras_Click();
                }
        }
        else
            Home_Click();
    }

    /// <summary>
    /// Adds a clone only when no selected tile has the same idassetDB, then recounts the buy and
    /// download tips.
    /// </summary>
    public void SeleccionadoParaDescargar_Comprar(TileAssetStore tile)
    {
        if (!SeleccionadoParadescargar(tile))
        {
            SeleccionadosParaDescargar_Comprar.Add(tile.Clone());
            UpdateElementosDescargar_Seleccionar();
        }
    }

    public void SeleccionadoParaDescargar_Comprar_Remove(TileAssetStore tile)
    {
        if (SeleccionadoParadescargar(tile))
        {
            SeleccionadoParaDescargarByID(tile);
            UpdateElementosDescargar_Seleccionar();
        }
    }

    /// <summary>
    /// Removes only the first entry with that id.
    /// </summary>
    public void SeleccionadoParaDescargarByID(TileAssetStore tile)
    {
        TileAssetStore t = SeleccionadosParaDescargar_Comprar.Find(e => e.idassetDB == tile.idassetDB);
        if (t != null) SeleccionadosParaDescargar_Comprar.Remove(t);
    }

    public bool SeleccionadoParadescargar(TileAssetStore tile)
    {
        return SeleccionadosParaDescargar_Comprar.FindIndex(e => e.idassetDB == tile.idassetDB) != -1;
    }

    /// <summary>
    /// A tile with a directorio other than null or "0" is entered as a folder: the grid is cleared,
    /// and the tile is pushed on the stack and the breadcrumb before its contents are requested.
    /// Any other tile starts the XML download.
    /// </summary>
    public void AssetSeleccionado(TileAssetStore tile, string idusuario = "")
    {
        if (tile.directorio != null && tile.directorio != "0")
        {
            BorrarRegilla(false);
            Directorio0 = tile.directoriopadre;
            RutaPush(tile);
            PanelArbolDirectoriosScroll.Paginador.Push(true, tile.directorio, tile.idassetDB);
            StartCoroutine(CargarListaTiles(tile, tile.directorio, "", OrderBy, tile.idassetDB, 0));
        }
        else
        {
            DownloadXML(tile, idusuario);
        }
    }

    /// <summary>
    /// Clears the search, stack and breadcrumb, then lets CargarDirecotyTree rebuild the path to
    /// the given asset from the server.
    /// </summary>
    public void GotoDirectory(TileAssetStore tile, string idusuario = "")
    {
        Buscar.text = "";
        Ruta.Clear();
        PanelArbolDirectoriosScroll.Paginador.Clear();
        StartCoroutine(CargarDirecotyTree(tile.idassetDB));
    }

    /// <summary>
    /// Stores the new name, the id and the cell in fields, because RenombrarItemSend reads them
    /// after its request returns.
    /// </summary>
    public void RenombrarItem(TileAssetStore tile, string nuevonombre, CasillaAssetController CasillaRename)
    {
        this.nuevonombre = nuevonombre;
        idrenombrar = tile.idassetDB;
        this.CasillaRename = CasillaRename;
        RenombrarItemOK();
    }

    private string nuevonombre;
    string idrenombrar;
    CasillaAssetController CasillaRename;

    public void RenombrarItemOK()
    {
        StartCoroutine(RenombrarItemSend());
    }

    /// <summary>
    /// Sends the rename as a GET with the name Base64-encoded. The reply is split on '#', the
    /// second part is Base64-decoded and split again, and a first field of "OK" updates the cell.
    /// </summary>
    IEnumerator RenombrarItemSend()
    {
        CartelCargando.Show(StringPTW.Traducir("Renombrando Item"), "Aceptar");
        // Update does nothing in this state; it stays set until another request or OnDisable
        // changes it.
        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;

        url = helperPTW.ServidorURL + "/Formularios/assets/RenameDirectorio.aspx";
        url = url + "?idasset=" + idrenombrar + "&Nombre=" + helperPTW.Encode64(nuevonombre);
        DebugPTW.Log(url);
        WWW w = new WWW(url);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        PTW_XML XML = new PTW_XML();
        string s = w.text;
        string[] parameter = s.Split("#".ToCharArray());
        s = parameter[1];
        s = helperPTW.Decode64toString(s);

        parameter = s.Split("#".ToCharArray());

        if (parameter[0] == "OK")
        {
            CasillaRename.LabelName.text = nuevonombre;
            CasillaRename.LabelName1.text = nuevonombre;
            CasillaRename.Tile.Name = nuevonombre;
            // directorio is renamed too, because navigation passes tile.directorio to
            // CargarListaTiles as the directory name.
            CasillaRename.Tile.directorio = nuevonombre;
        }

        CartelCargando.Hide();
    }

    /// <summary>
    /// With nothing selected only a warning is shown. Otherwise the confirmation box is given
    /// "UpdateDescripcion" as its yes callback, which matches the method below by name.
    /// </summary>
    public void SendDescripcion_Click()
    {
        if (SeleccionadosParaDescargar_Comprar.Count == 0)
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Enviar Descripcion", "Debes seleccionar algun asset para poder actualizar su Descripcion!!!", MsgboxIcon.Warning, MsgboxButtons.OK);
            return;
        }
        HelperCache.MsgBox_Iniciar(gameObject, "Enviar Descripcion", "¿Quieres actualizar la Descripcion de los elementos seleccionados?", MsgboxIcon.Opcion, MsgboxButtons.Yes_No, "UpdateDescripcion");
    }

    public void UpdateDescripcion()
    {
        StartCoroutine(UpdateDescripcionSend());
    }

    /// <summary>
    /// Posts the selected ids and the description text. Ids are joined with a trailing '#', and
    /// directories get a '*' prefix: directory 12 and asset 40 give "*12#40#". Each field is
    /// Base64-encoded. A first reply field of "OK" reloads the list through Refresh.
    /// </summary>
    IEnumerator UpdateDescripcionSend()
    {
        CartelCargando.Show(StringPTW.Traducir("Actualizando Descripcion"), "Aceptar");
        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;

        string Ids = "";
        int total = SeleccionadosParaDescargar_Comprar.Count;
        for (int i = 0; i < total; i++)
        {
            if (SeleccionadosParaDescargar_Comprar[i].EsDirectorio)
            {
                Ids += "*" + SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
            else
            {
                Ids += SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
        }

        enabled = true;
        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStoreUpdateDescripcion.aspx";
        string idioma = "en";

        if (Ologin.IdiomaActual != null)
            idioma = Ologin.IdiomaActual;

        // This query string is only logged; the same values are sent as form fields.
        string get = "Ids=" + Encode64(Ids) + "&Descripcion=" + Encode64(InputFieldDescripcion.text) + "&IdiomaActual=" + Encode64(idioma);

        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("Ids", Encode64(Ids));
        form.AddField("Descripcion", Encode64(InputFieldDescripcion.text));
        form.AddField("IdiomaActual", Encode64(idioma));

        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        // Only the first '#'-separated field of the reply decides success.
        string[] parameter = web.Respuesta.Split("#".ToCharArray());

        CartelCargando.Hide();
        if (parameter[0] == "OK")
        {
            Refresh();
        }
        else
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Update Descripcion", "Error Actualizando la Descripcion!!!!", MsgboxIcon.Error, MsgboxButtons.OK);
        }
    }

    /// <summary>
    /// Same guard and confirmation pattern as the other bulk actions, with UpdateEliminar as the
    /// yes callback.
    /// </summary>
    public void Eliminar_Click()
    {
        if (SeleccionadosParaDescargar_Comprar.Count == 0)
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Eliminar", "Debes seleccionar algun asset para poder Eliminarlo!!!", MsgboxIcon.Warning, MsgboxButtons.OK);
            return;
        }
        HelperCache.MsgBox_Iniciar(gameObject, "Eliminar", "¿Quieres Eliminar los elementos seleccionados?", MsgboxIcon.Opcion, MsgboxButtons.Yes_No, "UpdateEliminar");
    }

    public void UpdateEliminar()
    {
        StartCoroutine(UpdateEliminarSend());
    }

    /// <summary>
    /// Posts to the same move form as MoveraDirectorioSend, using the same id format.
    /// directorioPadreNuevo is the fixed value 999999 instead of the chosen directory.
    /// </summary>
    IEnumerator UpdateEliminarSend()
    {
        CartelCargando.Show(StringPTW.Traducir("Eliminando Assets"), "Aceptar");
        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;

        string Ids = "";
        int total = SeleccionadosParaDescargar_Comprar.Count;
        for (int i = 0; i < total; i++)
        {
            if (SeleccionadosParaDescargar_Comprar[i].EsDirectorio)
            {
                Ids += "*" + SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
            else
            {
                Ids += SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
        }

        enabled = true;
        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStoreMoveraDirectorio.aspx";
        string idioma = "en";

        if (Ologin.IdiomaActual != null)
            idioma = Ologin.IdiomaActual;

        string get = "Ids=" + Encode64(Ids) + "&directorioPadreNuevo=" + Encode64("999999");


        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("Ids", Encode64(Ids));
        form.AddField("directorioPadreNuevo", Encode64("999999"));

        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        string[] parameter = web.Respuesta.Split("#".ToCharArray());

        CartelCargando.Hide();
        if (parameter[0] == "OK")
        {
            Refresh();
        }
        else
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Eliminando Assets", "Error Eliminando Assets!!!!", MsgboxIcon.Error, MsgboxButtons.OK);
        }
    }

    /// <summary>
    /// Same guard and confirmation pattern, with UpdateTag as the yes callback.
    /// </summary>
    public void SendTags_Click()
    {
        if (SeleccionadosParaDescargar_Comprar.Count == 0)
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Enviar Tags", "Debes seleccionar algun asset para poder actualizar su Tag!!!", MsgboxIcon.Warning, MsgboxButtons.OK);
            return;
        }
        HelperCache.MsgBox_Iniciar(gameObject, "Enviar Tags", "¿Quieres actualizar el tag de los elementos seleccionados?", MsgboxIcon.Opcion, MsgboxButtons.Yes_No, "UpdateTag");
    }

    public void UpdateTag()
    {
        StartCoroutine(UpdateTagSend());
    }

    /// <summary>
    /// Posts the selected ids and the keywords field as tags, both Base64-encoded, then refreshes
    /// on "OK".
    /// </summary>
    IEnumerator UpdateTagSend()
    {
        CartelCargando.Show(StringPTW.Traducir("Actualizando Tag"), "Aceptar");
        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;

        string Ids = "";
        int total = SeleccionadosParaDescargar_Comprar.Count;
        for (int i = 0; i < total; i++)
        {
            if (SeleccionadosParaDescargar_Comprar[i].EsDirectorio)
            {
                Ids += "*" + SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
            else
            {
                Ids += SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
        }

        enabled = true;
        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStoreUpdateTag.aspx";

        string idioma = "en";

        if (Ologin.IdiomaActual != null)
            idioma = Ologin.IdiomaActual;

        string get = "Ids=" + Encode64(Ids) + "&tags=" + Encode64(InputFieldKeywords.text);

        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("Ids", Encode64(Ids));
        form.AddField("tags", Encode64(InputFieldKeywords.text));

        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        string[] parameter = web.Respuesta.Split("#".ToCharArray());

        CartelCargando.Hide();
        if (parameter[0] == "OK")
        {
            Refresh();
        }
        else
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Update Tags", "Error Actualizando Tags!!!!", MsgboxIcon.Error, MsgboxButtons.OK);
        }
    }

    /// <summary>
    /// Same guard and confirmation pattern, with UpdatePrecio as the yes callback.
    /// </summary>
    public void SendPrecio_Click()
    {
        if (SeleccionadosParaDescargar_Comprar.Count == 0)
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Actualizar Precio", "Debes seleccionar algun asset para poder actualizar su precio!!!", MsgboxIcon.Warning, MsgboxButtons.OK);
            return;
        }
        HelperCache.MsgBox_Iniciar(gameObject, "Actualizar Precio", "¿Quieres actualizar el precio de los elementos seleccionados?", MsgboxIcon.Opcion, MsgboxButtons.Yes_No, "UpdatePrecio");
    }

    public void UpdatePrecio()
    {
        StartCoroutine(UpdatePrecioSend());
    }

    /// <summary>
    /// Posts the selected ids and both price fields. The prices are sent as the raw field text in
    /// Base64 and are not parsed on this side.
    /// </summary>
    IEnumerator UpdatePrecioSend()
    {
        CartelCargando.Show(StringPTW.Traducir("Actualizando Precio"), "Aceptar");
        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;

        string Ids = "";
        int total = SeleccionadosParaDescargar_Comprar.Count;
        for (int i = 0; i < total; i++)
        {
            if (SeleccionadosParaDescargar_Comprar[i].EsDirectorio)
            {
                Ids += "*" + SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
            else
            {
                Ids += SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
        }

        enabled = true;
        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStoreUpdatePrecio.aspx";

        string idioma = "en";

        if (Ologin.IdiomaActual != null)
            idioma = Ologin.IdiomaActual;

        string get = "Ids=" + Encode64(Ids) + "&preciopesetas=" + Encode64(InputFieldPesetas.text) + "&preciodiamantes=" + Encode64(InputFiledDiamantes.text);

        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("Ids", Encode64(Ids));
        form.AddField("preciopesetas", Encode64(InputFieldPesetas.text));
        form.AddField("preciodiamantes", Encode64(InputFiledDiamantes.text));

        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        string[] parameter = web.Respuesta.Split("#".ToCharArray());

        CartelCargando.Hide();
        if (parameter[0] == "OK")
        {
            Refresh();
        }
        else
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Update Precios", "Error Actualizando Precios!!!!", MsgboxIcon.Error, MsgboxButtons.OK);
        }
    }

    /// <summary>
    /// An empty IDDirectorio means the user is at the root, so the prompt offers the root;
    /// otherwise it names the current Directorio.
    /// </summary>
    public void CrearDirectorio_Click()
    {
        if (IDDirectorio == "")
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Crear Directorio", "¿Crear Directorio en el Directorio Raiz?", MsgboxIcon.Opcion, MsgboxButtons.Yes_No, "CrearDirectorio");
        }
        else
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Crear Directorio", "¿Crear Directorio dentro de '" + Directorio + "'", MsgboxIcon.Opcion, MsgboxButtons.Yes_No, "CrearDirectorio");
        }
    }

    public void CrearDirectorio()
    {
        StartCoroutine(CrearDirectorioSend());
    }

    /// <summary>
    /// Creates a directory under the current one, sending "0" as parent at the root and -1 as
    /// iddirectorio. On "OK" the second decoded field is the new id. A tile is then built from it
    /// and the typed name and opened through AssetSeleccionado, so the user lands inside the new
    /// folder.
    /// </summary>
    IEnumerator CrearDirectorioSend()
    {
        CartelCargando.Show(StringPTW.Traducir("Creando Directorio"), "Aceptar");
        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;

        url = helperPTW.ServidorURL + "/Formularios/assets/CrearDirectorio.aspx";

        // IDDirectorio is empty only before a directory has been entered; CargarListaTiles sets it
        // for every list request.
        string idPadre = IDDirectorio == "" ? "0" : IDDirectorio;

        url = url + "?idpadre=" + idPadre + "&Nombre=" + helperPTW.Encode64(NombreNuevoDirectorio.text) + "&iddirectorio=-1";
        WWW w = new WWW(url);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        PTW_XML XML = new PTW_XML();
        string s = w.text;
        string[] parameter = s.Split("#".ToCharArray());
        s = parameter[1];
        s = helperPTW.Decode64toString(s);

        parameter = s.Split("#".ToCharArray());

        CartelCargando.Hide();
        if (parameter[0] == "OK")
        {
            IDDirectorio = parameter[1];
            HelperCache.MsgBox_Iniciar(gameObject, "Crear Directorio", "Directorio creado Correctamente con id: '" + IDDirectorio + "'", MsgboxIcon.Sucess, MsgboxButtons.OK);

            TileAssetStore tile = new TileAssetStore();
            tile.idassetDB = IDDirectorio;
            tile.Name = NombreNuevoDirectorio.text;
            tile.directorio = NombreNuevoDirectorio.text;
            tile.idDirectorioPadre = idPadre;
            AssetSeleccionado(tile);
        }
    }

    /// <summary>
    /// Moving needs both a selection and a current directory, which becomes the target.
    /// </summary>
    public void MoveraDirectorio_Click()
    {
        if (SeleccionadosParaDescargar_Comprar.Count == 0)
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Mover Assets", "Debes seleccionar algun asset para poder moverlo!!!", MsgboxIcon.Warning, MsgboxButtons.OK);
            return;
        }
        if (IDDirectorio == "")
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Mover Assets", "Debes seleccionar algun Directorio donde mover los Assets!!!", MsgboxIcon.Warning, MsgboxButtons.OK);
            return;
        }

        HelperCache.MsgBox_Iniciar(gameObject, "Mover Assets", "¿Mover assets al directorio '" + Directorio + "'?", MsgboxIcon.Opcion, MsgboxButtons.Yes_No, "MoveraDirectorio");
    }

    public void MoveraDirectorio()
    {
        StartCoroutine(MoveraDirectorioSend());
    }

    /// <summary>
    /// Posts the selected ids, with '*' marking directories, and the current IDDirectorio as the
    /// new parent, then refreshes on "OK".
    /// </summary>
    private IEnumerator MoveraDirectorioSend()
    {
        CartelCargando.Show(StringPTW.Traducir("Moviendo Assets"), "Aceptar");
        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;



        string Ids = "";
        int total = SeleccionadosParaDescargar_Comprar.Count;
        for (int i = 0; i < total; i++)
        {
            if (SeleccionadosParaDescargar_Comprar[i].EsDirectorio)
            {
                Ids += "*" + SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
            else
            {
                Ids += SeleccionadosParaDescargar_Comprar[i].idassetDB + "#";
            }
        }

        enabled = true;
        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStoreMoveraDirectorio.aspx";
        string idioma = "en";

        if (Ologin.IdiomaActual != null)
            idioma = Ologin.IdiomaActual;

        string get = "Ids=" + Encode64(Ids) + "&directorioPadreNuevo=" + Encode64(IDDirectorio);


        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("Ids", Encode64(Ids));
        form.AddField("directorioPadreNuevo", Encode64(IDDirectorio));

        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        string[] parameter = web.Respuesta.Split("#".ToCharArray());

        CartelCargando.Hide();
        if (parameter[0] == "OK")
        {
            Refresh();
        }
        else
        {
            HelperCache.MsgBox_Iniciar(gameObject, "Mover Assets", "Error moviendo Assets!!!!", MsgboxIcon.Error, MsgboxButtons.OK);
        }
    }

    /// <summary>
    /// Requests the directory path of an asset. Each "dir" node of the decoded XML becomes a
    /// DirTreeItem, and the first one read is kept. The items are pushed in reverse, so the first
    /// ends on top of the stack. For nodes A, B, C the pushes are C, B, A, so the breadcrumb reads
    /// C, B, A and A's contents are loaded.
    /// </summary>
    private IEnumerator CargarDirecotyTree(string idasset)
    {
        CartelCargando.Show(StringPTW.Traducir("Cargando"), "Aceptar");
        Estado = EstadoEnvio.Enviando;

        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;
        enabled = true;



        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStore_RutaDirectorio.aspx";
        string idioma = "en";

        if (Ologin.IdiomaActual != null)
            idioma = Ologin.IdiomaActual;

        string get = "idAsset=" + Encode64(idasset);


        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("idAsset", Encode64(idasset));

        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        // Any first field other than "OK" leaves the loading sign shown and nothing is loaded.
        string[] parameter = web.Respuesta.Split("#".ToCharArray());
        if (parameter[0] == "OK")
        {
            PTW_XML PTWXML = new PTW_XML(Decode64(parameter[1]));
            DirTreeItem firstitem = null;
            int i = 0;
            string xml = PTWXML.Nodo("dir", "", "0", true, false, false);
            List<DirTreeItem> dirTreeItems = new List<DirTreeItem>();
            while (!PTWXML.EOF)
            {
                DirTreeItem item = new DirTreeItem();
                item.FromXML(xml);

                if(i==0)
                {
                    firstitem = item.clone();
                }
                dirTreeItems.Add(item);
                xml = PTWXML.Nodo("dir", "", "0", true, false, false);
                i++;
            }

            for (int j = dirTreeItems.Count-1; j >=0 ; j--)
            {
                TileAssetStore Tile = new TileAssetStore();
                Tile.FromDirTreeItem(dirTreeItems[j]);
                RutaPush(Tile);
                PanelArbolDirectoriosScroll.Paginador.Push(true, dirTreeItems[j].nombre, dirTreeItems[j].idasset);
            }
            if(firstitem!=null)
            {
                TileAssetStore Tile = new TileAssetStore();
                Tile.FromDirTreeItem(firstitem);
                StartCoroutine(CargarListaTiles(Tile, firstitem.nombre, "", OrderBy0, firstitem.idasset, 0));
            }
        }



    }

    /// <summary>
    /// Public entry point for a download by id; it goes straight to the private XML request.
    /// </summary>
    public void Descargar(string idassetDB, string idusuario, bool Instanciar = true)
    {
        DownloadXML(idassetDB, idusuario, Instanciar);
    }

    private void DownloadXML(TileAssetStore tile, string idusuario = "", bool Instanciar = true)
    {
        DownloadXML(tile.idassetDB, idusuario, Instanciar);
    }

    /// <summary>
    /// Asks every pooled cell, including hidden ones left from earlier pages, to select itself,
    /// then recounts once.
    /// </summary>
    public void SeleccionarTodos_Click()
    {
        int count = Botones.Count;
        for (int i = 0; i < count; i++)
        {
            Botones[i].SeleccionadoParaDescargar_Comprar();
        }
        UpdateElementosDescargar_Seleccionar();
    }

    /// <summary>
    /// Counts selected tiles by purchase state: Comprado counts as downloadable and every other
    /// state as to buy. For example, 3 selected with 1 Comprado shows 2 to buy and 1 to download.
    /// </summary>
    void UpdateElementosDescargar_Seleccionar()
    {
        int AElementosSeleccionados_Comprar = 0;
        int AElementosSeleccionados_descargar = 0;
        for (int i = 0; i < SeleccionadosParaDescargar_Comprar.Count; i++)
        {
            if (SeleccionadosParaDescargar_Comprar[i].comprado == TileAssetStore.EstadoCompra.Comprado)
            {
                AElementosSeleccionados_descargar++;
            }
            else
            {
                AElementosSeleccionados_Comprar++;
            }
        }

        TIP_ElementosSeleccionados_Comprar.PonerElementos(AElementosSeleccionados_Comprar);
        TIP_ElementosSeleccionados_Descargar.PonerElementos(AElementosSeleccionados_descargar);
    }

    /// <summary>
    /// Deselects all pooled cells and resets the purchase state of every selected clone to
    /// NoComprado before emptying the list.
    /// </summary>
    public void DesSeleccionarTodos_Click()
    {
        int count = Botones.Count;
        for (int i = 0; i < count; i++)
        {
            Botones[i].DesSeleccionadoParaDescargar_Comprar();
        }
        for (int i = 0; i < SeleccionadosParaDescargar_Comprar.Count; i++)
        {
            SeleccionadosParaDescargar_Comprar[i].comprado = TileAssetStore.EstadoCompra.NoComprado;
        }

        SeleccionadosParaDescargar_Comprar.Clear();

        UpdateElementosDescargar_Seleccionar();
    }

    /// <summary>
    /// Only tiles that are NoComprado and not directories go to the cart. They are then marked
    /// PendienteCompra, so a second click does not add them twice.
    /// </summary>
    public void AddSeleccionados_to_CestadelaCompra_Click()
    {
        for (int i = 0; i < SeleccionadosParaDescargar_Comprar.Count; i++)
        {
            if (SeleccionadosParaDescargar_Comprar[i].comprado == TileAssetStore.EstadoCompra.NoComprado
        && !SeleccionadosParaDescargar_Comprar[i].EsDirectorio)
            {
                AddToCarrito(SeleccionadosParaDescargar_Comprar[i], true);
                SeleccionadosParaDescargar_Comprar[i].comprado = TileAssetStore.EstadoCompra.PendienteCompra;
            }
        }
        CarritodelaCompra.CalcularTotales();
    }

    /// <summary>
    /// DownloadXML prepares and starts the request. Update polls it
    /// through ComprobarCargaXML while the state is CargandoXML. An empty idusuario falls back to
    /// the logged-in user.
    /// </summary>
    private void DownloadXML(string idassetDB, string idusuario = "", bool Instanciar = true)
    {
        IntanciaralDescargar = Instanciar;
        EstadoDeCarga = EstadoCarga.CargandoXML;
        Progreso3.transform.gameObject.SetActive(true);
        Progreso2.transform.gameObject.SetActive(true);
        OcularBarrasProgresoTrasDescarga = true;
        enabled = true;
        url = helperPTW.ServidorURL + "/Formularios/Account/AssetstoreXML.aspx";

        // An empty id falls back to the logged-in user. If that is also empty, the logged query
        // omits idusuario, but the form always sends both fields.
        if (idusuario == "")
        {
            idusuario = Ologin.IDUsuario;
        }
        string get;
        if (idusuario == "")
        {
            get = "idasset=" + Encode64(idassetDB);
        }
        else
        {
            get = "idasset=" + Encode64(idassetDB) + "&idusuario=" + Encode64(idusuario);
        }

        // A fresh builder, so ComprobarCargaXML appends the new asset's XML to an empty buffer.
        XMLAssetDB = new System.Text.StringBuilder("");
        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("idasset", Encode64(idassetDB));
        form.AddField("idusuario", Encode64(idusuario));


        web = new HttpwebrequestPTW(url, form);

        EstadoDeCarga = EstadoCarga.CargandoXML;
        BarrasdeProgeso.SetActive(true);
    }

    public void DescargarSeleccionados_click(bool Instanciar)
    {
        StartCoroutine(DownloadsXMLs_Seleccionados(Instanciar));
    }

    /// <summary>
    /// Downloads the selected Comprado tiles one at a time, waiting for the state to return to
    /// enEspera after each. Progress uses the list index, so with purchased items at positions 0
    /// and 2 the bar shows 0, then 2. Tiles in other states are skipped.
    /// </summary>
    IEnumerator DownloadsXMLs_Seleccionados(bool Instanciar)
    {
        string idusuario = Ologin.IDUsuario;
        string idassetdb = "";

        Progreso1.Init(helperPTW.Traducir("Descargando Elementos"), SeleccionadosParaDescargar_Comprar.Count, TipoBarraProgreso.Contador);

        for (int i = 0; i < SeleccionadosParaDescargar_Comprar.Count; i++)
        {
            if (SeleccionadosParaDescargar_Comprar[i].comprado == TileAssetStore.EstadoCompra.Comprado)
            {
                idassetdb = SeleccionadosParaDescargar_Comprar[i].idassetDB;
                Descargar(idassetdb, idusuario, Instanciar);
                Progreso1.value = i;
                OcularBarrasProgresoTrasDescarga = false;

                while (EstadoDeCarga != AssetStoreController.EstadoCarga.enEspera)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        BarrasdeProgeso.SetActive(false);
    }

    /// <summary>
    /// Moves to the next bundle that still needs downloading. If the version check fails it returns
    /// at once and leaves the state unchanged. Example: from index -1 with three bundles, where
    /// bundle 0 is already loaded, the index goes to 0, AddBundle returns false, and the index
    /// moves to 1. AddBundle on bundle 1 returns true, so its request starts. Reaching the end of
    /// the list sets BundlesCargados and starts instancing.
    /// </summary>
    private void DownloadBundle()
    {
        if (!helperPTW.CintaMain_MeshEditor.ComprobarVersionCargada())
        {
            return;
        }
        BundleCargado++;
        if (BundleCargado < BundlesaCargar.Count)
        {
            bool EncontradoAssetNODescargado = false;
            Progreso2.Init("Loading Assets", 1, TipoBarraProgreso.Normal);
            while (!EncontradoAssetNODescargado)
            {
                Bundle B = BundlesaCargar[BundleCargado];
                // AddBundle receives the bundle by ref; the updated copy is written back to the
                // list only on the already-loaded path.
                if (helperPTW.escenaMM.AddBundle(ref B))
                {
                    EstadoDeCarga = EstadoCarga.CargandoBundles;
                    Progreso3.transform.gameObject.SetActive(true);
                    Progreso2.transform.gameObject.SetActive(true);
                    enabled = true;
                    // Type 0 bundles use the ".unity3d" file extension and every other type uses
                    // ".sixmm".
                    string ext = (int)BundlesaCargar[BundleCargado].mm == 0 ? ".unity3d" : ".sixmm";

                    // Bundle URL: file server base, "/SIX/bundles/", the bundle's PathDB, its file
                    // name, then "_" plus the platform name and the extension.
                    url = helperPTW.ServidorURLCargaFichero+"/SIX/bundles/" + BundlesaCargar[BundleCargado].PathDB + "/" + BundlesaCargar[BundleCargado].BundlefileTablaBundles + "_" + helperPTW.Plataforma()+ext;
                    DebugPTW.Log(url);

                    // The last argument is true only for MMtype.Atomico bundles.
                    web = new HttpwebrequestPTW(url, "", true, BundlesaCargar[BundleCargado].mm == MMtype.Atomico);
                    web.Execute();

                    EncontradoAssetNODescargado = true;
                }
                else //Ya se ha cargado el bundle.
                {
                    BundlesaCargar[BundleCargado] = B;
                    BundleCargado++;
                    if (BundleCargado < BundlesaCargar.Count)
                    {
                        EncontradoAssetNODescargado = false;
                    }
                    else
                    {
                        EncontradoAssetNODescargado = true;
                    }
                }
            }
            // Covers the case where the skipping loop walked past the last bundle without starting
            // a request.
            if (BundleCargado >= BundlesaCargar.Count)
            {
                EstadoDeCarga = EstadoCarga.BundlesCargados;
                StartCoroutine(InstanciarTodo());
            }
        }
        else
        {
            EstadoDeCarga = EstadoCarga.BundlesCargados;
            StartCoroutine(InstanciarTodo());
        }
    }

    /// <summary>
    /// Bridges from a Unity coroutine to a MEC coroutine. Instancing runs under Timing, not under
    /// this MonoBehaviour.
    /// </summary>
    IEnumerator InstanciarTodo()
    {
        Timing.RunCoroutine(InstanciarAssetFromAssetStore());
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Called each frame while bundles load. When the request is done, a type 0 bundle stores
    /// web.assetBundle and other types store the bytes only when error is empty. DownloadBundle
    /// then moves on. An exception is swallowed before DownloadBundle runs, so the state stays
    /// CargandoBundles and the same finished request is checked again next frame.
    /// </summary>
    private void ComprobarDescargaBundles()
    {
        if (web != null && web.Finalizado())
        {
            try
            {
                if (BundleCargado != -1)
                {
                    if ((int)BundlesaCargar[BundleCargado].mm == 0)
                        helperPTW.escenaMM.DameBundlebyID(BundlesaCargar[BundleCargado].IDBundle).AssetBundle = web.assetBundle;
                    else
                    {
                        if(web.error=="")
                            helperPTW.escenaMM.DameBundlebyID(BundlesaCargar[BundleCargado].IDBundle).FicheroMM = web.bytes;
                    }

                    DownloadBundle();
                }
                else
                {
                    DebugPTW.LogError("Error en ComprobarDescargaAsset: BundleCargado = -1 ");
                }
            }
            catch (Exception)
            {
            }
        }
        else if (web != null)
        {
            Progreso3.value = 0;
            // This branch is skipped when web is null, since no request is then pending.
            Progreso2.value = web.progress();
        }
    }

    #region BorrarRegilla

    /// <summary>
    /// Borra Los tiles de la regilla
    /// </summary>

    private void BorrarRegilla(bool borrarPanelDirectorios)
    {
        // Stops the texture coroutine before the queue is emptied, so no pending load writes into
        // a tile that is about to leave the grid.
        if(CargandoTexturaRutina!=null)
            StopCoroutine(CargandoTexturaRutina);

        CargarTexturasClear();

        if (borrarPanelDirectorios)
            PanelArbolDirectoriosScroll.Paginador.Clear();
        // Cells are only hidden and stay in Botones, where DameBoton reuses them for the next
        // page.
        int count = Tiles.Count;
        for (int i = 0; i < count; i++)
        {
            Tiles[i].Boton.Hide();
        }

        Tiles.Clear();
    }

    #endregion

    /// <summary>
    /// Caches the page size once, from the grid size at start, and hides the template cell used for
    /// cloning.
    /// </summary>
    private void Start()
    {
        elementosporpagina = ElementosporPagina;

        Item.SetActive(false);
    }

    /// <summary>
    /// Returns the first tile on the page with that id, or null.
    /// </summary>
    public TileAssetStore DameTile(string idasset)
    {
        return Tiles.Find(e => e.idassetDB == idasset);
    }

    /// <summary>
    /// Pool lookup: an index inside Botones returns that cell, and any other index clones the
    /// template and appends the clone. For example, with 8 cells index 8 creates the ninth. Callers
    /// ask for Tiles.Count, so the pool grows one cell at a time.
    /// </summary>
    public CasillaAssetController DameBoton(int Index)
    {
        if (Index < Botones.Count)
        {
            return Botones[Index];
        }
        CasillaAssetController Casilla = Instantiate(Item).GetComponentInChildren<CasillaAssetController>();
        Botones.Add(Casilla);
        return Casilla;
    }

    public void CrearRegilla()
    {
        TileAssetStore tile;
        int count = Tiles.Count;
        for (int i = 0; i < count; i++)
        {
            tile = Tiles[i];
            UpdateBoton(tile);
        }
    }

    /// <summary>
    /// Binds the tile to its cell and copies the name into both labels. A Boton without a
    /// CasillaAssetController is left alone.
    /// </summary>
    public void UpdateBoton(TileAssetStore tile)
    {
        CasillaAssetController C = tile.Boton.GetComponent<CasillaAssetController>();
        if (C != null)
        {
            C.Tile = tile;
            C.LabelName.text = tile.Name;
            C.LabelName1.text = tile.Name;
        }
    }

    /// <summary>
    /// Handles a finished list reply of the form "OK#&lt;Base64 XML&gt;". The decoded XML is built
    /// into tiles by CrearListaTiles, and web is cleared. An empty payload shows an error box whose
    /// OK calls OKError. A first field other than "OK" leaves the grid as it is.
    /// </summary>
    private void ComprobarCargaListadeAssets()
    {
        if (web != null && web.Finalizado())
        {
            string[] parameter = web.Respuesta.Split("#".ToCharArray());

            if (parameter[0] == "OK")
            {
                if (parameter[1] != "")
                {
                    StartCoroutine(CrearListaTiles(Decode64(parameter[1])));
                    web = null;
                }
                else
                {
                    CartelCargando.ShowMsg("Error" + parameter[1], "OK", gameObject, "OKError", false);
                }
            }
        }
    }

    public void OKError()
    {
        Hide();
    }

    /// <summary>
    /// Returning both states to idle means a request that was being polled is not resumed after the
    /// object is enabled again.
    /// </summary>
    public void OnDisable()
    {
        Estado = EstadoEnvio.Esperando;
        EstadoDeCarga = EstadoCarga.enEspera;
    }

    /// <summary>
    /// Handles the XML reply. "OK" carries a Base64 payload and "OKnc" an unencoded one. The
    /// payload is split at "#bundlesPTW#": the part before goes into XMLAssetDB and the part after
    /// becomes the bundle list. Both are passed to CargarXMLAssetDB, then bundle downloading starts
    /// from index -1.
    /// </summary>
    private void ComprobarCargaXML()
    {
        if (web != null && web.Finalizado())
        {
            string[] Parametros = web.Respuesta.Split("#".ToCharArray());

            if (Parametros[0] == "OK" || Parametros[0] == "OKnc")
            {
                if (Parametros[0] == "OK")
                {
                    PTW_XML XML = new PTW_XML();
                    string resultado = Decode64(Parametros[1]).ToString();
                    DebugPTW.Log(resultado);
                    XMLAssetDB.Append(   resultado.Split(new string[]{"#bundlesPTW#"},StringSplitOptions.None)[0]);
                    // Index 1 of the split needs the "#bundlesPTW#" separator in the payload;
                    // without it the lookup throws.
                    crearListaBundles( resultado.Split(new string[] { "#bundlesPTW#" }, StringSplitOptions.None)[1]);
                    helperPTW.escenaMM.CargarXMLAssetDB(BundlesaCargar, XMLAssetDB.ToString());
                }
                else
                {
                    string resultado = Parametros[1];
                    XMLAssetDB.Append(resultado.Split(new string[] { "#bundlesPTW#" }, StringSplitOptions.None)[0]);
                    crearListaBundles(resultado.Split(new string[] { "#bundlesPTW#" }, StringSplitOptions.None)[1]);
                    helperPTW.escenaMM.CargarXMLAssetDB(BundlesaCargar, XMLAssetDB.ToString());
                }
                web = null;
                EstadoDeCarga = EstadoCarga.CargandoBundles;
                BundleCargado = -1;
                DownloadBundle();
            }
        }
        else
        {
            Progreso3.value = web.progress();
        }
    }

    /// <summary>
    /// Rebuilds BundlesaCargar from the server text, replacing the previous asset's list.
    /// </summary>
    private void crearListaBundles(string Bundles)
    {
        StringBuilder SBBundles = new StringBuilder(Bundles);
        BundlesaCargar = helperPTW.escenaMM.crearListaBundles(SBBundles);
    }

    [SerializeField] public InputField Buscar;

    public void BuscarTexto_Cambiado()
    {
        KeyWords = Buscar.text;
    }

    /// <summary>
    /// Builds OrderBy from the toggles: ToggleOrden picks desc or asc, ToggleValoracion wins over
    /// ToggleFecha, and with neither on the order is by preciopesetas. For example, Orden on with
    /// Fecha on gives " fecha   desc ". The list request then depends on the active tab.
    /// </summary>
    public void Buscar_Click()
    {
        KeyWords = Buscar.text  ;

        string Orden = ToggleOrden.isOn ? " desc " : " asc ";

        if (ToggleValoracion.isOn)
        {

            OrderBy = "  valoracion "+ Orden;

        }

        else if (ToggleFecha.isOn)
        {
            OrderBy = " fecha  " + Orden;
        }

        else
            OrderBy = " preciopesetas " + Orden;
            
    
        switch (PestanaActiva)
        {
            case PestanaTiendaController.PestanasTiendaType.Home:
                // With an active tile the search stays in that directory; without one it sends
                // empty directory and id values.
                if(TileActivo!=null)
                    StartCoroutine(CargarListaTiles(TileActivo, TileActivo.directorio, KeyWords, OrderBy, TileActivo.idassetDB, 0));
                else
                    StartCoroutine(CargarListaTiles(TileActivo, "", KeyWords, OrderBy, "", 0));
                break;
            case PestanaTiendaController.PestanasTiendaType.Descargas:
                // Uses the first selected download folder and remembers it, so MoverAssetsA can
                // reselect it afterwards.
                CarpetaDescargasItemData0 = PanelCarpetasDescargas.Seleccionados[0];
                StartCoroutine(CargarListaTilesDownLoads(KeyWords, OrderBy, CarpetaDescargasItemData0.ID, 0, false));
                break;
            case PestanaTiendaController.PestanasTiendaType.Favoritos:
                StartCoroutine(CargarListaTilesDownLoads(KeyWords, OrderBy, "", 0,true));
                break;
            case PestanaTiendaController.PestanasTiendaType.Carrito:
                break;
            case PestanaTiendaController.PestanasTiendaType.Opciones:
                break;
        }
    }

    /// <summary>
    /// Requests one page of tiles. A null Tile is replaced by one built from the id and directory
    /// name. "root" forces id "0" and disables Back. The parameters are stored for paging and back
    /// navigation, and the reply is handled by ComprobarCargaListadeAssets once the request
    /// finishes.
    /// </summary>
    private IEnumerator CargarListaTiles(TileAssetStore Tile, string DirectorioPadre, string keywords, string orderby, string IDAssetDB, int PaginadorIndex)
    {
        if(Tile==null)
        {
            Tile = new TileAssetStore();
            Tile.idassetDB = IDAssetDB;
            Tile.Name = DirectorioPadre;
        }
        
        TileActivo = Tile;
        CartelCargando.Show("Cargando", "Aceptar", false);
        // The state goes to enEspera first, so an XML or bundle check polling the shared web field
        // stops before web is replaced.
        EstadoDeCarga = EstadoCarga.enEspera;
        if (DirectorioPadre == "root")
        {
            Back.interactable = false;
            IDAssetDB = "0";
        }
        else Back.interactable = true;


        Directorio = DirectorioPadre;
        IDDirectorio = IDAssetDB;
        PaginadorIndex0 = PaginadorIndex;
        KeyWords0 = keywords;
        OrderBy0 = orderby;
        Estado = EstadoEnvio.Enviando;

        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;
        enabled = true;

        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStore.aspx";
        string idioma = "en";

        if (Ologin.IdiomaActual != null)
            idioma = Ologin.IdiomaActual;

        // Only logged; the form below carries the values, including the page size cached at Start.
        string get = "directoriopadre=" + Encode64(DirectorioPadre) + "&keywords=" + Encode64(keywords) + "&orderby=" + Encode64(orderby) + "&idioma=" + Encode64(idioma) + "&idusuario=" + Encode64(Ologin.IDUsuario) +
                     "&idDirectorioPadre=" + Encode64(IDAssetDB) + "&PaginadorIndex=" + Encode64(PaginadorIndex.ToString()) + "&ElementosPorPagina=" + Encode64(elementosporpagina);
        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("directoriopadre", Encode64(DirectorioPadre));
        form.AddField("keywords", Encode64(keywords));
        form.AddField("orderby", Encode64(orderby));
        form.AddField("idioma", Encode64(idioma));
        form.AddField("idusuario", Encode64(Ologin.IDUsuario));
        form.AddField("idDirectorioPadre", Encode64(IDAssetDB));
        form.AddField("PaginadorIndex", Encode64(PaginadorIndex.ToString()));
        form.AddField("ElementosPorPagina", Encode64(elementosporpagina));

        web = new HttpwebrequestPTW(url, form);
        
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        ComprobarCargaListadeAssets();
    }

    /// <summary>
    /// Same flow as CargarListaTiles but against the downloads form, with a favourites flag and no
    /// change to Directorio. With SeleccionarTodos, every selected clone is marked Comprado and the
    /// tips are set right after the grid coroutine has been started, before it has finished
    /// filling.
    /// </summary>
    private IEnumerator CargarListaTilesDownLoads(string keywords, string orderby, string idDirectorioPadre, int PaginadorIndex, bool Favoritos, bool SeleccionarTodos = false)
    {
        CartelCargando.Show("Cargando", "Aceptar", false);
        EstadoDeCarga = EstadoCarga.enEspera;

        IDDirectorio = idDirectorioPadre;
        PaginadorIndex0 = PaginadorIndex;
        KeyWords0 = keywords;
        OrderBy0 = orderby;
        Estado = EstadoEnvio.Enviando;

        EstadoDeCarga = EstadoCarga.CargandoListadeAssets;
        enabled = true;

        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStore__Descargas1.aspx";
        string idioma = "en";

        if (Ologin.IdiomaActual != null)
            idioma = Ologin.IdiomaActual;

        // The logged query leaves out PaginadorIndex, which is sent in the form.
        string get = "keywords=" + Encode64(keywords) + "&orderby=" + Encode64(orderby) + "&idioma=" + Encode64(idioma) + "&idusuario=" + Encode64(Ologin.IDUsuario) + 
                     "&idDirectorioPadre=" + Encode64(idDirectorioPadre) + "&favoritos=" + Encode64(Favoritos.ToString());


        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("keywords", Encode64(keywords));
        form.AddField("orderby", Encode64(orderby));
        form.AddField("idioma", Encode64(idioma));
        form.AddField("idusuario", Encode64(Ologin.IDUsuario));
        form.AddField("idDirectorioPadre", Encode64(idDirectorioPadre));
        form.AddField("PaginadorIndex", Encode64(PaginadorIndex.ToString()));
        form.AddField("favoritos", Encode64(Favoritos.ToString()));

        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        ComprobarCargaListadeAssets();

        if (SeleccionarTodos)
        {
            for (int i = 0; i < SeleccionadosParaDescargar_Comprar.Count; i++)
            {
                SeleccionadosParaDescargar_Comprar[i].comprado = TileAssetStore.EstadoCompra.Comprado;
            }
            TIP_ElementosSeleccionados_Descargar.PonerElementos(SeleccionadosParaDescargar_Comprar.Count);
            TIP_ElementosSeleccionados_Comprar.PonerElementos(0);
            // Reads the folder path from the first selected folder, for later use by
            // PonerRutaCarpetaSeleccionada.
            RutaCarpetaSeleccionada = PanelCarpetasDescargas.Treeview.DameRuta(PanelCarpetasDescargas.Seleccionados[0]);
        }
    }

    /// <summary>
    /// Builds the page in two passes. The first counts the "Asset" nodes to size the progress bar;
    /// InitReadPosition then rewinds and the second pass turns each node into a tile and cell. A
    /// first node equal to the default "0" means an empty result. Each tile waits for the end of a
    /// frame, so cells appear one per frame.
    /// </summary>
    private IEnumerator CrearListaTiles(StringBuilder xml)
    {
        PTW_XML XML = new PTW_XML();
        XML.XML = xml;
        // The "Paginador" node builds the page buttons, with PaginadorIndex0 marked as current.
        TiendaScroll.PaginadorFromXML(XML.Nodo("Paginador", "", "0", true, false, false), PaginadorIndex0);
        PTW_XML AssetXML = new PTW_XML();
        AssetXML.XML = XML.NodotoStringBuilder("Asset", "", "0", true, false, false);

        CartelCargando.Hide();
        yield return new WaitForEndOfFrame();

        int i = 0;
        while (!XML.EOF)
        {
            i++;
            AssetXML.XML = XML.NodotoStringBuilder("Asset", "", "0", true, false, false);
        }

        PorgresoCargarTiles.maxValue = i;
        PorgresoCargarTiles.value = 0;

        XML.InitReadPosition();
        AssetXML.XML = XML.NodotoStringBuilder("Asset", "", "0", true, false, false);

        // The old grid is cleared only when the reply holds assets. On an empty result with search
        // text, a box offers a store-wide search through BuscardesdeHome_MSG or
        // NoBuscarDedeHome_MSG.
        if (AssetXML.XML.ToString() != "0")
        {
            i = 0;
            BorrarRegilla(false);
            while (!XML.EOF)
            {
                TileAssetStore TempTile = new TileAssetStore();
                // DameBoton is called twice with the same index before the tile is added. The
                // second call, lower down, returns the cell the first call fetched or created.
                TempTile.Boton = DameBoton(Tiles.Count);
                TempTile.idassetDB = AssetXML.Nodo("idasset", "", "0", true, false, false);
                TempTile.directoriopadre = AssetXML.Nodo("directoriopadre", "", "0", true, false, false);
                TempTile.directorio = AssetXML.Nodo("directorio", "", "0", true, false, false);
                TempTile.path = AssetXML.Nodo("path", "", "0", true, false, false);

                TempTile.Name = AssetXML.Nodo("nombre", "", "0", true, false, false);
                TempTile.NombreTextura = AssetXML.Nodo("nombretextura", "", "0", true, false, false);
                TempTile.texturabytes = AssetXML.Nodo("texturabytes", "", "0", true, false, false).ToLong();
                TempTile.NombreFichero = AssetXML.Nodo("nombrefichero", "", "0", true, false, false);
                TempTile.preciopesetas = AssetXML.Nodo("preciopesetas", "", "0", true, false, false).ToFloat();
                TempTile.preciodiamantes = AssetXML.Nodo("preciodiamantes", "", "0", true, false, false).ToFloat();
                TempTile.descuento = AssetXML.Nodo("descuento", "", "0", true, false, false).ToINT();
                TempTile.valoracion = AssetXML.Nodo("valoracion", "", "0", true, false, false).ToFloat();
                TempTile.texto = AssetXML.Nodo("descripcion", "", "", true, false, false);

                TempTile.Publicador = AssetXML.Nodo("Publicador", "", "SIX 3D", true, false, false);
                TempTile.comprado = (TileAssetStore.EstadoCompra)AssetXML.Nodo("comprado", "", "", true, false, false).ToINT();
                TempTile.fechadeseo = AssetXML.Nodo("fechadeseo", "", "0", true, false, false);
                TempTile.NumeroValoraciones = AssetXML.Nodo("NumeroValoraciones", "", "0", true, false, false).ToINT();
                TempTile.idDirectorioPadre = AssetXML.Nodo("idDirectorioPadre", "", "0", true, false, false);
                TempTile.Estrellas[0] = AssetXML.ToINT16(AssetXML.Nodo("E1", "", "0", true, false, false));
                TempTile.Estrellas[1] = AssetXML.ToINT16(AssetXML.Nodo("E2", "", "0", true, false, false));
                TempTile.Estrellas[2] = AssetXML.ToINT16(AssetXML.Nodo("E3", "", "0", true, false, false));
                TempTile.Estrellas[3] = AssetXML.ToINT16(AssetXML.Nodo("E4", "", "0", true, false, false));
                TempTile.Estrellas[4] = AssetXML.ToINT16(AssetXML.Nodo("E5", "", "0", true, false, false));
                TempTile.mm = (MMtype)AssetXML.ToINT(AssetXML.Nodo("mm", "", "0", true, false, false));
                TempTile.EsDirectorio = AssetXML.Nodo("ed", "", "0", true, false, false).toBool();
                TempTile.numeroAssets = AssetXML.Nodo("na", "", "0", true, false, false).ToInt64();
                TempTile.TipoGameObject = (TipoGameObject)AssetXML.Nodo("TGO", "", "0", true, false, false).ToINT();

                GameObject o = DameBoton(Tiles.Count).gameObject;
                o.transform.name = "Asset " + TempTile.idassetDB;
                // Reparents the cell to the grid without keeping world position, so the
                // GridLayoutGroup places it.
                o.transform.SetParent(Grid.transform, false);

                UpdateBoton(TempTile);
                o.GetComponent<CasillaAssetController>().Show();
                Tiles.Add(TempTile);
                // Reads the next node before the EOF check, so the loop ends once the reader is
                // exhausted.
                AssetXML.XML = XML.NodotoStringBuilder("Asset", "", "0", true, false, false);
                i++;
                CartelCargando.Hide();
                UpdatePanelScroll();
                // Example: with 12 counted nodes the label reads "1 / 12" after the first tile.
                PorgresoCargarTiles.value++;
                LabelProgresoCargaTiles.text = PorgresoCargarTiles.value + " / " + PorgresoCargarTiles.maxValue;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            if (Buscar.text != "")
            {
                HelperCache.MsgBox_Iniciar(gameObject, "Buscar ", "No se ha encontrado ningun elemento en esta ruta. ¿Quieres buscar en toda la tienda?", MsgboxIcon.Sucess, MsgboxButtons.Yes_No, "BuscardesdeHome_MSG", "NoBuscarDedeHome_MSG");
            }
        }
        
        StartCoroutine(UpdatePanelScrollAsync());
    }

    /// <summary>
    /// Resets navigation to root and searches again. KeyWords is cleared here, but Buscar_Click
    /// reloads it from the Buscar field, so the typed text is kept and only the directory limit is
    /// dropped.
    /// </summary>
    public void BuscardesdeHome_MSG()
    {
        KeyWords = "";
        BorrarRegilla(false);
        Ruta.Clear();
        PanelArbolDirectoriosScroll.Paginador.Clear();
        PanelArbolDirectoriosScroll.Paginador.Push(true, "root", "0");
        TileActivo = null;
        Buscar_Click();
    }

    /// <summary>
    /// UTF-8 bytes of the string, then Base64; for example "abc" becomes "YWJj". Every form field
    /// in this class goes through it.
    /// </summary>
    public string Encode64(string cadena)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(cadena));
    }

    /// <summary>
    /// The breadcrumb gets a root item with id "0", which PanelArbolDirectoriosClick treats as a
    /// return to Home.
    /// </summary>
    private void Home_Click()
    {
        KeyWords = "";
        BorrarRegilla(false);
        Ruta.Clear();
        PanelArbolDirectoriosScroll.Paginador.Clear();
        PanelArbolDirectoriosScroll.Paginador.Push(true, "root", "0");
        StartCoroutine(CargarListaTiles(null, "root", KeyWords, OrderBy, "0", 0));
    }

    private void Carrito_Click()
    {
        CarritodelaCompra.Show();
    }

    /// <summary>
    /// Opens the currency chooser for this tile; the purchase itself is handled there.
    /// </summary>
    public void Comprar_Click(TileAssetStore Tile)
    {
        SeleccionarMoneda.Show();
        SeleccionarMoneda.PonerTile(Tile);
    }

    public void Comprar_Con_Moneda(TileAssetStore Tile)
    {
    }

    /// <summary>
    /// Each click flips move mode. Turning it on shows the instructions with OK_Mover and KO_Mover
    /// as callbacks, and records the first selected folder's name as the source label.
    /// </summary>
    public void MoverA_Click()
    {
        MoviendoAssets = !MoviendoAssets;
        if (MoviendoAssets)
        {
            PanelInstruccionesCarpetaDescargas.Show("Selecciona el directorio donde quieres mover los 'Assets'.", gameObject, " Mover Assets ", "Moviendo Asset", "OK_Mover", "KO_Mover");
            if (PanelCarpetasDescargas.Seleccionados != null && PanelCarpetasDescargas.Seleccionados.Count > 0)
                DirectorioOrigen = PanelCarpetasDescargas.Seleccionados[0].Nombre;
        }
    }

    /// <summary>
    /// Hides the instructions panel with false, unlike KO_Mover, then posts the move.
    /// </summary>
    public void OK_Mover()
    {
        PanelInstruccionesCarpetaDescargas.Hide(false);
        StartCoroutine(MoverAssetsA());
    }

    public void KO_Mover()
    {
        PanelInstruccionesCarpetaDescargas.Hide();
        MoviendoAssets = false;
    }

    /// <summary>
    /// Without a stored path, the tree's root path from DameRuta(null) is used. The breadcrumb is
    /// then rebuilt from scratch, one item per folder.
    /// </summary>
    public void PonerRutaCarpetaSeleccionada()
    {
        if (RutaCarpetaSeleccionada == null)
            RutaCarpetaSeleccionada = PanelCarpetasDescargas.Treeview.DameRuta(null);
        if (RutaCarpetaSeleccionada != null)
        {
            PanelArbolDirectoriosScroll.Paginador.Clear();
            for (int i = 0; i < RutaCarpetaSeleccionada.Count; i++)
            {
                PanelArbolDirectoriosScroll.Paginador.Push(true, RutaCarpetaSeleccionada[i].Nombre, RutaCarpetaSeleccionada[i].ID);
            }
        }
    }

    /// <summary>
    /// Folder clicks go to the cart while SeleccionandoCarpteDescarga is set. Otherwise a first
    /// call clears the search, stores the path and either loads the folder or, in move mode, shows
    /// "source -&gt; target". A call with Doblellamada set does nothing.
    /// </summary>
    internal void SeleccionadaCarpeta(List<ItemDataTreeviewBase> AntiguosSeleccionados, List<ItemDataTreeviewBase> Ruta, bool Doblellamada)
    {
        if (!SeleccionandoCarpteDescarga)
        {
            if (!Doblellamada)
            {
                Buscar.text = "";
                KeyWords = "";
                KeyWords0 = "";
                this.AntiguosSeleccionados = AntiguosSeleccionados;
                RutaCarpetaSeleccionada = Ruta;
                PonerRutaCarpetaSeleccionada();
                if (!MoviendoAssets)
                {
                    Buscar_Click();
                }
                else
                {
                    PanelInstruccionesCarpetaDescargas.Ponerdirectorio(DirectorioOrigen + " -> " + PanelCarpetasDescargas.Seleccionados[0].Nombre);
                }
            }
        }       
        else
        {
            CarritodelaCompra.SeleccionadoDirectorio(PanelCarpetasDescargas.Seleccionados[0]);
        }
    }

    /// <summary>
    /// Mueve los elementos seleccionados.
    /// </summary>
    public IEnumerator MoverAssetsA()
    {
        StringBuilder idsMovidos = new StringBuilder("");
        for (int i = 0; i < SeleccionadosParaDescargar_Comprar.Count; i++)
        {
            idsMovidos.Append(SeleccionadosParaDescargar_Comprar[i].idassetDB).Append("#");
            SeleccionadosParaDescargar_Comprar[i].Boton.Hide();
        }
        TIP_ElementosSeleccionados_Comprar.PonerElementos(0);
        TIP_ElementosSeleccionados_Descargar.PonerElementos(0);

        CartelCargando.Show(StringPTW.Traducir("Cargando"), "Aceptar", false);

        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStore__CambiarDirectorio.aspx";

        string get = "idusario=" + Encode64(Ologin.IDUsuario) + "&ids=" + Encode64(idsMovidos.ToString()) + "&idDirectorioPadre1=" + Encode64(PanelCarpetasDescargas.Seleccionados[0].ID);
        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("idusario", Encode64(Ologin.IDUsuario));
        form.AddField("ids", Encode64(idsMovidos.ToString()));
        form.AddField("idDirectorioPadre1", Encode64(PanelCarpetasDescargas.Seleccionados[0].ID));
        form.AddField("xmldir", Encode64(PanelCarpetasDescargas.ToXML()));
        
        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }

        // This reply is read from web.text, while the other requests here read web.Respuesta.
        string[] parameter = web.text.Split("#".ToCharArray());
        if (parameter[0] == "OK")
        {
            int count = SeleccionadosParaDescargar_Comprar.Count;
            for (int i = 0; i < count; i++)
            {
                SeleccionadosParaDescargar_Comprar[i].Boton.Hide();
            }
            TIP_ElementosSeleccionados_Comprar.PonerElementos(0);
            TIP_ElementosSeleccionados_Descargar.PonerElementos(0);
            SeleccionadosParaDescargar_Comprar.Clear();
            CartelCargando.Hide();
            MoviendoAssets = false;
            // The list is already empty here. This call still deselects every pooled cell and
            // zeroes both tips.
            DesSeleccionarTodos_Click();
            PanelCarpetasDescargas.Show();
            PanelCarpetasDescargas.SeleccionarItemEnTreeView(CarpetaDescargasItemData0, true);
        }
    }

    /// <summary>
    /// Uploads the whole folder tree XML for the user. ActualizandoXMLServidor is true while it
    /// runs, and the reply is not inspected.
    /// </summary>
    public IEnumerator UpdateDirectoriosXMLenServidor()
    {
        ActualizandoXMLServidor = true;
        StringBuilder Ids = new StringBuilder("");

        CartelCargando.Show("Cargando", "Aceptar", false);

        url = helperPTW.ServidorURL + "/Formularios/Account/AssetStore_ActualizarDirectorios.aspx";

        string get = "idusario=" + Encode64(Ologin.IDUsuario);
        DebugPTW.Log(url + "?" + get);

        WWWForm form = new WWWForm();
        form.AddField("idusario", Encode64(Ologin.IDUsuario));
        form.AddField("xmldir", Encode64(PanelCarpetasDescargas.ToXML()));

        web = new HttpwebrequestPTW(url, form);
        web.Execute();
        while (!web.Finalizado())
        {
            yield return new WaitForEndOfFrame();
        }
        CartelCargando.Hide();
        ActualizandoXMLServidor = false;
    }

    public void Pestana_Click(int PestanaSeleccionada)
    {
        Pestana_Click(PestanaSeleccionada, false);
    }

    /// <summary>
    /// The int is cast to the tab enum; 0 is Home, as Show uses. Shared panels are reset before the
    /// switch, and each case then turns on what its tab needs. Search text is cleared on every tab
    /// change.
    /// </summary>
    public void Pestana_Click(int PestanaSeleccionada,bool Seleccionartodos)
    {
        Buscar.text = "";
        KeyWords = "";
        KeyWords0 = "";

        PestanaTiendaController.PestanasTiendaType p = (PestanaTiendaController.PestanasTiendaType)PestanaSeleccionada;
        PestanaActiva = p;
        CarritodelaCompra.Hide();
        SeleccionarMoneda.gameObject.SetActive(false);
        MasInfoPanel.gameObject.SetActive(false);
        PanelOpcionesDescargas.SetActive(false);
        Home.SetActive(true);
        Black.SetActive(true);
        MoverA.gameObject.SetActive(false);
        AddCarrito.gameObject.SetActive(true);

        switch (p)
        {
            case PestanaTiendaController.PestanasTiendaType.Home:
                Home_Click();
                AddCarrito.interactable = true;
                PanelCarpetasDescargas.Hide();
                Pestana.Pestana = PestanaTiendaController.PestanasTiendaType.Home;
                break;
            case PestanaTiendaController.PestanasTiendaType.Descargas:
                AddCarrito.gameObject.SetActive(false);
                PanelOpcionesDescargas.SetActive(true);
                Pestana.Pestana = PestanaTiendaController.PestanasTiendaType.Descargas;

                // Without a selected folder the folder panel is initialised and shown. Otherwise
                // that folder's downloads are requested, passing on Seleccionartodos.
                if (PanelCarpetasDescargas.Seleccionados == null || PanelCarpetasDescargas.Seleccionados.Count == 0)
                {
                    PanelCarpetasDescargas.Init(true);
                    PanelCarpetasDescargas.Show();
                }
                else
                {
                    StartCoroutine(CargarListaTilesDownLoads(KeyWords, OrderBy, PanelCarpetasDescargas.Seleccionados[0].ID, 0, true, Seleccionartodos));
                    PanelCarpetasDescargas.Show();
                }
                PonerRutaCarpetaSeleccionada();
                break;
            case PestanaTiendaController.PestanasTiendaType.Carrito:
                PanelCarpetasDescargas.Hide();
                AddCarrito.interactable = false;
                Home.SetActive(false);
                Black.SetActive(false);
                Pestana.Pestana = PestanaTiendaController.PestanasTiendaType.Carrito;
                Carrito_Click();
                break;
            case PestanaTiendaController.PestanasTiendaType.Favoritos:
                Home.SetActive(false);
                Black.SetActive(false);
                AddCarrito.interactable = false;
                PanelOpcionesDescargas.SetActive(true);
                Pestana.Pestana = PestanaTiendaController.PestanasTiendaType.Favoritos;
                break;
            case PestanaTiendaController.PestanasTiendaType.Opciones:
                PanelCarpetasDescargas.Hide();
                AddCarrito.interactable = false;
                Pestana.Pestana = PestanaTiendaController.PestanasTiendaType.Opciones;
                break;
        }
    }

    /// <summary>
    /// Base64 to UTF-8 text in a StringBuilder. Any failure is rethrown as a plain Exception whose
    /// message starts with "Error in base64Decode".
    /// </summary>
    public System.Text.StringBuilder Decode64(string data)
    {
        try
        {
            System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
            System.Text.Decoder utf8Decode = encoder.GetDecoder();

            byte[] todecode_byte = System.Convert.FromBase64String(data);
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            return new System.Text.StringBuilder(new String(decoded_char));
        }
        catch (Exception e)
        {
            throw new Exception("Error in base64Decode" + e.Message);
        }
    }

    /// <summary>
    /// Removes every selected tile from the cart and sets VaciandoCestadelacompra.
    /// </summary>
    public void VaciarCestadelaCompra(bool CerrarAlFinalizar = false)
    {
        for (int i = 0; i < SeleccionadosParaDescargar_Comprar.Count; i++)
        {
            CarritodelaCompra.DelFromCarrito(SeleccionadosParaDescargar_Comprar[i]);
        }
        VaciandoCestadelacompra = true;
    }

    public void Cerrar()
    {
        CerrarAsync();
    }

    /// <summary>
    /// The cart is emptied before deselecting, because DesSeleccionarTodos_Click clears the list
    /// that drives the removal.
    /// </summary>
    private void CerrarAsync()
    {
        VaciarCestadelaCompra(true);
        DesSeleccionarTodos_Click();
        Hide();
    }

    /// <summary>
    /// Subscribes both paginators' click events and hides the side panels. The hidden options are
    /// shown only to super users.
    /// </summary>
    void Awake()
    {
        OpcionesOcultas.SetActive(Ologin.SuperUsuario);
        TiendaScroll.PaginadorClick_Event += PaginadorClick;
        PanelArbolDirectoriosScroll.PaginadorClick_Event += PanelArbolDirectoriosClick;
        MasInfoPanel.gameObject.SetActive(false);
        SeleccionarMoneda.gameObject.SetActive(false);
        CarritodelaCompra.Hide();
        PanelBurcarMaterial.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reruns the current search, so the active tab reloads with the same order and text.
    /// </summary>
    public void Refresh()
    {
        Buscar_Click();
    }

    PaginadorITEMPTW_Controller ItemActivo;
    /// <summary>
    /// On Home, pops the stack and the breadcrumb until the clicked id is found, then pushes that
    /// tile back so it stays on top and loads it. For example, with A, B, C and C on top, clicking
    /// B pops C and its breadcrumb item, then keeps B. A popped null also ends the loop, and
    /// nothing is loaded. Item id "0" goes straight to Home.
    /// </summary>
    public void PanelArbolDirectoriosClick(PaginadorITEMPTW_Controller Item)
    {
        ItemActivo = Item;
        Buscar.text = "";
        KeyWords = "";
        BorrarRegilla(false);
        if (Item.ID == "0" && Pestana.Pestana == PestanaTiendaController.PestanasTiendaType.Home)
        {
            Home_Click();
            return;
        }
        switch (Pestana.Pestana)
        {
            case PestanaTiendaController.PestanasTiendaType.Home:
                bool loaded=false;
                TileAssetStore tile;
                do
                {
                    tile = Ruta.Pop();
                    if (tile != null && tile.idassetDB != Item.ID)
                    {
                        loaded = false;
                        PanelArbolDirectoriosScroll.Paginador.Pop();
                    }
                    else
                    {
                        loaded = true;
                        RutaPush(tile);
                    }
                } while (!loaded);

                if (tile != null)
                {
                    StartCoroutine(CargarListaTiles(tile, tile.directorio, KeyWords0, OrderBy0, tile.idassetDB, 0));
                }
                break;
            case PestanaTiendaController.PestanasTiendaType.Descargas:
                PanelCarpetasDescargas.SelectByID(Item.ID, true);
                break;
            case PestanaTiendaController.PestanasTiendaType.Favoritos:
                StartCoroutine(CargarListaTilesDownLoads(KeyWords, OrderBy, "", Item.Index, false));
                break;
            case PestanaTiendaController.PestanasTiendaType.Carrito:
                break;
            case PestanaTiendaController.PestanasTiendaType.Opciones:
                break;
        }
    }

    /// <summary>
    /// Loads the clicked page index. Home reuses the stored directory, keywords and order, so
    /// paging keeps the current filter.
    /// </summary>
    public void PaginadorClick(PaginadorITEMPTW_Controller Item)
    {
        switch (Pestana.Pestana)
        {
            case PestanaTiendaController.PestanasTiendaType.Home:
                StartCoroutine(CargarListaTiles(null,Directorio, KeyWords0, OrderBy0, IDDirectorio, Item.Index));
                break;
            case PestanaTiendaController.PestanasTiendaType.Descargas:
                StartCoroutine(CargarListaTilesDownLoads(KeyWords, OrderBy, PanelCarpetasDescargas.Seleccionados[0].ID, Item.Index, true));
                break;
            case PestanaTiendaController.PestanasTiendaType.Favoritos:
                StartCoroutine(CargarListaTilesDownLoads(KeyWords, OrderBy, "", Item.Index, false));
                break;
            case PestanaTiendaController.PestanasTiendaType.Carrito:
                break;
            case PestanaTiendaController.PestanasTiendaType.Opciones:
                break;
        }
    }

    public void Masinfo_click(TileAssetStore Tile)
    {
        MasInfoPanel.Show();
        MasInfoPanel.PonerTile(Tile);
    }

    /// <summary>
    /// Shows the store in place of the main camera and refreshes the balances. Only when the stack
    /// is empty and FromIRaDirectorio is false does it load Home. The open animation then runs, and
    /// the selection is removed from the cart.
    /// </summary>
    internal void Show()
    {
        PanelBuscarMaterialID = Shader.PropertyToID("_TintColor");
        // The argument false activates every object in CanvasParaOcultar; FinHide passes false as
        // well.
        OcultarCanvas(false);
        gameObject.SetActive(true);
        AssetStorePanel.gameObject.SetActive(true);
        CamaraPrincipal.gameObject.SetActive(false);
        helperPTW.CintaMain_MeshEditor.MonitorPreview.Hide();
        UpdateMonedas();
        PestanaActiva = PestanaTiendaController.PestanasTiendaType.Home;
        if (Ruta.Count == 0 && !FromIRaDirectorio)
            Pestana_Click(0);

        Show1();
        VaciarCestadelaCompra();
    }

    /// <summary>
    /// Shrinks the zoom object from scale 1 to 0 over 0.5 s, and FinHide runs at the end.
    /// </summary>
    internal void Hide()
    {
        helperPTW.Refresh();
        LeanTween.value(gameObject, UpdateShowHide, 1f, 0f, 0.5f).setEase(LeanTweenType.easeInOutElastic).setOnComplete(FinHide);
        CartelCargando.Hide();
    }

    /// <summary>
    /// Zooms the panel in over a random time between TiempoAnimacionMaximo.x and .y, 0.5 to 1.25 s
    /// by default. Tweens on this object are cancelled first, so a running hide cannot call FinHide
    /// and deactivate the panel mid-show.
    /// </summary>
    private void Show1()
    {
        gameObject.SetActive(true);
        if (!FromIRaDirectorio)
        {

            TiempoAnimacion = UnityEngine.Random.Range(TiempoAnimacionMaximo.x, TiempoAnimacionMaximo.y);

            AssetStoreZoom.transform.localScale = new Vector3(0, 0, 0);
            LeanTween.cancel(gameObject);
            LeanTween.value(gameObject, UpdateShowHide, 0f, 1f, TiempoAnimacion).setEase(LeanTweenType.easeInOutElastic).setOnComplete(FinShow);
        }
        else AssetStoreZoom.transform.localScale = new Vector3(1f, 1f, 1f);
    }

   

    private void UpdateShowHide(float Valor)
    {
            AssetStoreZoom.transform.localScale = new Vector3(Valor, Valor, Valor);
    }

    public List<GameObject> CanvasParaOcultar = new List<GameObject>();

    private void FinShow()
    {
        LeanTween.cancel(gameObject);
    }

    private void OcultarCanvas(bool desactivar)
    {
        for (int i = 0; i < CanvasParaOcultar.Count; i++)
        {
            CanvasParaOcultar[i].SetActive(!desactivar);
        }
    }

    /// <summary>
    /// Undoes Show: the main camera and preview monitor return and the panel is deactivated.
    /// Listeners are then notified, and any playing preview is stopped.
    /// </summary>
    private void FinHide()
    {
        LeanTween.cancel(gameObject);
        CamaraPrincipal.gameObject.SetActive(true);
        helperPTW.CintaMain_MeshEditor.MonitorPreview.Show();
        AssetStorePanel.gameObject.SetActive(false);
        OcultarCanvas(false);
        LeanTween.cancel(gameObject);
        gameObject.SetActive(false);
        helperPTW.Refresh();
        if(AssetStoreControllerHideEvent!=null)
            AssetStoreControllerHideEvent();
        if (PreviewAudioActivo != null)
        {
            PreviewAudioActivo.Playing = false;
            PreviewAudioActivo = null;
            AudioSource.Stop();
        }
    }

    internal void DelFromCarrito(TileAssetStore Tile)
    {
        CarritodelaCompra.DelFromCarrito(Tile);
    }

    /// <summary>
    /// The new cart line gets the current count as its index, and the count then goes up. For
    /// example, with 2 lines the new one is index 2 and the count becomes 3.
    /// </summary>
    internal void AddToCarrito(TileAssetStore Tile, bool EnPesetas)
    {
        CarritodelaCompra.ADDLinea(ElementosCarrito, Tile);
        ElementosCarrito++;
        BotonCarrito.PonerElementos(ElementosCarrito);
    }

    /// <summary>
    /// Parses the label text, adds the amount and writes it back. For example, "120" plus 30 shows
    /// "150"; Ologin's values are not changed.
    /// </summary>
    internal void AddMonedas(float cantidad, bool EnPesetas)
    {
        if (EnPesetas)
        {
            Pesetas.text = ((Pesetas.text.ToFloat()) + cantidad).ToString();
        }
        else
        {
            Diamantes.text = ((Diamantes.text.ToFloat()) + cantidad).ToString();
        }
    }
}
