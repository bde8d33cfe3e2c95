/*
 * Implements one inventory grid cell that shows an entry's name and icon, zooms the icon on hover
 * and reports clicks to its InventarioControllerSA. The icon comes from a texture cache or, on a
 * miss, is downloaded and then cached. Drag and scroll events are passed on to the surrounding
 * ScrollRect, so the list can be dragged from any cell. CancelOnClick is set while a drag is under
 * way, so a selection is not reported during it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemInventario_ControllerSA : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler {

    public Image PanelMM;
    public ScrollViewItemVisibleController SVIVC;
    public RawImage Icono;
    public Text Caption;
    public float TimeInSecondsZoom = 0.5f;
    public float ZoomValue = 1.16f;
    internal InventarioControllerSA InventarioController;
    private float ZoomPorcentaje=0;
    public ScrollRect ScrollView;
    public bool CancelOnClick;
    internal AssetInventarioSA Asset;
    
    public void OnScroll(PointerEventData data) {
        ScrollView.OnScroll(data);
    }
    public void OnBeginDrag(PointerEventData eventData) {
        ScrollView.OnBeginDrag(eventData);
        // Marks the gesture as a drag; AssetSeleccionado_Click skips the selection while this flag
        // is set.
        CancelOnClick = true;
    }
    public void OnDrag(PointerEventData eventData) {
        ScrollView.OnDrag(eventData);
        CancelOnClick = true;
    }

    public void OnEndDrag(PointerEventData eventData) {
        ScrollView.OnEndDrag(eventData);
        CancelOnClick = false;
       
        // Turning the Button off and on again resets its interaction state after the drag.
        if (GetComponent<Button>() != null) {
            GetComponent<Button>().enabled = false;
            GetComponent<Button>().enabled = true;
        }

    }

    [SerializeField]
    public Texture2D Textura {
        set {
            // Null is ignored, so the current icon stays in place.
            if (value != null) {
                Icono.texture = value;
                Icono.gameObject.SetActive(true);
            }
        }
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void Dispose() {
        Icono.texture = null;
    }
    public void AssetSeleccionado_Click() {
        // The flag is cleared after every click, whether or not the selection was reported.
        if (CancelOnClick == false) InventarioController.AssetSeleccionado(Asset, Icono.texture);
        CancelOnClick = false;
    }

    public void Show() {
        gameObject.SetActive(true);
        SVIVC.Contenedor.SetActive(true);
        
    }

    public void CargarTextura(AssetInventarioSA tile, long filesize) {

        // StartCoroutine cannot run on an inactive object, so an inactive cell gets no caption and
        // no texture.
        if (gameObject.activeInHierarchy) {
            Show();
            Caption.text = tile.AssetName;
            StartCoroutine(CargarTexturaAsync(tile, filesize));
        }
    }

    public void OnPointerEnter()
    {
        // Cancelling first stops any tween still running the other way. Starting from
        // ZoomPorcentaje lets a reversed zoom carry on from where it stopped.
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, UpdateZoom, ZoomPorcentaje, 1, TimeInSecondsZoom).setEase(LeanTweenType.linear).setOnComplete(Fin);
    }

    public void OnPointerExit()
    {
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, UpdateZoom, ZoomPorcentaje, 0, TimeInSecondsZoom).setEase(LeanTweenType.linear).setOnComplete(Fin);
    }

    private void Fin()
    {
        
    }

    private void UpdateZoom(float p)
    {
        ZoomPorcentaje = p;
        var v = ZoomValue * p;
        // Scale is 1.05 plus ZoomValue times the progress; with the default 1.16 that is 1.05 at
        // rest and 2.21 at full zoom.
        Icono.transform.localScale = new Vector3(1.05f + v, 1.05f + v, 1.05f + v);
    }

    private IEnumerator CargarTexturaAsync(AssetInventarioSA tile, long filesize){
        if (tile.AssetDB_NombreDB != "0" )
        {
            // The cache key is the bundle ID followed by _0.jpg, the same name used when saving
            // below.
            var MiTextura = HelperCache.SacarTexturadeCache(tile.AssetDB_Bundle_IDBundle + "_0.jpg", "");
            if (MiTextura == null)
            {
                string URL = HelperCache.ServidorURL + "/SIX/bundles/" + tile.AssetDB_Bundle_PathDB + "/" + tile.AssetDB_Bundle_IDBundle + "_0.jpg";
                WWW www = new WWW(URL);
                // Checks once per frame end until the download completes.
                while (!www.isDone)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (!string.IsNullOrEmpty(www.error)) yield break;
                var descargada = new Texture2D(2, 2);
                // A download error, or bytes that don't decode as an image, ends the coroutine
                // with no icon; the failed texture is destroyed.
                if (!descargada.LoadImage(www.bytes)) { Destroy(descargada); yield break; }
                tile.Textura = descargada;
                Textura = tile.Textura;
                if (descargada != null) HelperCache.GuardarTextureenCacheConMiniatura(descargada, tile.AssetDB_Bundle_IDBundle + "_0.jpg", "", 75, true);
            }
            else
            {
                Textura = MiTextura;
                tile.Textura = MiTextura;
            }
        }
    }

    void Start() {

    }
}
