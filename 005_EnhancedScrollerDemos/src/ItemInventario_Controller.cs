/*
 * Drives one inventory tile inside a scroll view. Drag and scroll events on the tile are passed on
 * to the parent ScrollRect so the list still scrolls. Dragging sets CancelOnClick, which stops the
 * click from instantiating the asset. CargarTextura fills the caption and then does one of two
 * things: for audio assets it prepares the audio preview, and for other assets it starts a
 * coroutine that takes the thumbnail from the cache or downloads it. Pointer enter and exit run
 * LeanTween tweens that scale the icon up and down.
 */
using Inventario;
using PorralCore;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemInventario_Controller : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler, IScrollHandler
{

    public Store_PreviewAudioController PreviewAudioController;

    public AssetInventario tile;

    public GameObject IralDirectorio;
    public Image PanelMM;
    public ScrollViewItemVisibleController SVIVC;

    public RawImage Icono;

    public Text Caption;

    private AssetInventario _Asset;


    internal InventarioController InventarioController;

    /// <summary>
    /// Current hover progress, where 0 is the resting size and 1 is fully zoomed. Each new tween
    /// starts from this value, so reversing the hover halfway continues from the icon's current
    /// scale instead of jumping.
    /// </summary>
    private float ZoomPorcentaje;

    public float TimeInSecondsZoom = 0.5f;

    public float ZoomValue = 1.16f;

    public LeanTweenType LeanTweenTypelinear = LeanTweenType.easeInElastic;


    public ScrollRect ScrollView;
    public bool CancelOnClick;

    /// <summary>
    /// The setter reads _Asset.AssetDB.Bundle.mm, so the value must carry an AssetDB and a Bundle.
    /// Any MM type not listed leaves PanelMM's color unchanged.
    /// </summary>
    public AssetInventario Asset
    {
        get
        {
            return this._Asset;
        }
        set
        {
            this._Asset = value;

            switch (_Asset.AssetDB.Bundle.mm)
            {

                case MMtype.Atomico:
                    this.PanelMM.color = new Color(0, 1, 0, 1);
                    break;
                case MMtype.MMMolecular:
                    this.PanelMM.color = new Color(1, 0.5f, 0, 1);
                    break;
                case MMtype.MMMultiMolecular:
                    this.PanelMM.color = new Color(1, 0, 0, 1);
                    break;
                default:
                    break;
            }
        }
    }

    #region Events definitions

    public void OnScroll(PointerEventData data)
    {
        ScrollView.OnScroll(data);
    }

    /// <summary>
    /// Marking CancelOnClick while a drag is in progress lets InstanciarAsset_Click ignore a click
    /// that belongs to a scroll gesture.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        ScrollView.OnBeginDrag(eventData);
        CancelOnClick = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        ScrollView.OnDrag(eventData);
        CancelOnClick = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ScrollView.OnEndDrag(eventData);
        CancelOnClick = false;

        //Para que vuelvan a ver los efectos
        if (GetComponent<Button>() != null)
        {
            GetComponent<Button>().enabled = false;
            GetComponent<Button>().enabled = true;
        }
    }

    #endregion

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }


    /// <summary>
    /// Write-only. A null value is ignored, so the icon keeps its previous texture and its current
    /// visibility.
    /// </summary>
    [SerializeField]
    public Texture2D Textura
    {
        set
        {
            if (value != null)
            {
                this.Icono.texture = value;
                this.Icono.gameObject.SetActive(true);
            }
        }
    }

    internal void Dispose()
    {
        this.Icono.texture = null;
    }

    public void InstanciarAsset_Click()
    {

        // While an audio preview is playing, the click returns early and CancelOnClick keeps its
        // value.
        if (Asset.TipoGameObject==TipoGameObject.AudioSource)
            if(PreviewAudioController.Playing)
                return;


        if (!CancelOnClick)
            InventarioController.InstanciarAsset_Click(this.Asset,this.Icono.texture);

        // Reset after every click, so a drag suppresses at most one click.
        CancelOnClick = false;
    }

    public void IralDirectorio_Click()
    {
        // Built from the tile field that CargarTextura stores, not from Asset.
        TileAssetStore Tile = new TileAssetStore();
        Tile.fromAssetInventario(tile,"0");

        helperPTW.CintaMain_MeshEditor.AssetStore_IraDirectorio(Tile);
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
        SVIVC.Contenedor.SetActive(true);
    }

    public void CargarTextura(AssetInventario tile,long filesize = 0)
    {

        // An inactive tile ignores the call completely, and the caption is not set. This also
        // avoids StartCoroutine, which Unity refuses on inactive objects.
        if (this.gameObject.activeInHierarchy)
        {
            this.Show();
            Caption.text = tile.NombreAssetPublico;
            this.tile = tile;

            // Audio assets have no thumbnail, so the icon texture is cleared.
            if (tile.TipoGameObject == TipoGameObject.AudioSource) //Audio
            {
                PreviewAudioController.Init(tile.AssetDB.IDAssetDB, false);
                Icono.texture = null;
            }
            else
            {
                this.PreviewAudioController.Hide();
                this.StartCoroutine(this.CargarTexturaAsync(tile,filesize));

            }

   
        }
    }

    public void OnPointerEnter()
    {
        // Cancelling the running tween first keeps the enter and exit tweens from competing over
        // ZoomPorcentaje.
        LeanTween.cancel(this.gameObject);
        LeanTween.value(this.gameObject, UpdateZoom, this.ZoomPorcentaje, 1f, TimeInSecondsZoom)
                        .setEase(LeanTweenTypelinear)
                        .setOnComplete(Fin);
    }

    public void OnPointerExit()
    {
        LeanTween.cancel(this.gameObject);
        LeanTween.value(this.gameObject, UpdateZoom, this.ZoomPorcentaje, 0, TimeInSecondsZoom)
                        .setEase(LeanTweenTypelinear)
                        .setOnComplete(Fin);
    }

    private void Fin()
    {

    }

    /// <summary>
    /// The scale is 1.05 plus ZoomValue times the progress. With ZoomValue at 1.16, p = 0 gives
    /// 1.05, p = 0.5 gives 1.63 and p = 1 gives 2.21 on every axis.
    /// </summary>
    private void UpdateZoom(float p)
    {
        this.ZoomPorcentaje = p;

        float z = ZoomValue * p;

        this.Icono.transform.localScale = new
                                    Vector3(1.05f + z, 1.05f + z, 1.05f + z);
    }

    /// <summary>
    /// Skipped when NombreDB is "0". The cache key is the bundle ID followed by "_0.jpg". On a
    /// cache miss, the image is fetched from ServidorURL/SIX/bundles/PathDB/ under that same file
    /// name.
    /// </summary>
    IEnumerator CargarTexturaAsync(AssetInventario tile, long filesize)
    {
        if (tile.AssetDB.NombreDB != "0")
        {
            this.tile = tile;

            //cachea la miniatura
            Texture2D cache =
                   HelperCache.SacarTexturadeCache(tile.AssetDB.Bundle.IDBundle + "_0.jpg", "", true);

            if (cache == null)
            {
                string url = helperPTW.ServidorURL + "/SIX/bundles/" +
                        tile.AssetDB.Bundle.PathDB + @"/" + tile.AssetDB.Bundle.IDBundle + "_0.jpg";

          
                WWW www = new WWW(url);

                // Polls once per frame until the request completes.
                while (!www.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }

                Texture2D descargada = www.texture;
                // When the download produced no texture, both the tile and the icon fall back to
                // HelperCache.TexturaNula.
                if (!descargada.Isnull())
                {
                    tile.Textura = descargada;
                    this.Textura = tile.Textura;

                    // Saved under the same key that SacarTexturadeCache reads, so the next load of
                    // this bundle takes the cache branch.
                    HelperCache.GuardarTextureenCacheConMiniatura(descargada, tile.AssetDB.Bundle.IDBundle + "_0.jpg", "",75, true);
                }
                else
                {
                    tile.Textura = HelperCache.TexturaNula;
                    this.Textura = HelperCache.TexturaNula;
                }
            }
            else
            {


                this.Textura = cache;
                tile.Textura = cache;
            }


        }
    }




    void Start()
    {
    }


}
