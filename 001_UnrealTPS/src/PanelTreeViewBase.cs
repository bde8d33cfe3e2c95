/*
 * Connects a TreeView control to a hierarchy of ItemDataTreeviewBase records: root items live in
 * ItemsData and each item's children in its Hijos list. Awake subscribes handlers to the tree's
 * events, and several of them end in empty virtual hooks (OnSelectionItems, OnDesSelectionItems,
 * OnPreguntarItemDelete, OnRenameEnd, OnItemExpanding) that subclasses override to add behaviour.
 * Searching flattens the hierarchy, keeps the items whose name contains the search text, shows
 * that flat list with dragging disabled, and cancelling the filter puts ItemsData and the saved
 * drag setting back. Loading and searching cover the panel with an overlay and drive a progress
 * slider while the tree refills. Selection from code goes through SeleccionarItemEnTreeView, which
 * expands the path to the item, holds the tree's CancelSelectionChange flag during the change, and
 * then scrolls with JumpTo.
 */
using Battlehub.UIControlsPTW;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class PanelTreeViewBase : MonoBehaviour
{
    // caus sirve para solo pasar por eventOnSelection, los clic, no seleciones por codigo
    public bool Cancel_OnSelectionChanged;

    public bool OnItemCollapsePTW_Cancel;

    /// <summary>
    /// Overlay shown by CargarDatos and BuscarClick and hidden once the tree stops reporting
    /// ReLLenandoDatos.
    /// </summary>
    public GameObject TaparTodo;
    /// <summary>
    /// Its scale changes during a search: maxValue is first the number of flattened items, counted
    /// up one per item, and then 1 while it mirrors the tree's fractional Progreso.
    /// </summary>
    public Slider Progreso;
    public InputField Buscar;
    /// <summary>
    /// -1 means no limit in DameItemsLineal; otherwise the count is checked before each add with
    /// '&gt;', so up to ItemMaximosBusqueda + 1 items are kept (10 gives 11).
    /// </summary>
    public int ItemMaximosBusqueda = -1;
    /// <summary>
    /// Refilled with the previous selection in OnSelectionChanged when the event carries old items;
    /// ClearTreeView empties it.
    /// </summary>
    public List<ItemDataTreeviewBase> AntiguosSeleccionados = new List<ItemDataTreeviewBase>();
    public TreeView Treeview;

    public GameObject PadreDeshabilitado;

    /// <summary>
    /// True while the tree shows the search results; BuscarClick saves CanDrag only when this is
    /// still false, so a second search can't overwrite the saved value with the false set by the
    /// first.
    /// </summary>
    [SerializeField]
    public bool FiltroActivo;
    /// <summary>
    /// Drag setting from before filtering; CancelFiltro restores it.
    /// </summary>
    bool CandragSinFiltro;
    /// <summary>
    /// Re-entry guard: true while BuscarClick runs, and briefly while CancelFiltro clears
    /// Buscar.text, so a Buscar_click reached in either window does nothing.
    /// </summary>
    bool CancelBuscar;
    /// <summary>
    /// Last selection array seen by OnSelectionChanged, compared element by element to spot
    /// repeated events; SeleccionarItemEnTreeView presets it so the event for an item it selects
    /// counts as a repeat.
    /// </summary>
    object[] NewItems;

    /// <summary>
    /// Root items; read by the unfiltered tree, DameItemsLineal, SelectByID and ItemsDataRemove.
    /// </summary>
    public List<ItemDataTreeviewBase> ItemsData = new List<ItemDataTreeviewBase>();
    [HideInInspector]
    public List<ItemDataTreeviewBase> ItemsDataLineal = new List<ItemDataTreeviewBase>();
    [HideInInspector]
    public List<ItemDataTreeviewBase> ItemsDataListaFiltro = new List<ItemDataTreeviewBase>();
    public bool CanDrag
    {
        get { return Treeview.CanDrag; }
        set { Treeview.CanDrag = value; }
    }

    [HideInInspector]
    public bool ArrastrandoElemento;

    public bool CancelPreguntarSiDestruir;
    public bool From_OnSelectionItemEvent;

    /// <summary>
    /// Treeview must be assigned before Awake runs, since every line here dereferences it; the tree
    /// also receives a back-reference to this panel.
    /// </summary>
    public virtual void Awake()
    {
        //estos eventso se subrayan cuando llega el event sender que es null
        Treeview.ItemDataBinding += OnItemDataBinding;
        Treeview.SelectionChanged += OnSelectionChanged;
        Treeview.ItemsRemoved += OnItemsRemoved;
        Treeview.ItemExpanding += OnItemExpanding;
        Treeview.ItemColapsePTW += OnItemCollapsePTW;
        Treeview.ItemBeginDrag += OnItemBeginDrag;
        Treeview.ItemDrop += OnItemDrop;
        Treeview.ItemEndDrag += OnItemEndDrag;
        Treeview.ItemBeforeDropAndBeforeEndDrag += OnBeforeDropAndEndDrag;
        Treeview.Preguntar_ItemDeletePTW += OnPreguntarItemDelete;
        Treeview.PanelTreeViewBase = this;
        Treeview.Rename_EndEvent += OnRenameEnd;

        Treeview.DropElementPTW_CancelEvent += OnDropElementPTW_CancelEvent;
    }

    /// <summary>
    /// Maps the dragged containers to their data items and asks OnDropCancel; a true result tells
    /// the tree not to perform the drop. With the base OnDropCancel the drop is refused exactly
    /// when SobreTipoDistinto is true.
    /// </summary>
    public bool OnDropElementPTW_CancelEvent(ItemContainer[] dragItems, ItemContainer dropTarget, ItemDropAction action, bool SobreTipoDistinto)
    {
        List<ItemDataTreeviewBase> ItemsDras = new List<ItemDataTreeviewBase>();
        for (int i = 0; i < dragItems.Length; i++)
        {
            ItemsDras.Add(dragItems[i].ItemTreeViewBase.Dataitem);
        }

        if (OnDropCancel(ItemsDras, dropTarget.ItemTreeViewBase.Dataitem, action, SobreTipoDistinto))
        {
            return true;//no hace drop
        }
        dragItems = null;
        List<ItemContainer> Nuevos = new List<ItemContainer>();
        for (int i = 0; i < ItemsDras.Count; i++)
        {
            Nuevos.Add(ItemsDras[i].TreeViewItem);
        }

        dragItems = Nuevos.ToArray();
        return false;
    }

    /// <summary>
    /// Returning true cancels the drop. The base version clears the drag flag and refuses only
    /// drops over a different type; overrides can add their own rules.
    /// </summary>
    public virtual bool OnDropCancel(List<ItemDataTreeviewBase> DragItems, ItemDataTreeviewBase dropTarget, ItemDropAction action, bool SobreTipoDistinto)
    {
        ArrastrandoElemento = false;
        return SobreTipoDistinto;
    }

    /// <summary>
    /// The tree gets the child through AddChild; only with a non-null parent is the child also
    /// appended to padre.Hijos and the parent row expanded, so ItemsData isn't touched here for a
    /// root item.
    /// </summary>
    public void AddElemento(ItemDataTreeviewBase padre, ItemDataTreeviewBase hijo)
    {
        Treeview.AddChild(padre, hijo);
        if (padre != null)
        {
            ItemsDataAddLastChild(padre, hijo);
            padre.TreeViewItem.IsExpanded = true;
        }
    }

    void ItemsDataAddLastChild(ItemDataTreeviewBase padre, ItemDataTreeviewBase hijo)
    {
        padre.Hijos.Add(hijo);
    }

    public virtual void OnRenameEnd(ItemDataTreeviewBase Data)
    {

    }

    /// <summary>
    /// Picks what a delete request applies to: the tree's selection when it has any, otherwise its
    /// SeleccionadosenEscena list. The base hook it calls does nothing, so items are removed only
    /// when an override calls RemoveItems.
    /// </summary>
    public void OnPreguntarItemDelete(object sender, EventArgs e)
    {
        List<ItemDataTreeviewBase> Seleccionados;
        TreeView treeView = (TreeView)sender;
        if (treeView.SelectedItems == null || treeView.SelectedItemsCount == 0)
        {
            Seleccionados = treeView.SeleccionadosenEscena;
        }
        else
        {
            Seleccionados = treeView.SelectedItems.OfType<ItemDataTreeviewBase>().ToList();
        }

        OnPreguntarItemDelete(Seleccionados);

    }

    public virtual void OnPreguntarItemDelete(List<ItemDataTreeviewBase> Seleccionados)
    {

    }

    /// <summary>
    /// In the first pass each removable item is collapsed if open, removed from wherever it sits in
    /// the ItemsData hierarchy, has its parent's lines updated while its container still exists,
    /// and is then removed from the tree; its parent's CanExpand is recomputed from TieneHijos.
    /// </summary>
    public void RemoveItems(List<ItemDataTreeviewBase> Seleccionados)
    {
        for (int i = 0; i < Seleccionados.Count; i++)
        {
            // Items with CanRemove false are skipped for removal, and they are not reported
            // below as removed.
            if (Seleccionados[i].CanRemove)
            {
                if (Seleccionados[i].TreeViewItem.IsExpanded)
                {
                    Treeview.Collapse(Seleccionados[i].TreeViewItem);
                }
                ItemsDataRemove(Seleccionados[i], ItemsData);

                Treeview.UpdateLineaParentBeforeDelete(Seleccionados[i].TreeViewItem);
                Treeview.Remove(Seleccionados[i]);

                //** quiza innecesario
                if (Seleccionados[i].Padre != null)
                {
                    Seleccionados[i].Padre.TreeViewItem.CanExpand = Seleccionados[i].Padre.TieneHijos;
                }
            }



        }


        // In the second pass each removable item is listed followed by its descendants from
        // DameHijosLineal(true), so A with children B and C gives A, B, C.
        List<ItemDataTreeviewBase> EliminadosLinealConFamilia = new List<ItemDataTreeviewBase>();
        for (int i = 0; i < Seleccionados.Count; i++)
        {
            if (!Seleccionados[i].CanRemove)
            {
                continue;
            }
            EliminadosLinealConFamilia.Add(Seleccionados[i]);

            List<ItemDataTreeviewBase> Hijos = Seleccionados[i].DameHijosLineal(true);
            for (int j = 0; j < Hijos.Count; j++)
            {
                EliminadosLinealConFamilia.Add(Hijos[j]);
            }
        }

        // The first list is passed as received, including items with CanRemove false; only the
        // second is limited to removed items and their families.
        OnElementosEliminados(Seleccionados, EliminadosLinealConFamilia);
    }

    /// <summary>
    /// The base clears the tree's scene selection; an override that skips the base call leaves that
    /// list as it was.
    /// </summary>
    public virtual void OnElementosEliminados(List<ItemDataTreeviewBase> Seleccionados, List<ItemDataTreeviewBase> EliminadosLinealIncluyeFamilia)
    {
        Treeview.SeleccionadosenEscena.Clear();
    }

    public virtual void OnAddElemento(ItemDataTreeviewBase Padre)
    {

    }

    /// <summary>
    /// Depth-first search: the item is removed from this list if present, otherwise each entry's
    /// Hijos is searched in turn. Only the first occurrence is removed and true is returned as soon
    /// as it is found.
    /// </summary>
    bool ItemsDataRemove(ItemDataTreeviewBase itemDataTreeviewBase, List<ItemDataTreeviewBase> ListaItems)
    {

        if (ListaItems.Remove(itemDataTreeviewBase))
        {
            //objeto eliminado
            return true;
        }
        else
        {
            for (int i = 0; i < ListaItems.Count; i++)
            {
                if (ItemsDataRemove(itemDataTreeviewBase, ListaItems[i].Hijos))
                {
                    return true;
                }

            }

            //El objeto no estaba en este ramal
            return false;
        }

    }

    private void OnBeforeDropAndEndDrag(object sender, ItemDragArgs e)
    {

    }

    public virtual void Show()
    {


    }

    public virtual void OnItemEndDrag(object sender, ItemDragArgs e)
    {
        ArrastrandoElemento = false;
    }

    /// <summary>
    /// Assigning Items makes the tree refill; the loop then copies the tree's 0..1 progress into
    /// the slider once a frame until ReLLenandoDatos clears. Must run through StartCoroutine.
    /// </summary>
    public virtual IEnumerator CargarDatos(bool SeleccionarPirmerDirectorio)
    {

        TaparTodo.SetActive(true);
        Treeview.Items = ItemsData;

        Progreso.value = 0;

        Progreso.maxValue = 1;

        while (Treeview.ReLLenandoDatos)
        {
            Progreso.value = Treeview.Progreso;
            yield return new WaitForEndOfFrame();
        }


        TaparTodo.SetActive(false);
        if (SeleccionarPirmerDirectorio)
        {
            Treeview.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Ignores drops with no target, or whose target can't be used as an ItemContainer. After
    /// reparenting, it rebuilds the tree's item and container lists from the rows as they now sit
    /// in the hierarchy.
    /// </summary>
    public virtual void OnItemDrop(object sender, ItemDropArgs e)
    {

        ArrastrandoElemento = false;
        if (e.DropTarget == null)
        {
            return;
        }

        ItemTreeViewBase itemTreeViewBase = null;
        ItemDataTreeviewBase Padreviejo = null;
        ItemDataTreeviewBase ItemViejo = null;
        Transform ItemTarget;

        try
        {
            // A DropTarget that isn't an ItemContainer throws on the cast, and the drop is dropped
            // silently.
            ItemTarget = ((ItemContainer)e.DropTarget).GetComponent<Transform>();
        }
        catch (Exception)
        {
            return;
        }


        if (ItemTarget == null)
        {
            return;
        }


        switch (e.Action)
        {
            // Each dragged item becomes a child of the target; dropping an item on itself only
            // logs a warning.
            case ItemDropAction.SetLastChild:
                ItemTreeViewBase TIB = ItemTarget.GetComponent<ItemTreeViewBase>();
                if (TIB == null)
                {
                    return;
                }
                for (int i = 0; i < e.DragItems.Length; i++)
                {
                    Transform ItemSource = ((ItemContainer)(e.DragItems[i])).GetComponent<Transform>();
                    itemTreeViewBase = ItemSource.GetComponent<ItemTreeViewBase>();
                    if (itemTreeViewBase != null)
                    {
                        if (TIB.Dataitem != itemTreeViewBase.Dataitem)
                        {
                            Padreviejo = itemTreeViewBase.Dataitem.Padre;
                            ItemViejo = itemTreeViewBase.Dataitem;
                            itemTreeViewBase.SetPadre(TIB.Dataitem, 0, TIB.Dataitem, false, true);
                            // Each moved row is placed at the target's sibling index + 1, directly
                            // under the target. With the target at 4, A goes to 5, then B goes to
                            // 5 and pushes A to 6, so several dragged rows end in reverse order.
                            ItemSource.SetSiblingIndex(ItemTarget.GetSiblingIndex() + 1);


                            OnPadreCambiado(ItemViejo, Padreviejo);
                        }
                        else
                        {
                            DebugPTW.LogWarning("Intentanto hacer padre al mismo elemento (referencia circular)");
                        }

                    }
                }
                break;
            case ItemDropAction.SetPrevSibling:

                // Visits dragged items from last to first; if each call inserts just before the
                // target, C, then B, then A leaves A B C T in their original order.
                for (int i = e.DragItems.Length - 1; i >= 0; i--)
                {
                    ItemTreeViewBase TIBp = ((TreeViewItem)e.DragItems[i]).GetComponent<Transform>().GetComponent<ItemTreeViewBase>();
                    ItemTarget.GetSiblingIndex();
                    if (TIBp != null)
                    {
                        // The try is per item, so one failing item is logged and the rest are
                        // still moved.
                        try
                        {
                            ItemTreeViewBase TIBDestino = ((TreeViewItem)e.DropTarget).GetComponent<ItemTreeViewBase>();
                            Padreviejo = TIBp.Dataitem.Padre;
                            ItemViejo = TIBp.Dataitem;
                            if (TIBDestino.Dataitem != TIBp.Dataitem)
                            {
                                // The new parent is the target's own parent, which turns the item
                                // into the target's sibling.
                                TIBp.SetPadre(TIBDestino.Dataitem.Padre, -1, TIBDestino.Dataitem, true, false);
                                OnPadreCambiado(ItemViejo, Padreviejo);
                            }
                            else
                            {
                                DebugPTW.LogWarning("Intentanto hacer padre al mismo elemento (referencia circular)");
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugPTW.LogError("Error Drop:" + ex.Message);
                        }
                    }
                }
                break;
            case ItemDropAction.SetNextSibling:
                for (int i = 0; i < e.DragItems.Length; i++)
                {
                    itemTreeViewBase = ((TreeViewItem)e.DragItems[i]).GetComponent<Transform>().GetComponent<ItemTreeViewBase>();
                    if (itemTreeViewBase != null)
                    {
                        try
                        {
                            ItemTreeViewBase TIBDestino = ((TreeViewItem)e.DropTarget).GetComponent<ItemTreeViewBase>();
                            Padreviejo = itemTreeViewBase.Dataitem.Padre;
                            ItemViejo = itemTreeViewBase.Dataitem;
                            if (TIBDestino.Dataitem != itemTreeViewBase.Dataitem)
                            {
                                itemTreeViewBase.SetPadre(TIBDestino.Dataitem.Padre, -1, TIBDestino.Dataitem, false, false);
                                OnPadreCambiado(ItemViejo, Padreviejo);
                            }
                            else
                            {
                                DebugPTW.LogWarning("Intentanto hacer padre al mismo elemento (referencia circular)");
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugPTW.LogError("Error Drop:" + ex.Message);
                        }

                    }


                }
                break;
            case ItemDropAction.None:
                break;
            default:
                break;
        }


        //Actualizar datos
        List<ItemContainer> Hijos = GetComponentsInChildren<ItemContainer>().ToList();

        List<ItemDataTreeviewBase> Datos = new List<ItemDataTreeviewBase>();
        for (int i = 0; i < Hijos.Count; i++)
        {
            ItemTreeViewBase ITVB = Hijos[i].GetComponent<ItemTreeViewBase>();
            ITVB.UpdateNombre();
            Datos.Add(ITVB.Dataitem);
        }
        Treeview.RecontruirItems(Datos);
        Treeview.RecontruirListaItemsContainers(Hijos);
    }

    /// <summary>
    /// Refreshes the hierarchy lines of the old parent, when it still has a container, and of the
    /// new one. Expects ItemPadreCambiado.Padre and its TreeViewItem to be set.
    /// </summary>
    public virtual void OnPadreCambiado(ItemDataTreeviewBase ItemPadreCambiado, ItemDataTreeviewBase PadreAntiguo)
    {
        // actualizamos al padre viejo y nuevo
        if (PadreAntiguo != null && PadreAntiguo.TreeViewItem != null)
        {
            PadreAntiguo.TreeViewItem.UpdateLineaParent();
        }
        ItemPadreCambiado.Padre.TreeViewItem.UpdateLineaParent();
    }

    public void SetSize(Vector2 Size)
    {
        // sizeDelta is a true size only when the anchors are not stretched; with stretched anchors
        // it offsets from the parent's size.
        gameObject.GetComponent<RectTransform>().sizeDelta = Size;
    }

    /// <summary>
    /// Reopens a branch from the data flags: only when the parent's data is expanded, each child
    /// whose data IsExpanded and has a container is opened and recursed into. With A open, B open
    /// and C closed, B is opened and visited while C is left alone; the line update runs for each
    /// visited node after its children.
    /// </summary>
    internal void ExPandirRamal(TreeViewItem treeViewItem, bool UpdateLineaParent)
    {
        ItemDataTreeviewBase datapadre = (ItemDataTreeviewBase)treeViewItem.Item;
        if (datapadre != null && datapadre.IsExpanded)
        {
            for (int i = 0; i < datapadre.Hijos.Count; i++)
            {
                if (datapadre.Hijos[i].IsExpanded)
                {
                    TreeViewItem treeViewItemHijo = datapadre.Hijos[i].TreeViewItem;
                    // A child without a container isn't expanded and isn't recursed into.
                    if (treeViewItemHijo)
                    {
                        treeViewItemHijo.IsExpanded = true;
                        ExPandirRamal(treeViewItemHijo, UpdateLineaParent);
                    }
                }
            }

            if (UpdateLineaParent)
            {
                Treeview.UpdateLineaParent(treeViewItem, true);
            }

        }

    }

    /// <summary>
    /// With DelListas false the data lists survive, which lets search and CancelFiltro swap what
    /// the tree shows without losing ItemsData.
    /// </summary>
    public virtual void ClearTreeView(bool DelListas)
    {
        Treeview.Clear();
        AntiguosSeleccionados.Clear();
        if (DelListas)
        {
            ItemsData.Clear();
            ItemsDataLineal.Clear();
            ItemsDataListaFiltro.Clear();
        }


    }

    public virtual void Buscar_click()
    {
        if (CancelBuscar == false)
        {
            StartCoroutine(BuscarClick());
        }
    }

    /// <summary>
    /// An empty search box cancels the filter instead of searching.
    /// </summary>
    IEnumerator BuscarClick()
    {
        if (CancelBuscar == false)
        {
            if (Buscar.text != "")
            {
                CancelBuscar = true;
                TaparTodo.SetActive(true);
                Progreso.value = 0;

                ItemsDataLineal = DameItemsLineal(); // por si se modifica el otro arbol 
                // One frame passes so the overlay is drawn before the tree is cleared and filled
                // again.
                yield return new WaitForEndOfFrame();
                ClearTreeView(false);
                if (FiltroActivo == false)
                {
                    CandragSinFiltro = Treeview.CanDrag;
                }
                FiltroActivo = true;
                Treeview.CanDrag = false;
                Progreso.maxValue = ItemsDataLineal.Count;

                // Matching is case-insensitive substring search on Nombre, done by lowering both
                // sides.
                string Buscartext = Buscar.text.ToLower();

                ItemsDataListaFiltro.Clear();
                for (int i = 0; i < ItemsDataLineal.Count; i++)
                {
                    if (ItemsDataLineal[i].Nombre.ToLower().IndexOf(Buscartext) != -1)
                    {
                        ItemsDataListaFiltro.Add(ItemsDataLineal[i]);
                    }
                    Progreso.value++;
                    // Yields at i = 0, 50, 100, …, so 120 items give three frame breaks in which
                    // the slider can redraw.
                    if (i % 50 == 0)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }

                Treeview.Items = ItemsDataListaFiltro;
                // Scrolls the content back to the top for the new list.
                Treeview.Content.anchoredPosition = new Vector2(Treeview.Content.anchoredPosition.x, 0);
                Treeview.UpdateMaxIndent();





                Progreso.maxValue = 1;

                while (Treeview.ReLLenandoDatos)
                {
                    yield return new WaitForEndOfFrame();
                    Progreso.value = Treeview.Progreso;
                }

                TaparTodo.SetActive(false);
                CancelBuscar = false;

            }
            else
            {
                CancelFiltro_Click();
            }
        }
        // This final frame wait runs on every path, including the filter cancel.
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Concatenates each root's ListaLineal in root order; the limit check sits in the inner loop,
    /// so once it is exceeded every later root adds nothing.
    /// </summary>
    public virtual List<ItemDataTreeviewBase> DameItemsLineal()
    {
        List<ItemDataTreeviewBase> Lineal = new List<ItemDataTreeviewBase>();
        for (int i = 0; i < ItemsData.Count; i++)
        {
            List<ItemDataTreeviewBase> Listatemp = ItemsData[i].ListaLineal();
            for (int j = 0; j < Listatemp.Count; j++)
            {
                if (ItemMaximosBusqueda != -1)
                {
                    if (Lineal.Count > ItemMaximosBusqueda)
                    {
                        break;
                    }
                }
                Lineal.Add(Listatemp[j]);
            }
        }
        return Lineal;
    }

    public virtual void CancelFiltro_Click()
    {
        CancelFiltro();
    }

    /// <summary>
    /// Remembers the selected item, rebuilds the unfiltered tree, and reselects that item through
    /// the five-argument overload: it is marked, previous selections are cleared, no select event
    /// is fired, and the item is scrolled into view.
    /// </summary>
    void CancelFiltro()
    {
        ItemDataTreeviewBase itemDataSelected = null;
        if (Treeview.SelectedItem != null)
        {
            itemDataSelected = (ItemDataTreeviewBase)Treeview.SelectedItem;
        }

        ClearTreeView(false);

        FiltroActivo = false;
        Treeview.Items = ItemsData;
        Treeview.CanDrag = CandragSinFiltro;
        Treeview.Content.anchoredPosition = new Vector2(Treeview.Content.anchoredPosition.x, 0);

        if (itemDataSelected != null)
        {
            SeleccionarItemEnTreeView(itemDataSelected, true, false, false, true);
        }

        CancelBuscar = true;
        Buscar.text = "";
        CancelBuscar = false;
    }

    /// <summary>
    /// Every dragged row is collapsed before it moves.
    /// </summary>
    public virtual void OnItemBeginDrag(object sender, ItemDragArgs e)
    {

        ArrastrandoElemento = true;
        foreach (var item in e.TreeViewItem)
        {
            ((TreeViewItem)item).IsExpanded = false;
        }

    }

    public virtual void OnItemCollapsePTW(object sender, ItemExpandingArgs e)
    {

    }

    /// <summary>
    /// Feeds the tree the data item's Hijos list as the children to show. With InvertirOrden the
    /// list is sorted in place, so the new order stays in the data.
    /// </summary>
    public void OnItemExpanding(object sender, ItemExpandingArgs e)
    {

        TreeViewItem viewItem = (TreeViewItem)e.Item;
        ItemDataTreeviewBase parent = (ItemDataTreeviewBase)viewItem.Item;
        if (Treeview.InvertirOrden)
        {
            parent.Hijos.Sort();
        }
        e.Children = parent.Hijos;

        OnItemExpanding(parent, viewItem);

    }

    public virtual void OnItemExpanding(ItemDataTreeviewBase Data, TreeViewItem TreeViewItem)
    {
    }

    public virtual void OnItemsRemoved(object sender, ItemsRemovedArgs e)
    {

    }


    /// <summary>
    /// Empty new selections are ignored. A selection equal to the previous one, like the repeated
    /// events of a double click, skips the deselect hook and reaches OnSelectionItems with
    /// DobleLlamada true: [X] after [Y] reports Y deselected, then X with false, and a repeat [X]
    /// reports only X with true.
    /// </summary>
    public virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (e.NewItems.Length == 0)
        {
            return;
        }

        //El doble click llama a estos eventos varias veces, vemos cuales son iguales a la anterior y se desechan menos la ultima
        //en algunos casos no disapr el primero
        bool EsIgualQueAnt = false;

        if (NewItems != null && NewItems.Length == e.NewItems.Length)
        {
            EsIgualQueAnt = true;
            for (int i = 0; i < NewItems.Length; i++)
            {
                if (NewItems[i] != e.NewItems[i])
                {
                    EsIgualQueAnt = false;
                    break;
                }
            }
        }
        NewItems = e.NewItems;

        List<ItemDataTreeviewBase> NuevosSeleccionados = new List<ItemDataTreeviewBase>(); ;
        for (int i = 0; i < e.NewItems.Length; i++)
        {
            NuevosSeleccionados.Add((ItemDataTreeviewBase)e.NewItems[i]);
        }

        if (NewItems == null || EsIgualQueAnt == false)
        {
            if (e.OldItems.Length != 0)
            {
                AntiguosSeleccionados.Clear();
                for (int i = 0; i < e.OldItems.Length; i++)
                {
                    AntiguosSeleccionados.Add((ItemDataTreeviewBase)e.OldItems[i]);
                }
                OnDesSelectionItems(AntiguosSeleccionados);


            }
            OnSelectionItems(NuevosSeleccionados, EsIgualQueAnt);


        }
        else
        {
            OnSelectionItems(NuevosSeleccionados, EsIgualQueAnt);
        }
    }

    public virtual void OnSelectionItems(List<ItemDataTreeviewBase> NuevosSeleccionados, bool DobleLlamada)
    {

    }

    public virtual void OnDesSelectionItems(List<ItemDataTreeviewBase> ElementosDesseleccionados)
    {

    }

    /// <summary>
    /// Removes handlers added in Awake so the tree doesn't call into a destroyed panel.
    /// </summary>
    public virtual void OnDestroy()
    {
        Treeview.ItemDataBinding -= OnItemDataBinding;
        Treeview.SelectionChanged -= OnSelectionChanged;
        Treeview.ItemsRemoved -= OnItemsRemoved;
        Treeview.ItemExpanding -= OnItemExpanding;
        Treeview.ItemColapsePTW -= OnItemCollapsePTW;
        Treeview.ItemBeginDrag -= OnItemBeginDrag;
        Treeview.ItemDrop -= OnItemDrop;
        Treeview.ItemEndDrag -= OnItemEndDrag;

    }

    /// <summary>
    /// e.Item must be an ItemDataTreeviewBase. CanExpand is only ever set to true here, when the
    /// data is expanded and has children; otherwise it is left as it was.
    /// </summary>
    public virtual void OnItemDataBinding(object sender, TreeViewItemDataBindingArgs e)
    {
        ItemDataTreeviewBase data = e.Item as ItemDataTreeviewBase;
        TreeViewItem treeViewItem = e.ItemPresenter.GetComponent<TreeViewItem>();
        treeViewItem.CanDrag = data.CanDrag;
        if (data.IsExpanded)
        {
            if (data.TieneHijos)
            {
                treeViewItem.CanExpand = true;
            }
        }
    }

    /// <summary>
    /// Looks first among the current containers; if the item isn't shown, each root is opened in
    /// turn and searched with EncontrarItem, and its expansion is put back when the item isn't
    /// under it. Cancel_OnSelectionChanged is true for the duration.
    /// </summary>
    public virtual TreeViewItem SeleccionarItemEnTreeView_old(ItemDataTreeviewBase ItemData, bool MarcarenJerarquia = true)
    {
        TreeViewItem TempItem = null;
        Cancel_OnSelectionChanged = true;

        List<TreeViewItem> treeViewItems = new List<TreeViewItem>();
        for (int i = 0; i < Treeview.ItemsCount; i++)
        {
            treeViewItems.Add(Treeview.GetItemContainer(i).GetComponent<TreeViewItem>());
        }

        bool EncontrandoItem = false;
        List<ItemContainer> LItemContainers = Treeview.m_itemContainers;
        float Max = LItemContainers.Count;
        float i2 = 1;
        for (int i = 0; i < Max; i++)
        {
            if (LItemContainers[i].GetComponent<ItemTreeViewBase>().Dataitem == ItemData)
            {
                EncontrandoItem = true;
                TempItem = LItemContainers[i].gameObject.GetComponent<TreeViewItem>();
                if (MarcarenJerarquia == false)
                {
                    break;
                }
                TempItem.IsSelected = true;
                StartCoroutine(JumpTo(ItemData));
                break;
            }
            i2++;
        }

        if (EncontrandoItem == false)
        {
            for (int i = 0; i < treeViewItems.Count; i++)
            {
                bool rootExpanded = treeViewItems[i].IsExpanded;
                if (!rootExpanded)
                {
                    treeViewItems[i].IsExpanded = true;
                }

                EncontrandoItem = EncontrarItem(treeViewItems[i], ItemData, out TempItem, MarcarenJerarquia);
                if (EncontrandoItem)
                {
                    break;
                }

                treeViewItems[i].IsExpanded = rootExpanded;
            }
        }
        Cancel_OnSelectionChanged = false;
        return TempItem;


    }

    /// <summary>
    /// Expands every node on the path from DameRuta, passing true for ancestors and false for the
    /// item itself, and keeps the last returned row. CancelSelectionChange is true during the work
    /// and is set to false at the end, not back to its earlier value.
    /// </summary>
    public virtual TreeViewItem SeleccionarItemEnTreeView(ItemDataTreeviewBase ItemData, bool saltar, bool MarcarenJerarquia, bool DispararEventoOnSelect, bool EditarNombre, bool deseleccionarAnteriores)
    {
        TreeViewItem TempItem = null;

        List<ItemDataTreeviewBase> Ruta = Treeview.DameRuta(ItemData);
        if (Ruta != null)
        {
            Treeview.CancelSelectionChange = true;


            for (int i = 0; i < Ruta.Count; i++)
            {
                TempItem = Treeview.Expand(Ruta[i], ((Ruta[i] == ItemData) == false));
            }
        }

        if (TempItem != null && MarcarenJerarquia)
        {

            if (deseleccionarAnteriores)
            {
                Treeview.DesseleccinarTodos(false);
            }

            // With the event wanted, IsSelectedBase selects normally. Otherwise the row's event
            // flag is turned off, NewItems is preset to this item so a SelectionChanged that still
            // arrives counts as a repeat, and the flag is turned back on.
            if (DispararEventoOnSelect)
            {
                TempItem.IsSelectedBase = true;
            }
            else
            {
                TempItem.DispararEventoOnSelect = DispararEventoOnSelect;
                NewItems = new object[1];
                NewItems[0] = ItemData;
                TempItem.IsSelected = true;
                TempItem.DispararEventoOnSelect = true;
            }

            if (EditarNombre)
            {
                TempItem.GetComponent<ItemTreeViewBase>().RenameItem(true);
            }

            if (saltar)
            {
                // Unity can't start a coroutine on an inactive GameObject, so the scroll is
                // skipped while the panel is hidden.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(JumpTo(TempItem.ItemTreeViewBase.Dataitem));
                }
            }

        }

        Treeview.CancelSelectionChange = false;
        return TempItem;
    }

    /// <summary>
    /// Convenience overload that always scrolls to the selected row.
    /// </summary>
    public virtual TreeViewItem SeleccionarItemEnTreeView(ItemDataTreeviewBase ItemData, bool MarcarenJerarquia = true, bool DispararEventoOnSelect = false, bool EditarNombre = false, bool deseleccionarAnteriores = true)
    {
        return SeleccionarItemEnTreeView(ItemData, true, MarcarenJerarquia, DispararEventoOnSelect, EditarNombre, deseleccionarAnteriores);
    }

    /// <summary>
    /// Depth-first over the row's child containers, opening each child while it is examined. A
    /// non-matching child is unmarked, deselected and returned to its previous expansion; the match
    /// is marked found and, with MarcarenJerarquia, selected and scrolled to. Recursive calls
    /// always pass true, and on a deeper match hijoEncontrado is replaced by this level's child, so
    /// the caller receives the ancestor row.
    /// </summary>
    bool EncontrarItem(TreeViewItem Item, ItemDataTreeviewBase ItemData, out TreeViewItem hijoEncontrado, bool MarcarenJerarquia = true)
    {
        if (!gameObject.activeInHierarchy)
        {
            hijoEncontrado = null;
            return false;
        }

        if (Item.HasChildren)
        {
            TreeViewItem TR = Item.FirstChild();

            bool rootExpanded = TR.IsExpanded;
            while (TR != null)
            {
                ItemDataTreeviewBase ItemDataTemp = TR.GetComponent<ItemTreeViewBase>().Dataitem;
                if (!rootExpanded)
                {
                    TR.IsExpanded = true;
                }

                if (ItemDataTemp != ItemData)
                {
                    if (TR.HasChildren)
                    {
                        if (EncontrarItem(TR, ItemData, out hijoEncontrado, true))
                        {
                            hijoEncontrado = TR;
                            return true;
                        }
                    }

                    TR.GetComponent<ItemTreeViewBase>().MarcarComoEncontrado(false);
                    TR.IsSelected = false;
                    TR.IsExpanded = rootExpanded;
                    TR = Item.NextChild(TR);
                    if (TR != null)
                    {
                        rootExpanded = TR.IsExpanded;
                        if (!rootExpanded)
                        {
                            TR.IsExpanded = true;
                        }
                    }
                    continue;
                }
                else
                {
                    TR.GetComponent<ItemTreeViewBase>().MarcarComoEncontrado(true);
                    if (MarcarenJerarquia)
                    {
                        TR.IsSelected = true;
                        if (gameObject.activeInHierarchy)
                        {
                            StartCoroutine(JumpTo(TR.GetComponent<ItemTreeViewBase>().Dataitem));
                        }
                    }
                    hijoEncontrado = TR;

                    return true;
                }
            }
            hijoEncontrado = null;
            return false;
        }
        hijoEncontrado = null;
        return false;
    }

    IEnumerator JumpTo(ItemDataTreeviewBase ItemData)
    {
        List<ItemContainer> LItemContainers = Treeview.m_itemContainers;
        float max = LItemContainers.Count;
        float I = 1;
        for (int i = 0; i < max; i++)
        {
            if (LItemContainers[i].ItemTreeViewBase.Dataitem == ItemData)
            {
                break;
            }
            I++;
        }


        Scrollbar V = Treeview.GetComponent<ScrollRect>().verticalScrollbar;
        float porcentaje = 1 - I / max;
        yield return new WaitForEndOfFrame();
        V.value = porcentaje > .95f ? 1 : porcentaje;
        yield return new WaitForEndOfFrame();
    }

    public virtual void SelectByID(string iD, bool DispararEventoOnSelect)
    {
        SelectenArbol(iD, ItemsData, DispararEventoOnSelect);
    }

    /// <summary>
    /// Pre-order search by ID; the first match is selected with previous selections cleared and no
    /// rename, and the search stops there.
    /// </summary>
    bool SelectenArbol(string iD, List<ItemDataTreeviewBase> ItemsData, bool DispararEventoOnSelect)
    {
        bool selec = false;
        for (int i = 0; i < ItemsData.Count; i++)
        {
            if (ItemsData[i].ID == iD)
            {
                SeleccionarItemEnTreeView(ItemsData[i], true, DispararEventoOnSelect, false, true);
                return true;
            }
            selec = SelectenArbol(iD, ItemsData[i].Hijos, DispararEventoOnSelect);
            if (selec == true)
            {
                break;
            }
        }

        return selec;
    }

    /// <summary>
    /// Applies the requested CancelSelectionChange only for this call and restores the previous
    /// value afterwards.
    /// </summary>
    public void DesseleccionarTodos(bool CancelSelectionChangeEvent)
    {
        bool antiguo = Treeview.CancelSelectionChange;
        Treeview.CancelSelectionChange = CancelSelectionChangeEvent;
        DesseleccionarTodos();
        Treeview.CancelSelectionChange = antiguo;

    }

    /// <summary>
    /// Clears IsSelected on every container under the tree, empties the scene selection list and
    /// nulls SelectedItems; it does nothing when Treeview is missing or destroyed.
    /// </summary>
    public void DesseleccionarTodos()
    {
        if (Treeview != null)
        {
            ItemContainer[] Treeviewitems = Treeview.GetComponentsInChildren<ItemContainer>();
            int Longuitud = Treeviewitems.Length;
            for (int i = 0; i < Longuitud; i++)
            {
                Treeviewitems[i].IsSelected = false;
            }
            Treeview.SeleccionadosenEscena.Clear();
            Treeview.SelectedItems = null;
        }
    }
}
