/*
 * Shows the detail panel for one store asset: its price, rating, description, icon, optional audio
 * preview, purchase-state buttons and a paged list of reviews. PonerTile fills the panel from a
 * TileAssetStore and stores it in the Tile field, which every button handler and coroutine reads
 * afterwards. PonerTile starts the icon download, and that download then starts the review fetch,
 * so opening an asset always loads the first review page. Server calls post a form and poll until
 * the request finishes. Replies are split on '#': the first part is the status, and the second
 * part is either the payload or a message shown to the user.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MasInformacionAssetController : MonoBehaviour
{
    /// <summary>
    /// Shown and initialised only for looping audio assets; the listed non-audio types hide it, and
    /// any other type leaves its previous state untouched.
    /// </summary>
    public Store_PreviewAudioController PreviewAudio;

    public Image PanelMM;

    public Text PanelMMText;

    [SerializeField]
    private Text CaptionLabel;

    [SerializeField]
    private List<Image> Icono = new List<Image>();

    [SerializeField]
    private ValoracionController Valoracion;

    [SerializeField]
    private Text PrecioPesetas;

    [SerializeField]
    private Text PrecioDiamantes;

    [SerializeField]
    private Text Descripcion;

    public GameObject RecuperandoValoraciones;
    public GameObject TaparReviews;
    public ReviewsScrollViewController ReviewScrollView;

    [SerializeField]
    private AssetStoreController AssetStore;

    [SerializeField]
    private Button Comprar;

    [SerializeField]
    private Button Descargar;

    /// <summary>
    /// Its Start is called from Show before the panel is activated.
    /// </summary>
    public PTWTweenGui_Rectransform Icono2;

    /// <summary>
    /// Used as the busy indicator for wishlist and purchase requests; on a server error its child
    /// Text is reused to display the message.
    /// </summary>
    [SerializeField]
    private GameObject ComprobandoEstadoCompra;

    public GameObject PendienteCompra;

    [SerializeField]
    private ValorarController Valorarform;

    public GameObject PanelCompra;
    public GameObject PanelDescarga;
    /// <summary>
    /// The asset currently shown, set by PonerTile and read by every click handler and coroutine.
    /// </summary>
    public TileAssetStore Tile;
    public GameObject ListadeDeseos;

    public void AddtoWishList()
    {
        StartCoroutine(AssetAddFavoritos(Tile));
    }

    public void Valorar_Click()
    {
        Valorarform.Show(Tile, this);
    }

    public void Comprar_Click()
    {
        // The purchase itself is handled by AssetStore, and the panel closes straight away.
        AssetStore.Comprar_Click(Tile);
        Hide();
    }

    public void Descargar_Click()
    {
        // The last argument is passed as false, and the panel closes right after the download is
        // requested.
        AssetStore.Descargar(Tile.idassetDB, Ologin.IDUsuario, false);
        Hide();
    }

    /// <summary>
    /// Call after Show, because Show hides both the buy and download buttons, and this method is
    /// what turns the right one back on.
    /// </summary>
    public void PonerTile(TileAssetStore Tile)
    {
        this.Tile = Tile;

        PrecioPesetas.text = Tile.preciopesetas.ToString();
        // A diamond price of -1 means there is no diamond price, so "---" is shown instead.
        if (Tile.preciodiamantes != -1f)
            PrecioDiamantes.text = Tile.preciodiamantes.ToString();
        else
            PrecioDiamantes.text = "---";

        Valoracion.PonerValoracion(Tile.valoracion, Tile.NumeroValoraciones, Tile.Publicador);
        CaptionLabel.text = Tile.Name;
        Descripcion.text = Tile.texto;

        switch (Tile.TipoGameObject)
        {
            case TipoGameObject.Arbol_propiedadesstaticas:
            case TipoGameObject.Base:
            case TipoGameObject.Bsh_AguaLux:
            case TipoGameObject.NavMeshLocationGrupo_GameObject:
            case TipoGameObject.NavMeshLocationParamDinamicoGrupo_GameObject:
            {
                PreviewAudio.SetActive(false);
                break;
            }
            case TipoGameObject.SonidoLoopWWW_AudioMC:
            {
                PreviewAudio.SetActive(true);
                PreviewAudio.Init(Tile, true);
                break;
            }
        }

        // Each purchase state sets all six button and panel objects, so none keeps a value left
        // over from the previous asset. A pending purchase shows the download panel, but with both
        // buttons hidden and only the pending notice visible.
        switch (Tile.comprado)
        {
            case TileAssetStore.EstadoCompra.Comprado:
            {
                Comprar.gameObject.SetActive(false);
                Descargar.gameObject.SetActive(true);
                PanelCompra.SetActive(false);
                ComprobandoEstadoCompra.SetActive(false);
                PendienteCompra.SetActive(false);
                PanelDescarga.SetActive(true);
                break;
            }
            case TileAssetStore.EstadoCompra.PendienteCompra:
            {
                Comprar.gameObject.SetActive(false);
                Descargar.gameObject.SetActive(false);
                ComprobandoEstadoCompra.SetActive(false);
                PanelCompra.SetActive(false);
                PendienteCompra.SetActive(true);
                PanelDescarga.SetActive(true);
                break;
            }
            case TileAssetStore.EstadoCompra.NoComprado:
            {
                PanelCompra.SetActive(true);
                PanelDescarga.SetActive(false);
                Comprar.gameObject.SetActive(true);
                Descargar.gameObject.SetActive(false);
                ComprobandoEstadoCompra.SetActive(false);
                PendienteCompra.SetActive(false);
                break;
            }
        }

        // A cached sprite is shown at once, but the icon is still downloaded in both branches,
        // because that coroutine is also the one that starts the review fetch.
        if (Tile.Sprite != null)
        {
            StartCoroutine(DescargarIcono(Tile));
            for (int c = 0; c < Icono.Count; c++)
                Icono[c].sprite = Tile.Sprite;
        }
        else
            StartCoroutine(DescargarIcono(Tile));
    }

    /// <summary>
    /// Builds the texture URL from the server root, the asset path and the texture name. On success
    /// it caches the sprite on the tile and applies it to every icon image. On failure the current
    /// sprite is kept. Reviews are requested either way, with FromShowForm true.
    /// </summary>
    private IEnumerator DescargarIcono(TileAssetStore tile)
    {
        string URL = helperPTW.ServidorURL + "/SIX/bundles/" + tile.path + "/" + tile.NombreTextura;
        DebugPTW.Log(URL);
        var www = new HttpwebrequestPTW(URL, "", true, false, 0u, false, "", 0L, true);
        while (!www.Finalizado())
            yield return null;
        if (www.error == "")
        {
            tile.Sprite = www.SpriteFromTexture;

            for (int c = 0; c < Icono.Count; c++)
                Icono[c].sprite = Tile.Sprite;
        }

        StartCoroutine(RecuperarValoraciones(Tile, true));
    }

    /// <summary>
    /// Sends the asset id, user id and discount. An "OK" reply hides both the busy indicator and
    /// the wishlist button. Any other reply, or a network error, leaves the indicator visible
    /// showing the server text or the error.
    /// </summary>
    private IEnumerator AssetAddFavoritos(TileAssetStore tile)
    {
        ComprobandoEstadoCompra.SetActive(true);
        string URL = helperPTW.ServidorURL + "/Formularios/Account/AssetStoreAddFavoritos.aspx";
        string FORM = "idasset=" + this.Tile.idassetDB + "&idusuario=" + Ologin.IDUsuario + "&descuento=" + tile.descuento;
        var www = new HttpwebrequestPTW(URL, FORM, true, false, 0u, true, "", 0L, true);
        while (!www.Finalizado())
            yield return null;

        if (www.error == "")
        {
            if (www.Respuesta.Split("#"[0])[0] == "OK")
            {
                ComprobandoEstadoCompra.SetActive(false);
                ListadeDeseos.SetActive(false);
            }
            else
            {
                ComprobandoEstadoCompra.GetComponentInChildren<Text>().text = www.Respuesta.Split("#"[0])[1];
            }
        }
        else
        {
            ComprobandoEstadoCompra.GetComponentInChildren<Text>().text = www.error;
        }
    }

    /// <summary>
    /// Asks the server for the purchase state. "OK#comprado" shows Download, any other OK payload
    /// shows the pending notice, and a non-OK reply shows Buy again. A network error hides both
    /// buttons and shows the error in the busy indicator.
    /// </summary>
    private IEnumerator AssetComprado()
    {
        ComprobandoEstadoCompra.SetActive(true);
        ListadeDeseos.SetActive(true);
        string URL = helperPTW.ServidorURL + "/Formularios/Account/AssetStoreComprado.aspx";
        string FORM = "idasset=" + Tile.idassetDB + "&idusuario=" + Ologin.IDUsuario;
        var www = new HttpwebrequestPTW(URL, FORM, true, false, 0u, true, "", 0L, true);
        while (!www.Finalizado())
            yield return null;

        if (www.error == "")
        {
            if (www.Respuesta.Split("#"[0])[0] == "OK")
            {
                if (www.Respuesta.Split("#"[0])[1] == "comprado")
                {
                    Comprar.gameObject.SetActive(false);
                    Descargar.gameObject.SetActive(true);
                    ComprobandoEstadoCompra.SetActive(false);
                    PendienteCompra.SetActive(false);
                }
                else
                {
                    Comprar.gameObject.SetActive(false);
                    Descargar.gameObject.SetActive(false);
                    ComprobandoEstadoCompra.SetActive(false);
                    PendienteCompra.SetActive(true);
                }
            }
            else
            {
                PendienteCompra.SetActive(false);
                Comprar.gameObject.SetActive(true);
                Descargar.gameObject.SetActive(false);
                ComprobandoEstadoCompra.SetActive(false);
            }
        }
        else
        {
            Comprar.gameObject.SetActive(false);
            Descargar.gameObject.SetActive(false);
            ComprobandoEstadoCompra.GetComponentInChildren<Text>().text = www.error;
        }
    }

    private void Start()
    {
    }

    public void VerCarrito_Click()
    {
        // Tab index 2 is the same position Carrito has in
        // PestanaTiendaController.PestanasTiendaType.
        AssetStore.Pestana_Click(2, false);
        gameObject.SetActive(false);
    }

    private void Update()
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Show()
    {
        Icono2.Start();
        gameObject.SetActive(true);
        this.Descargar.gameObject.SetActive(false);
        this.Comprar.gameObject.SetActive(false);
        ListadeDeseos.SetActive(true);
    }

    /// <summary>
    /// Sets the page before fetching. The fetch runs with FromShowForm false, so this page is kept
    /// and the total score text is not cleared.
    /// </summary>
    public void RecuperarValoraciones_Pagina(int PaginaActiva)
    {
        this.ReviewScrollView.ScrollViewSmoothWhelMousePTWController.PaginaActiva = PaginaActiva;
        RecuperarValoraciones_PaginadorClick();
    }

    public void RecuperarValoraciones_PaginadorClick()
    {
        StartCoroutine(RecuperarValoraciones(Tile, false));
    }

    /// <summary>
    /// FromShowForm true means a fresh open: the page resets to 0 and the summary score is blanked.
    /// The current page number is sent along with the file name and the user's language. On a
    /// network error the loading indicator stays visible and only a log entry is written.
    /// </summary>
    private IEnumerator RecuperarValoraciones(TileAssetStore tile, bool FromShowForm)
    {
        if (FromShowForm == true)
            this.ReviewScrollView.ScrollViewSmoothWhelMousePTWController.PaginaActiva = 0;

        this.ReviewScrollView.Clear(FromShowForm);
        RecuperandoValoraciones.SetActive(true);
        string URL = helperPTW.ServidorURL + "/Formularios/Account/ValoracionRecuperarValoraciones.aspx";
        string FORM = "NombreFichero=" + tile.NombreFichero + "&idioma=" + Ologin.IdiomaActual + "&PaginaActiva=" +
                      this.ReviewScrollView.ScrollViewSmoothWhelMousePTWController.PaginaActiva;
        var www = new HttpwebrequestPTW(URL, FORM, true, false, 0u, true, "", 0L, true);
        while (!www.Finalizado())
            yield return null;

        if (www.error == "")
        {
            RecuperandoValoraciones.SetActive(false);
            if (www.Respuesta.Split("#"[0])[0] == "OK")
            {
                // Tile is passed by ref. The summary's FromXML sets VotacionesIdiomaUsuario on it,
                // and the next line reads that flag to cover the reviews when the user's language
                // has no votes.
                this.ReviewScrollView.FromXML(www.Respuesta.Split("#"[0])[1], ref Tile);
                this.TaparReviews.SetActive(!Tile.VotacionesIdiomaUsuario);

                this.Valoracion.PonerValoracion(Tile.valoracion, Tile.NumeroValoraciones, Tile.Publicador);
            }
        }
        else
        {
            DebugPTW.LogError("Error Valoraciones");
        }
    }
}
