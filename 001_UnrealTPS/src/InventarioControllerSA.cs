/*
 * Drives an inventory panel that lists asset entries as a grid of item views and raises an event
 * when one is picked. Show stores the list and marks it dirty when a different list instance
 * arrives or there are fewer views than entries. It then claims input through InputPTW and starts
 * the Refresh coroutine. Refresh rebuilds the views over several frames when dirty, then calls
 * Buscar. Buscar filters the views by caption against the search box and resizes the scroll
 * content. Views are reused by position through DameItem, and Oculto and MostrandoOcultando keep
 * Show and Hide from running twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using PorralCore;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventarioControllerSA : MonoBehaviour
{

    public GameObject Panel;
    public Transform Pool;
    public Transform Content;
    public GameObject Cargando;
    public ProgresoPTW Progreso;
    public delegate void AssetInventarioSeleccionado(AssetInventarioSA item, Texture Icono);
    /// <summary>
    /// Raised by AssetSeleccionado with the chosen entry and the texture its item view currently
    /// shows.
    /// </summary>
    public event AssetInventarioSeleccionado AssetInventarioSeleccionadoEvent;
    public List<AssetInventarioSA> AssetsInventario = new List<AssetInventarioSA>();
    public List<ItemInventario_ControllerSA> Items = new List<ItemInventario_ControllerSA>();
    public float TiempoHide = 1f;
    public LeanTweenType HideTween = LeanTweenType.linear;
    public InputField BuscarInput;
    public ScrollRect ScrollView;
    public Scrollbar ScrollBar;
    public ItemInventario_ControllerSA Item;
    private bool Oculto = true;
    private RectTransform RectTransform;
    /// <summary>
    /// True until a rebuild finishes; Show, AddAssetInventario and Dispose set it again so the next
    /// Refresh rebinds the views.
    /// </summary>
    private bool Dirty = true;
    private bool MostrandoOcultando = false;
    public GameObject PunteroColisionTierra;
    public UnityEngine.UI.Toggle MirarACamara;
    private bool InstanciandoAsset;
    private Vector3 PuntoColision0 = Vector3.zero;

    void Start()
    {
        RectTransform = GetComponent<RectTransform>();
    }

    public void Hide()
    {
        // Ignored when already hidden or mid-transition. Hiding happens at once through FinHide,
        // then InputPTW releases the module registered under this object's name.
        if (Oculto || MostrandoOcultando) return;
        MostrandoOcultando = true;
        FinHide();
        OnDisable();
        InputPTW.ReleaseModuloActivo(name);
    }

    private void OnDisable() {
    }

    public void Show(List<AssetInventarioSA> AssetsInventario)
    {
        if (!Oculto || MostrandoOcultando) return;
        // A rebuild is needed when a different list instance arrives or there are fewer views than
        // entries; e.g. 12 views and 15 entries sets Dirty.
        if (!ReferenceEquals(this.AssetsInventario, AssetsInventario) || Items.Count < AssetsInventario.Count) Dirty = true;
        this.AssetsInventario = AssetsInventario;
        MostrandoOcultando = true;
        gameObject.SetActive(true);
        // The loading indicator is shown only when Refresh will rebuild.
        Cargando.gameObject.SetActive(Dirty);
        InputPTW.SetModuloActivo(name);
        FinShow();
    }

    internal void AssetSeleccionado(AssetInventarioSA asset, Texture texture)
    {
        AssetInventarioSeleccionadoEvent?.Invoke(asset, texture);
    }

    private void FinShow() {
        MostrandoOcultando = false;
        Oculto = false;
        // Refresh receives the stored list, so inside it AssetsTMP and AssetsInventario are the
        // same instance.
        StartCoroutine(Refresh(this.AssetsInventario));
    }

    private void FinHide() {
        gameObject.SetActive(false);
        MostrandoOcultando = false;
        Oculto = true;
            
    }

    /// <summary>
    /// Returns the view for position index, reusing an existing one when there is one. Otherwise it
    /// clones the template Item under the template's parent and wires its controller and scroll
    /// references, so Items grows by one per call past its end.
    /// </summary>
    public ItemInventario_ControllerSA DameItem(int index, AssetInventarioSA asset) {
        if (index < Items.Count) {
            Items[index].Show();
            Items[index].Asset = asset;
            return Items[index];
        } else {
            var NuevoItem = Instantiate(Item.gameObject, Item.transform.parent).GetComponent<ItemInventario_ControllerSA>();
            NuevoItem.Show();
            NuevoItem.Asset = asset;
            NuevoItem.InventarioController = this;
            NuevoItem.ScrollView = ScrollView;
            Items.Add(NuevoItem);
            return NuevoItem;
        }
    }

    internal IEnumerator Refresh(List<AssetInventarioSA> AssetsTMP)
    {
        

        // Rebuild: hide every view, wait for the end of the frame, re-register each entry from its
        // stored XML, then bind views to entries.
        if (Dirty) {
            for (int i = 0; i < Items.Count; i++) {
                Items[i].gameObject.SetActive(false);
            }

            yield return wait;
            for (int i = 0; i < AssetsTMP.Count; i++) {
                // When called from FinShow, AssetsTMP is AssetsInventario itself, so
                // AddAssetInventario finds each entry by bundle ID and appends only if that lookup
                // misses.
                AddAssetInventario(new StringBuilder(AssetsTMP[i].XMLAssetDB));
            }
            AnchoContent(AssetsInventario.Count);
            yield return wait;
            for (int i = 0; i < AssetsInventario.Count; i++) {
                DameItem(i, AssetsInventario[i]).CargarTextura(AssetsInventario[i], -1);
                // Yields at i = 0, 10, 20, ..., so texture loads start in batches across frames
                // rather than all in one frame.
                if (i % 10 == 0)
                    yield return wait;
            }

            AnchoContent(AssetsInventario.Count);
            Dirty = false;
            Cargando.gameObject.SetActive(false);
        }
        else {
            yield return null;
        }
        // Runs in both branches, so the current search filter is reapplied on every show.
        Buscar();
    }

    /// <summary>
    /// Parses the XML first only for its IDBundle node, to look for an existing entry. A new entry
    /// is parsed in full, appended, and marks the list dirty. Null input returns null.
    /// </summary>
    internal AssetInventarioSA AddAssetInventario(StringBuilder XMLAssetDB) {
        if (XMLAssetDB == null) return null;

        PTW_XML xml = new PTW_XML(XMLAssetDB);
        string IDBundle = xml.Nodo("IDBundle", "");
        AssetInventarioSA i_input = AssetsInventario.Find(e => e.AssetDB_Bundle_IDBundle == IDBundle);
        if (i_input == null)
        {
            i_input = new AssetInventarioSA();
            i_input.FromXML(XMLAssetDB);
            AssetsInventario.Add(i_input);
            Dirty = true;
        }
        return i_input;
    }

    /// <summary>
    /// Clears each view's icon and empties the entry list. The views stay in Items for reuse, and
    /// Dirty makes the next Show rebind them.
    /// </summary>
    public void Dispose() {
        for (int i = 0; i < Items.Count; i++) {
            Items[i].gameObject.SetActive(false);
            Items[i].Dispose();
        }

        AssetsInventario.Clear();
        Dirty = true;
    }

    void Update()
    {
        // InputPTW is queried with the same name that Show registered as the active module.
        if (InputPTW.GetKeyDown(KeyCode.Escape, name)) Hide();
    }

    public void Buscar() {
        var elementos = 0;

        // Items is indexed by entry position, which needs Refresh to have created at least as many
        // views as entries. An empty search string matches every caption, because IndexOf of an
        // empty string returns 0.
        for (int i = 0; i < AssetsInventario.Count; i++) {
            if (Items[i].Caption.text.IndexOf(BuscarInput.text,StringComparison.OrdinalIgnoreCase) != -1) {
                Items[i].Show();
                // Matches are moved under Content and misses under Pool, so the grid lays out only
                // the matching views.
                Items[i].transform.SetParent(Content);
                elementos++;
            } else {
                Items[i].Hide();
                Items[i].transform.SetParent(Pool);
            }
        }
        StartCoroutine(RefreshBuscar(elementos));
    }
    WaitForEndOfFrame wait = new WaitForEndOfFrame();
    internal IEnumerator RefreshBuscar(int elementos) {
        AnchoContent(elementos);

        // Each yield return 0 waits one frame, giving layout time to settle before the height
        // nudge, the visibility update and the scroll reset.
        yield return 0;
        ScrollView.content.sizeDelta = new Vector2(ScrollView.content.sizeDelta.x, ScrollView.content.sizeDelta.y + 1);
        ScrollView.GetComponent<ScrollViewSmoothWhelMousePTWController>().UpdateVisibilidadElementos();
        yield return 0;
        ScrollView.content.ForceUpdateRectTransforms();
        ScrollBar.value = 1.0f;
        yield return 0;

    }

    public void AnchoContent(int elementos) {
        var columnas = 4;

        // Rows for four columns are count / 4 + 1; e.g. 7 items give 2 rows, 8 give 3, and 0 give
        // 1.
        elementos = (elementos/ columnas) + 1;

        // The height passed to Alto is rows times the sum of the template item's Alto value and
        // the grid's vertical spacing.
        ScrollView.content.gameObject.Alto(elementos * (Item.gameObject.Alto() + ScrollView.content.GetComponent<GridLayoutGroup>().spacing.y));
        ScrollView.GetComponent<ScrollViewSmoothWhelMousePTWController>().UpdateVisibilidadElementos();
    }
}

/// <summary>
/// Inventory entry built from an asset XML fragment; the raw XML is kept so the controller can
/// parse it again later.
/// </summary>
public class AssetInventarioSA {
    public string AssetName;
    public string AssetDB_NombreDB {
        get {
            // Joins the bundle and asset IDs with an underscore; e.g. "12" and "5" give "12_5".
            return AssetDB_Bundle_IDBundle + "_" + AssetDB_IDAssetDB;
        }
    }

    public string AssetDB_Bundle_IDBundle;
    public string AssetDB_Bundle_PathDB;
    public string AssetDB_IDAssetDB;
    public Texture2D Textura;
    public string XMLAssetDB;
    /// <summary>
    /// Reads IDBundle, AssetName and IDAssetDB, and uses an empty string for any missing node.
    /// </summary>
    public void FromXML(StringBuilder xml) {
        PTW_XML next = new PTW_XML(xml);
        AssetDB_Bundle_IDBundle = next.Nodo("IDBundle", "");
        AssetName = next.Nodo("AssetName", "");
        AssetDB_IDAssetDB = next.Nodo("IDAssetDB", "");
        XMLAssetDB = xml.ToString();
    }
}
