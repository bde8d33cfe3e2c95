/*
 * Turns mouse-wheel input on a child ScrollRect into an eased scroll. OnScroll sets a target
 * content position and a step speed, and Update then moves Content toward that target by a fixed
 * step each frame through UpdateVertical or UpdateHorizontal. The motion stops when a stop
 * condition fires, the VecesOnScroll counter runs out, the mouse moves or the pointer leaves. The
 * component also sizes Content from its direct children and their layout group, and passes the
 * viewport's world bounds to the registered ScrollViewItemVisibleController children whenever the
 * ScrollRect moves. On its first Update it wraps the scrollbar in a generated panel, and it
 * forwards page clicks from a PaginadorPTWController to subscribers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;
using Battlehub.UIControlsPTW;

public class ScrollViewSmoothWhelMousePTWController : MonoBehaviour, IScrollHandler, IPointerExitHandler
{
    /// <summary>
    /// Handler signature for PaginadorClick_Event; Paginador_Click passes the clicked page item
    /// through unchanged.
    /// </summary>
    public delegate void PaginadorClick(PaginadorITEMPTW_Controller item);

    public RectTransform RectViewPort;
    public List<ScrollViewItemVisibleController> Elementos = new List<ScrollViewItemVisibleController>();
    public PaginadorPTWController Paginador = null;

    public bool AutoUpdateContentSize = true;
    public int SizeScrollBarMinimizada = 10;

    bool Inicializado = false;
    UnityEngine.UI.ScrollRect ScrollView = null;

    /// <summary>
    /// Pixels moved per frame before Aceleracion is applied. OnScroll adds one per wheel event and
    /// the stop paths set it back to zero, so quick repeated notches scroll faster.
    /// </summary>
    [System.NonSerialized]
    public int Velocidad = 1;
    /// <summary>
    /// PosicionFinal is the target anchoredPosition for Content, computed in OnScroll.
    /// PosicionActual is a copy of Content's position, written at the end of each animated Update.
    /// </summary>
    [System.NonSerialized]
    public Vector2 PosicionFinal = new Vector2(), PosicionActual = new Vector2();
    RectTransform Content = null;
    RectTransform ScrollViewRect = null;
    /// <summary>
    /// Counts wheel events in the current burst and scales the jump distance in OnScroll. Update
    /// drains it by VecesOnScrollResta each animated frame and ends the animation once it drops
    /// below zero.
    /// </summary>
    [System.NonSerialized]
    public float VecesOnScroll = 0;
    public bool ComportamientoNormal = false;
    public bool Vertical = true;
    public bool AutoCalcularScrollPixels = true;
    public bool AutoCalcularContentHeight = true;
    public RectTransform Item;
    public float ScrollPixels = 200;
    public float VecesOnScrollResta = 0.02f;
    public float VecesScrollInit = 5, Aceleracion = 1;
    /// <summary>
    /// While true, Update does only its housekeeping and skips the animation. OnScroll clears it
    /// and the stop conditions set it.
    /// </summary>
    [System.NonSerialized]
    public bool CanceUpdate = true;
    /// <summary>
    /// Top padding of the layout group, recorded by UpdateContentSize and added to the current y in
    /// UpdateVertical's downward stop test.
    /// </summary>
    float PaddingTop = 0;
    UnityEngine.UI.GridLayoutGroup ContentGroupGrid;
    UnityEngine.UI.HorizontalOrVerticalLayoutGroup ContentGroup;
    /// <summary>
    /// True when the last wheel delta was negative. It chooses the step direction in UpdateVertical
    /// and UpdateHorizontal, and which scrollbar end stops horizontal scrolling.
    /// </summary>
    [System.NonSerialized]
    public bool Bajando = false;
    GameObject PanelScrollBar;
    /// <summary>
    /// Index of the last clicked page item, reused by the one-argument PaginadorFromXML.
    /// </summary>
    public int PaginaActiva = -1;

    public Vector2 MousePosition0;

    public event PaginadorClick PaginadorClick_Event;


    public float AltoElemento = 1;

    /// <summary>
    /// Elements per page: viewport height divided by the template item's height, so 600 / 100 gives
    /// 6. If Item is unset, a template is picked and the content resized first. Any exception in
    /// this lookup yields 2.
    /// </summary>
    public float EPP//Elementos por pagina
    {
        get
        {
            try
            {
                if (RectViewPort == null)
                    RectViewPort = ScrollView.viewport;
                if (Item == null)
                {
                    // GetComponentsInChildren includes Content itself at index 0, so index 1 is
                    // its first descendant. It is hidden, and Hijos skips it when counting rows.
                    Item = Content.GetComponentsInChildren<RectTransform>(true)[1];
                    Item.gameObject.SetActive(false);
                    UpdateContentSize(true);
                }
                return RectViewPort.rect.height / Item.rect.height;
            }
            catch (Exception) { }
            return 2;
        }
    }
    public void OnScroll(PointerEventData eventData)
    {
        // The wheel is handled here only when ComportamientoNormal is off and a ScrollRect was
        // found.
        if (!ComportamientoNormal && ScrollView)
        {
            // The target is the current position plus the wheel delta times ScrollPixels times
            // half of VecesOnScroll, with the sign flipped for vertical content. Example:
            // ScrollPixels 200, third notch (VecesOnScroll 2), delta -1, vertical gives -1 * -1 *
            // 200 * 1 = 200, so the target is 200 pixels higher in y. On the very first notch
            // VecesOnScroll is 0, so the target equals the current position.
            PosicionFinal = Content.anchoredPosition +  new Vector2(eventData.scrollDelta.y, eventData.scrollDelta.y) * (Vertical ? -1 : 1) * (ScrollPixels * (VecesOnScroll * 0.5f));
            Bajando = (new Vector2(eventData.scrollDelta.y, eventData.scrollDelta.y).y < 0);
            Velocidad++;
            CanceUpdate = false;
            // The target is kept from going more than 10 pixels below zero. Scrolling is cancelled
            // when the target is beyond the ScrollRect's own height while the vertical scrollbar
            // reads 0.
            if (Vertical)
            {
                if (PosicionFinal.y < -10)
                {
                    PosicionFinal.y = -10;
                }
                if (PosicionFinal.y > ScrollViewRect.rect.height && ScrollView.verticalScrollbar.value == 0)
                {
                    CanceUpdate = true;
                    Velocidad = 0;
                    VecesOnScroll = 0;
                }
            }
            else
            {
                // For horizontal content, a negative wheel delta while the horizontal scrollbar
                // reads 0 cancels at once.
                if (ScrollView.horizontalScrollbar.value == 0 && Bajando)
                {
                    CanceUpdate = true;
                    Velocidad = 0;
                    VecesOnScroll = 0;
                }
            }
            // The count rises only after the target is computed, so each notch is scaled by the
            // number of earlier notches in the burst.
            VecesOnScroll++;
        }
    }
    public void PaginadorInit(int NumelementosTotales, int IndexSeleccionado)
    {

        // The page count rounds up: 25 elements at 10 per page gives 3 pages.
        int numpag = (int)Math.Ceiling((double)NumelementosTotales / Paginador.PaginadorDataPTW.ElementosPorPagina);
        Paginador.Init(numpag, this, IndexSeleccionado);
    }
    /// <summary>
    /// Rescans Content's children to rebuild Elementos; the summed size is discarded.
    /// </summary>
    public void UpdateScrollViewVisible()
    {
        Vector2 Size = new Vector2();
        Hijos(ref Size);
    }
    /// <summary>
    /// Caches the ScrollRect found on this object or its children, along with its content, viewport
    /// and own RectTransform. It takes the scroll axis from ScrollRect.vertical and finds the
    /// layout group on Content. The value-changed hook makes every ScrollRect position change
    /// refresh element visibility.
    /// </summary>
    void Awake()
    {
        ScrollView = GetComponentInChildren<UnityEngine.UI.ScrollRect>(true);
        ScrollView.onValueChanged.AddListener(ScrollViewOnValueChanged);
        Vertical = ScrollView.vertical;

        RectViewPort = ScrollView.viewport;
        Content = ScrollView.content.GetComponentInChildren<RectTransform>(true);
        ScrollViewRect = ScrollView.GetComponentInChildren<RectTransform>(true);
        if (Vertical)
        {
            ContentGroup = Content.GetComponentInChildren<VerticalLayoutGroup>(true);
            ContentGroupGrid = Content.GetComponentInChildren<GridLayoutGroup>(true);
        }
        else
        {
            ContentGroup = Content.GetComponentInChildren<HorizontalLayoutGroup>(true);
            ContentGroupGrid = Content.GetComponentInChildren<GridLayoutGroup>(true);
        }
        // ScrollPixels becomes one row or column: the template's size for a linear layout or no
        // layout, or the grid cell size. If no child can serve as template, the exception is
        // swallowed and the serialized ScrollPixels stays.
        if (AutoCalcularScrollPixels)
        {
            try
            {
                if (Item == null)
                {
                    // Same template pick as in EPP: the first descendant of Content, hidden.
                    Item = Content.GetComponentsInChildren<RectTransform>(true)[1];
                    Item.gameObject.SetActive(false);
                    UpdateContentSize(true);
                }
                if (ContentGroup)
                {

                    ScrollPixels = Vertical ? Item.rect.height : Item.rect.width;
                }
                else
                if (ContentGroupGrid)
                {
                    ScrollPixels = Vertical ? ContentGroupGrid.cellSize.y : ContentGroupGrid.cellSize.x;
                }
                else
                {
                    ScrollPixels = Vertical ? Item.rect.height : Item.rect.width;
                }
            }
            catch (System.Exception) { }
        }
        // Set only after setup completes; until then UpdateVisibilidadElementos calls Awake
        // itself.
        Inicializado = true;
    }
    void ScrollViewOnValueChanged(Vector2 value)
    {
        UpdateVisibilidadElementos();
    }
    public bool ForzarUpdateElementosVisibles = true;
    public float MouseDeltaStopScroll = 0.1f;
    /// <summary>
    /// Reduces the viewport's four world corners to x and y min/max ranges and passes them, with
    /// the axis, to each registered element's UpdateVisible. If none are registered it rescans
    /// Content first. Clearing ForzarUpdateElementosVisibles stops Update from scheduling a second,
    /// deferred pass.
    /// </summary>
    public void UpdateVisibilidadElementos()
    {
        if (!Inicializado)
            Awake();
        if (RectViewPort != null)
        {
            ForzarUpdateElementosVisibles = false;
            int cantidad = Elementos.Count;
            if (cantidad == 0)
            {
                Vector2 v = Vector2.zero;
                Hijos(ref v);
                cantidad = Elementos.Count;
            }
            var xyz = new Vector3[4];

            RectViewPort.GetWorldCorners(xyz);
            // Taking min and max over all four corners keeps the ranges ordered whatever the
            // corner order.
            Vector2 ViewPortWorldCorners_Ys = new Vector2(Mathf.Min(xyz[0].y, xyz[1].y, xyz[2].y, xyz[3].y), Mathf.Max(xyz[0].y, xyz[1].y, xyz[2].y, xyz[3].y));
            Vector2 ViewPortWorldCorners_Xs = new Vector2(Mathf.Min(xyz[0].x, xyz[1].x, xyz[2].x, xyz[3].x), Mathf.Max(xyz[0].x, xyz[1].x, xyz[2].x, xyz[3].x));

            for (int i = 0; i < cantidad; i++)
            {
                Elementos[i].UpdateVisible(ViewPortWorldCorners_Xs, ViewPortWorldCorners_Ys,Vertical);
            }
        }
    }
    void Start()
    {

    }

    /// <summary>
    /// Rebuilds Elementos from Content's direct children, skipping the template Item. It returns
    /// how many children were counted and sums their rect sizes into SizeTotal. Inactive children
    /// are included only when Item is set. Children without a ScrollViewItemVisibleController still
    /// count and add to the size but are not registered.
    /// </summary>
    public int Hijos(ref Vector2 SizeTotal)
    {
        int cantidad = 0;
        SizeTotal = Vector2.zero;
        Elementos.Clear();
        Transform[] Ts = Content.GetComponentsInChildren<Transform>(Item != null);
        for (int i = 0; i < Ts.Length; i++)
        {
            // Only direct children count; deeper descendants and Content itself are skipped.
            if (Ts[i].parent == Content.transform)
            {
                if (Item == null || ((Item != null) && (Ts[i].gameObject != Item.gameObject)))
                {

                    RectTransform RT = Ts[i].GetComponent<RectTransform>();
                    // A child stretched to fill Content on both axes is reported with an error but
                    // is still counted.
                    if (RT.anchorMin == Vector2.zero && RT.anchorMax == Vector2.one)
                    {
                        DebugPTW.LogError("El hijo :'" + RT.name + "' tiene unos anchors no compatibles con el ScrollViewSmoothWhelMousePTWController");
                    }
                    cantidad++;
                    SizeTotal = SizeTotal + RT.rect.size;
                    ScrollViewItemVisibleController V = Ts[i].GetComponent<ScrollViewItemVisibleController>();
                    if (V != null)
                    {
                        // Each registered element gets a reference to this controller through
                        // init.
                        V.init(this);
                        Elementos.Add(V);
                    }
                }
            }
        }
        return cantidad;
    }
    /// <summary>
    /// Resets Content to anchored position zero on either axis.
    /// </summary>
    public void MostrarPrimerElemento()
    {
        if (Vertical)
        {
            Content.anchoredPosition = new Vector2(0, 0);
        }
        else
        {
            Content.anchoredPosition = new Vector2(0, 0);
        }
    }
    /// <summary>
    /// Sizes Content the first time the object is enabled (itemsnum0 is still -1), and refreshes
    /// visibility every time.
    /// </summary>
    private void OnEnable()
    {
        if (itemsnum0 == -1)
            UpdateContentSize(true);
        UpdateVisibilidadElementos();
    }
    /// <summary>
    /// Child count at the last resize in the layout-group branch; -1 means never sized.
    /// </summary>
    int itemsnum0 = -1;
    /// <summary>
    /// Sets Content's length along the scroll axis from the summed child sizes plus padding and
    /// spacing, then optionally jumps to the start and refreshes visibility. It does nothing when
    /// AutoUpdateContentSize is off or Content is missing. It returns early when the child count
    /// equals itemsnum0, so children that change size without changing count leave Content as it
    /// is. Only the layout-group branch records itemsnum0, so grid and plain content are recomputed
    /// on every call.
    /// </summary>
    public void UpdateContentSize(bool DesplazarsealPrincipio)
    {
        if (!MethodExtenders.IsNull(Item))
            if (RectViewPort == null)
            {
                RectViewPort = ScrollView.viewport;
            }
        if (!AutoUpdateContentSize || Content == null) return;
        Vector2 Size = Vector2.zero;
        int numv = Hijos(ref Size);
        if (itemsnum0 == numv) return;
        if ((ContentGroup))
        {
            itemsnum0 = numv;
            if (Vertical)
            {
                // Height is top padding plus one spacing per child plus all child heights. Padding
                // 10, spacing 5 and four 50-pixel rows give 10 + 20 + 200 = 230.
                Content.sizeDelta = new Vector2(Content.sizeDelta.x, (ContentGroup.padding.top) + (ContentGroup.spacing * numv + Size.y - (Vertical ? 0 : 0)));
                PaddingTop = ContentGroup.padding.top;
            }
            else
            {
                // Horizontal content is pinned to the left edge and stretched to the parent's full
                // height, with a top-left pivot. sizeDelta.x is then its width, and a sizeDelta.y
                // of 0 keeps the parent's height.
                Content.anchoredPosition3D = Vector3.zero;
                Content.anchorMin = Vector2.zero;
                Content.anchorMax = new Vector2(0, 1);
                Content.pivot = new Vector2(0, 1);

                Content.sizeDelta = new Vector2((ContentGroup.padding.left) + (ContentGroup.spacing * numv + Size.x), 0);
            }

        }
        else
        if ((ContentGroupGrid))
        {
            if (Vertical)
            {
                // For grids, the height adds top padding, one spacing.y per child and every
                // child's height.
                Content.sizeDelta = new Vector2(Content.sizeDelta.x, (ContentGroupGrid.padding.top) + (ContentGroupGrid.spacing.y * numv + Size.y - (Vertical ? 0 : 0)));
                PaddingTop = ContentGroupGrid.padding.top;
                // Centers the columns. The column count is the width divided by the cell width,
                // rounded down, and half the leftover width becomes the left padding. Width 450,
                // cell 100, spacing 10: 4 columns, leftover 450 - 440 = 10, left padding 5.
                int numitems = (int)(Content.rect.width / ContentGroupGrid.cellSize.x);
                int sobrante = (int)(Content.rect.width - (numitems * ContentGroupGrid.cellSize.x + numitems * ContentGroupGrid.spacing.x));
                int extraleft = (sobrante) / 2;
                ContentGroupGrid.padding.left = extraleft;

            }
            else
            {
                // Same left pinning as the linear horizontal case, but the current height offset
                // is kept.
                Content.anchoredPosition3D = Vector3.zero;
                Content.anchorMin = Vector2.zero;
                Content.anchorMax = new Vector2(0, 1);
                Content.pivot = new Vector2(0, 1);

                Content.sizeDelta = new Vector2((ContentGroupGrid.padding.left) + (ContentGroupGrid.spacing.x * numv + Size.x), Content.sizeDelta.y);

            }

        }
        else
        if (Vertical)
        {
            // Without a layout group, the length is just the sum of the child sizes along the
            // axis.
            Content.sizeDelta = new Vector2(Content.sizeDelta.x, (Size.y));
        }
        else
        {
            Content.anchoredPosition3D = Vector3.zero;
            Content.anchorMin = Vector2.zero;
            Content.anchorMax = new Vector2(0, 1);
            Content.pivot = new Vector2(0, 1);
            Content.sizeDelta = new Vector2((Size.x), Content.sizeDelta.y);
        }
        if (DesplazarsealPrincipio)
        {
            MostrarPrimerElemento();

        }
        UpdateVisibilidadElementos();
    }

    /// <summary>
    /// Stores the clicked page index and raises PaginadorClick_Event. The event is invoked without
    /// a null check, so a handler must be subscribed before any page click.
    /// </summary>
    public void Paginador_Click(PaginadorITEMPTW_Controller item)
    {
        PaginaActiva = item.Index;
        PaginadorClick_Event(item);
    }
    /// <summary>
    /// Moves the scroll axis's scrollbar under a new transparent panel that is a child of this
    /// object. The panel copies the scrollbar's anchors, pivot and position and takes its size from
    /// the panel controller's SizeMaximizado. The controller is initialized with this component,
    /// the scrollbar's RectTransform, the axis and SizeScrollBarMinimizada. Update calls this while
    /// PanelScrollBar is null, so it runs once unless the panel is destroyed.
    /// </summary>
    public void CrearPanelScrollBar()
    {
        if (ScrollView == null)
            ScrollView = GetComponentInChildren<UnityEngine.UI.ScrollRect>(true);
        if (ContentGroupGrid == null)
        {
            // For linear layouts, the group is set to control child width when vertical or child
            // height when horizontal, so it sets the children's cross-axis size.
            if (ContentGroup != null)
            {
                if (Vertical)
                {
                    ContentGroup.childControlWidth = true;
                }
                else
                {
                    ContentGroup.childControlHeight = true;
                }
            }
        }
        // Both scrollbars are forced permanently visible, whichever axis is scrolled.
        ScrollView.verticalScrollbarVisibility = UnityEngine.UI.ScrollRect.ScrollbarVisibility.Permanent;
        ScrollView.horizontalScrollbarVisibility = UnityEngine.UI.ScrollRect.ScrollbarVisibility.Permanent;
        PanelScrollBar = new GameObject();
        PanelScrollBar.name = "PanelScrollBar";
        PanelScrollBar.transform.SetParent(gameObject.transform);
        (PanelScrollBar.AddComponent<UnityEngine.UI.Image>()).color = new Color(0, 0, 0, 0);
        // The transparent Image added above also replaced the panel's Transform with the
        // RectTransform used below. The scrollbar chosen for the axis must exist.
        UnityEngine.UI.Scrollbar sc = Vertical ? ScrollView.verticalScrollbar : ScrollView.horizontalScrollbar;
        ScrollViewSmooth_ScrollBarPanelController SESC = PanelScrollBar.AddComponent<ScrollViewSmooth_ScrollBarPanelController>();
        SESC.Init(this, sc.GetComponentInChildren<RectTransform>(true), Vertical, SizeScrollBarMinimizada);
        PanelScrollBar.GetComponentInChildren<RectTransform>(true).anchoredPosition3D = sc.GetComponentInChildren<RectTransform>(true).anchoredPosition3D;
        PanelScrollBar.GetComponentInChildren<RectTransform>(true).sizeDelta = PanelScrollBar.GetComponentInChildren<ScrollViewSmooth_ScrollBarPanelController>(true).SizeMaximizado;

        PanelScrollBar.GetComponentInChildren<RectTransform>(true).anchorMin = sc.GetComponentInChildren<RectTransform>(true).anchorMin;
        PanelScrollBar.GetComponentInChildren<RectTransform>(true).anchorMax = sc.GetComponentInChildren<RectTransform>(true).anchorMax;
        PanelScrollBar.GetComponentInChildren<RectTransform>(true).pivot = sc.GetComponentInChildren<RectTransform>(true).pivot;

        // Scale is reset to one after reparenting, since SetParent keeps world scale by default.
        PanelScrollBar.transform.localScale = Vector3.one;
        // The scrollbar is reparented only after the panel has copied its layout.
        sc.gameObject.transform.SetParent(PanelScrollBar.transform);
        // The viewport is stretched to fill its parent with zero offsets and a top-left pivot.
        if (ScrollView.viewport != null)
        {
            ScrollView.viewport.GetComponentInChildren<RectTransform>(true).anchoredPosition3D = Vector3.zero;
            ScrollView.viewport.GetComponentInChildren<RectTransform>(true).sizeDelta = Vector2.zero;
            ScrollView.viewport.GetComponentInChildren<RectTransform>(true).anchorMin = Vector2.zero;
            ScrollView.viewport.GetComponentInChildren<RectTransform>(true).anchorMax = Vector2.one;
            ScrollView.viewport.GetComponentInChildren<RectTransform>(true).pivot = new Vector2(0, 1);
        }
    }

    /// <summary>
    /// Moves Content's y toward PosicionFinal.y by Velocidad * Aceleracion pixels each frame. When
    /// Bajando it moves upward while the target is above; otherwise it moves downward while the
    /// target is below the current y plus PaddingTop. Reaching or passing the target stops the
    /// animation and zeroes Velocidad and VecesOnScroll.
    /// </summary>
    public void UpdateVertical()
    {
        if (Bajando)
        {
            if (PosicionFinal.y > Content.anchoredPosition.y)
            {
                Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, Content.anchoredPosition.y + 1 * (Velocidad * Aceleracion));
            }
            else
            {
                Velocidad = 0;
                VecesOnScroll = 0;
                CanceUpdate = true;
            }
        }
        else
        {
            if (PosicionFinal.y < Content.anchoredPosition.y + PaddingTop)
            {
                Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, Content.anchoredPosition.y - 1 * (Velocidad * Aceleracion));
            }
            else
            {
                Velocidad = 0;
                VecesOnScroll = 0;
                CanceUpdate = true;
            }
        }
        // Same stop as in OnScroll: a target beyond the ScrollRect's height while the vertical
        // scrollbar reads 0.
        if (PosicionFinal.y > ScrollViewRect.rect.height && ScrollView.verticalScrollbar.value == 0)
        {
            CanceUpdate = true;
            Velocidad = 0;
            VecesOnScroll = 0;
        }

    }

    /// <summary>
    /// Steps Content's x by Velocidad * Aceleracion each frame in the direction Bajando selects,
    /// stopping once the x comparison with PosicionFinal fails.
    /// </summary>
    public void UpdateHorizontal()
    {
        if (Bajando)
        {
            if (PosicionFinal.x < Content.anchoredPosition.x)
            {
                Content.anchoredPosition = new Vector2(Content.anchoredPosition.x + 1 * (Velocidad * Aceleracion), Content.anchoredPosition.y);
            }
            else
            {
                Velocidad = 0;
                VecesOnScroll = 0;
                CanceUpdate = true;
            }
        }
        else
        {
            if (PosicionFinal.x > Content.anchoredPosition.x)
            {
                Content.anchoredPosition = new Vector2(Content.anchoredPosition.x - 1 * (Velocidad * Aceleracion), Content.anchoredPosition.y);
            }
            else
            {
                Velocidad = 0;
                VecesOnScroll = 0;
                CanceUpdate = true;
            }
        }
        // Hitting the scrollbar end in the scroll direction (value 0 while Bajando, 1 otherwise)
        // goes through CancelScroll, which leaves VecesOnScroll at VecesScrollInit rather than
        // zero.
        if (ScrollView.horizontalScrollbar != null)
        {
            if ((ScrollView.horizontalScrollbar.value == 0 && Bajando) || (ScrollView.horizontalScrollbar.value == 1 && !Bajando))
            {
                CancelScroll();
            }
        }

    }
    /// <summary>
    /// Each frame this builds the scrollbar panel if it is missing and schedules a deferred
    /// visibility pass when one is requested. It animates only while CanceUpdate is false.
    /// </summary>
    void Update()
    {
        if (PanelScrollBar == null)
        {
            CrearPanelScrollBar();
        }
        if (ForzarUpdateElementosVisibles)
        {
            StartCoroutine(UpdateVisibilidadElementosAsync());
            ForzarUpdateElementosVisibles = false;
        }
        if (CanceUpdate) return;

        if (Vertical)
        {
            UpdateVertical();

        }
        else
        {
            UpdateHorizontal();
        }
        // After three notches VecesOnScroll is 3, so with a drain of 0.02 the animation is cut
        // after about 150 frames unless another stop fires first. On timeout the counter reloads
        // VecesScrollInit, and only horizontal mode also zeroes Velocidad here.
        VecesOnScroll = VecesOnScroll - VecesOnScrollResta;
        if (VecesOnScroll < 0)
        {
            if (!Vertical)
            {
                Velocidad = 0;
            }
            VecesOnScroll = VecesScrollInit;
            CanceUpdate = true;
        }
        PosicionActual = Content.anchoredPosition;
        // Mouse movement whose squared magnitude reaches MouseDeltaStopScroll stops the animation;
        // with 0.1 that is a move of about 0.32 units.
        if (InputPTW.MouseDelta.sqrMagnitude >= MouseDeltaStopScroll)
        {
            CanceUpdate = true;
            Velocidad = 0;
            VecesOnScroll = 0;
        }
    }
    /// <summary>
    /// Defers the visibility pass to the end of the current frame.
    /// </summary>
    IEnumerator UpdateVisibilidadElementosAsync()
    {

        yield return new WaitForEndOfFrame();
        UpdateVisibilidadElementos();
    }
    /// <summary>
    /// Leaving the pointer area stops any running wheel animation.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        CancelScroll();
    }
    /// <summary>
    /// Stops the animation and rearms VecesOnScroll at VecesScrollInit, so the next notch uses
    /// VecesScrollInit * 0.5 as its multiplier instead of zero.
    /// </summary>
    public void CancelScroll()
    {
        Velocidad = 0;
        VecesOnScroll = VecesScrollInit;
        CanceUpdate = true;
    }

    /// <summary>
    /// Rebuilds the paginator from XML with the given selected index, then resizes Content and
    /// jumps to its start. In the layout-group case, both are skipped when the child count is
    /// unchanged.
    /// </summary>
    public void PaginadorFromXML(string xml,int IndexSeleccionado)
    {
        Paginador.FromXML(xml,this, IndexSeleccionado);
        UpdateContentSize(true);
    }
    /// <summary>
    /// Keeps the currently active page selected.
    /// </summary>
    public void PaginadorFromXML(string xml)
    {
        PaginadorFromXML(xml, PaginaActiva);
    }
}
