/*
 * Wraps a VirtualizingTreeView found among its children and binds it to a tree of DataItemBase
 * objects. The roots are held in m_dataItems, and the tree goes on through Padre and Hijos. Awake
 * finds the view and Start subscribes to its events, so the wrapper members need both to have run.
 * Filtering swaps the view's Items between the full root list and a filtered list. Renames coming
 * from item presenters pass through NombreModificado and are written into m_dataItems. Drops
 * re-parent items and then call UpdateZorder. Many handlers are virtual hooks left empty for
 * derived classes.
 */
using Battlehub.UIControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class VTreeViewPTWCore : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, searching inactive children too. Almost every member of this class goes
    /// through it.
    /// </summary>
    private VirtualizingTreeView TreeView;
    public TMP_InputField Filtrar;
    /// <summary>
    /// Root-level items of the full tree. The view is reset to this list when the filter text is
    /// empty, and OnItemsRemoved takes removed items out of it.
    /// </summary>
    public List<DataItemBase> m_dataItems;
    public delegate void FiltrarDelegado(string Texto);
    public delegate void ItemEndDragDelegado(object sender, ItemArgs e);
    public delegate void NombreModificiadoDelegado(string noombre, DataItemBase DataItem);

    public event ItemEndDragDelegado ItemEndDrag;

    public event FiltrarDelegado FiltrarPor;

    //Se ha cambiado el nombre a un elemento
    public event NombreModificiadoDelegado NombreModificado;

    public event EventHandler<ItemArgs> BeginDragButNotCanDrag;

    /// <summary>
    /// Set only while DesseleccionarTodos clears the selection, then restored to its earlier value.
    /// </summary>
    public bool CancelSelecctionChange;

    private bool _arrastrandoelemento;
    /// <summary>
    /// Reads true only while the drag flag is set and InputPTW.GetMouseButton(0) also returns true,
    /// so it reads false once that button check fails, even if no end-drag event arrived.
    /// </summary>
    public bool ArrastrandoElemento { get => _arrastrandoelemento && InputPTW.GetMouseButton(0); set => _arrastrandoelemento = value; }
    /// <summary>
    /// When true, Filtrar_Change does not run the filter.
    /// </summary>
    public bool CancelFiltrarChange;

    public UnityEngine.UI.Toggle RootFilter;

    public object TreeViewSelectedItem
    {
        get => TreeView.SelectedItem;
        set => TreeView.SelectedItem = value;
    }

    public IEnumerable TreeViewItems
    {
        get => TreeView.Items;
        set
        {
            // Null values and a missing view are ignored, so the current items stay in place.
            if (TreeView && value != null) TreeView.Items = value;
        }
    } 

    public void CollapseAll()
    {
        // A snapshot of the current Items, which is the filtered list while a filter is active.
        // Only those top-level entries are collapsed.
        List<object> objects = Itemslista;
        for (int i = 0, c = objects.Count; i < c; i++)
            TreeView.Collapse(objects[i]);
    }
        
    /// <summary>
    /// Every selected item with a parent has that parent collapsed. Only the parent found last is
    /// then selected and shown. For example, with A under P and B under Q selected, P and Q are
    /// both collapsed and Q is selected.
    /// </summary>
    public void CollapseParents()
    {
        List<DataItemBase> selecteds = Seleccionados;
        DataItemBase parent = null;
        if (selecteds != null)
        {
            for (int i = 0, c = selecteds.Count; i < c; i++)
            {
                if (selecteds[i].Padre != null)
                {
                    parent = selecteds[i].Padre;
                    TreeView.Collapse(parent); //si tiene varios elementos seleccionados sólamente se queda la ulitma
                }
            }
            if (parent != null) TreeView.SelectAndShow(parent,true);
        }
    }

    public IEnumerable TreeViewSelectedItems => TreeView.SelectedItems;

    public bool CanDrag
    {
        get => TreeView.CanDrag;
        set
        {
            if (TreeView)
                TreeView.CanDrag = value;
        }
    }

    /// <summary>
    /// Fresh lists on each read; OfType drops nulls, and Seleccionados also drops entries that are
    /// not DataItemBase.
    /// </summary>
    public List<object> Itemslista => TreeView.Items.OfType<object>().ToList();

    public int SeleccionadosCount => TreeView.SelectedItemsCount;

    public List<DataItemBase> Seleccionados => TreeView.SelectedItems.OfType<DataItemBase>().ToList();

    /// <summary>
    /// Cleared at the start of each FiltroChange.
    /// </summary>
    public List<DataItemBase> m_dataItemsFiltrados = new List<DataItemBase>();

    public void BuscarPorID_y_QuitarSeleccion(long ID)
    {
        TreeView.BuscarPorID_y_QuitarSeleccion(ID);
    }

    /// <summary>
    /// Bsúcar en todos los elementos el ID pasado y selecciona en el treeview
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="AddToSelecction"></param>
    public void TreeViewBuscarPorID(long ID, bool AddToSelecction, bool saltar)
    {
        TreeView.BuscarPorID(ID, AddToSelecction, saltar);
    }

    /// <summary>
    /// Bsúcar en todos los elementos el ID pasado y selecciona en el treeview
    /// </summary>
    /// <param name="ID"></param>
    public void TreeViewBuscarPorID(long ID)
    {
        TreeViewBuscarPorID(ID,false,true);
    }

    public void TreeViewBuscarPorNombre(string nombre, bool AddtoSelecction)
    {
        TreeView.BuscarPorNombre(nombre, AddtoSelecction);
    }

    /// <summary>
    /// Checks the whole given level first, then searches each child list depth-first in order. It
    /// returns the first item with that ID, or null when none matches.
    /// </summary>
    public DataItemBase DameItemdatabyID(long ID, List<DataItemBase> elementos)
    {

        DataItemBase searchItemDatabase = elementos.Find(e => e.ID == ID);

        if (searchItemDatabase != null) return searchItemDatabase;

        for (int i = 0, c = elementos.Count; i < c; i++)
        {
            if (elementos[i].ChildrenCount > 0)
            {
                searchItemDatabase = DameItemdatabyID(ID, elementos[i].Hijos);
                if (searchItemDatabase != null) return searchItemDatabase;
            }
        }
        return null;

    }
    private void ExpandDescendenciaCoincide(DataItemBase elemento)
    {
    }

    public void Filtrar_Change()
    {
        if (!CancelFiltrarChange)
            FiltroChange(Filtrar.text);
    }

    /// <summary>
    /// FiltrarPor is told the text before the view changes. Non-empty text shows the result of
    /// FiltrarPorNombreNew over the full roots, using the RootFilter toggle, and expands each
    /// result through Padre and Hijos. Empty text brings back the full roots.
    /// </summary>
    public virtual void FiltroChange(string filtro)
    {
        FiltrarPor?.Invoke(Filtrar.text);
        m_dataItemsFiltrados.Clear();
        if (Filtrar.text != "")
        {
            List<DataItemBase> Filtrados = TreeView.FiltrarPorNombreNew(m_dataItems, Filtrar.text, RootFilter.isOn);
            TreeViewItems = Filtrados;

            for (int i = 0, c = Filtrados.Count; i < c; i++)
            {
                TreeView.ExpandAll(Filtrados[i], item => item.Padre, item => item.Hijos);
            }
        }
        else
        {
            // The selected items are captured before Items is swapped. Each one is then found
            // again by ID and added back to the selection.
            if (TreeView.SelectedItems != null)
            {
                List<DataItemBase> Items = TreeView.SelectedItems.OfType<DataItemBase>().ToList();
                TreeViewItems = m_dataItems;
                if (Items != null)
                {
                    for (int i = 0, c = Items.Count; i < c; i++)
                    {
                        TreeView.BuscarPorID(Items[i].ID, true, true);
                    }
                }
            }
            else
            {
                TreeViewItems = m_dataItems;
            }
        }
    }

    public void TreeViewAddChild(object parent, object item)
    {
        TreeView.AddChild(parent, item);
    }
    public void TreeViewExpand(object parent)
    {
        TreeView.Expand(parent);
    }

    /// <summary>
    /// Devulve un dataitembase
    /// </summary>
    /// <param name="Padre"></param>
    /// <param name="buscarelementocreado">Cambia la seleción al elemento que aca de crear, si es false no busca y te devuelve null ya que no aplica</param>
    /// <returns></returns>
    public virtual DataItemBase OnAddElemento(DataItemBase Padre, bool buscarelementocreado)
    {
        return null;                    
    }

    public virtual void Awake()
    {
        // A view assigned beforehand is kept. Otherwise the first one in the children is taken,
        // inactive ones included, and an error is logged when there is none.
        if (TreeView == null)
            TreeView = GetComponentInChildren<VirtualizingTreeView>(true);
        if (TreeView == null) Debug.LogError("NO hay un treeview en la jerarquia!!!");
    }
    /// <summary>
    /// Relies on Awake having found TreeView, since every subscription dereferences it.
    /// </summary>
    public virtual void Start()
    {
        TreeView.ItemDataBinding += OnItemDataBinding;
        TreeView.SelectionChanged += OnSelectionChanged;
        TreeView.ItemsRemoved += OnItemsRemoved;
        TreeView.BeforeItemsRemoved += OnBeforeItemsRemoved;
        TreeView.ItemExpanding += OnItemExpanding;
        TreeView.ItemBeginDrag += OnItemBeginDrag;
        TreeView.BeginDragButNotCanDrag += TreeView_BeginDragButNotCanDrag;
        TreeView.ItemCollapsed += OnItemCollapsed;
        TreeView.ItemDrop += OnItemDrop;
        TreeView.ItemDropCanceladoPorelControl += OnItemDropCanceladoPorelControl;
        TreeView.ItemBeginDrop += OnItemBeginDrop;
        TreeView.ItemEndDrag += OnItemEndDrag;
    }


    private void TreeView_BeginDragButNotCanDrag(object sender, ItemArgs e)
    {
        BeginDragButNotCanDrag?.Invoke(sender, e);
    }

    private void OnBeforeItemsRemoved(object sender, ItemsRemovedArgs e)
    {
        // Passes the items about to be removed, filtered to DataItemBase, to the overridable
        // OnPreguntarItemDelete hook.
        OnPreguntarItemDelete(e.Items.OfType<DataItemBase>().ToList());
    }

    public virtual void OnItemCollapsed(object sender, VirtualizingItemCollapsedArgs e)
    {
    }

    public virtual void FiltrarReset_Click()
    {
        // Setting the text may trigger Filtrar_Change, which with empty text restores the full
        // list.
        Filtrar.text = "";
    }

    void OnDestroy()
    {
        TreeView.ItemDataBinding -= OnItemDataBinding;
        TreeView.SelectionChanged -= OnSelectionChanged;
        TreeView.ItemsRemoved -= OnItemsRemoved;
        TreeView.BeforeItemsRemoved -= OnBeforeItemsRemoved;
        TreeView.ItemExpanding -= OnItemExpanding;
        TreeView.ItemCollapsed -= OnItemCollapsed;
        TreeView.ItemBeginDrag -= OnItemBeginDrag;
        TreeView.ItemBeginDrop -= OnItemBeginDrop;
        TreeView.ItemDrop -= OnItemDrop;
        TreeView.ItemEndDrag -= OnItemEndDrag;
    }

    public virtual void OnItemExpanding(object sender, VirtualizingItemExpandingArgs e)
    {
        // Items with no children leave e.Children as the view supplied it.
        DataItemBase item = (DataItemBase)e.Item;
        if (item.ChildrenCount > 0)
        {
            e.Children = item.Hijos;
        }
    }


    public virtual void OnSelectionChanged(object sender, SelectionChangedArgs e)
    {
    }

    public virtual void OnItemsRemoved(object sender, ItemsRemovedArgs e)
    {
        // Each removed item is detached from its parent's children and taken out of the root list.
        // List.Remove just returns false when the item is not a root.
        for (int i = 0; i < e.Items.Length; i++)
        {
            DataItemBase dataItemBase = (DataItemBase)e.Items[i];
            if (dataItemBase.Padre != null)
            {
                dataItemBase.Padre.ChildrenRemove(dataItemBase);
            }
            m_dataItems.Remove(dataItemBase);
        }
    }

    /// <summary>
    /// Busca todos los iconos de visibilidad de todas los elementos
    /// </summary>
    public virtual void UpdateIconos()
    {
        // Without the includeInactive flag, only presenters on active objects are found and
        // reinitialised.
        VirtualizingTreeViewItemPTW[] Elementos = this.gameObject.GetComponentsInChildren<VirtualizingTreeViewItemPTW>();
        for (int i = 0, c = Elementos.Length; i < c; i++)
        {
            Elementos[i].Reinit();
        }
    }

    public virtual void OnItemDataBinding(object sender, VirtualizingTreeViewItemDataBindingArgs e)
    {
        // Items that are not DataItemBase are left as the view bound them.
        DataItemBase dataItemBase = e.Item as DataItemBase;
        if (dataItemBase != null)
        {
            VirtualizingTreeViewItemPTW component2d = e.ItemPresenter.GetComponent<VirtualizingTreeViewItemPTW>();
            component2d.Nombre.text = dataItemBase.Nombre;
            // Links the presenter to this wrapper so its rename events reach
            // VirtualizingTreeViewItemPTW_NombreModificado.
            component2d.SetTreeView(this.TreeView, this);
            // The expand arrow shows only for items that have children.
            e.HasChildren = dataItemBase.ChildrenCount > 0;
        }
    }

    /// <summary>
    /// A rename is accepted only when something subscribes to NombreModificado. The subscriber is
    /// told first, then the name is written into the matching item in m_dataItems. With no
    /// subscriber, Cancel is set so the presenter keeps the old name.
    /// </summary>
    public void VirtualizingTreeViewItemPTW_NombreModificado(string NuevoNombre, DataItemBase dataItem, ref bool Cancel)
    {
        if (NombreModificado != null)
        {
            NombreModificado(NuevoNombre, dataItem);
            CambiarNombre(m_dataItems, dataItem, NuevoNombre);
            Cancel = false;
        }
        else
        {
            Cancel = true;
            Debug.LogError("Atención NO establecido el Evento NombreModificado, No se guardará la modificación en el objeto original!!!");
        }

    }

    private void CambiarNombre(List<DataItemBase> m_dataItems, DataItemBase dataItem, string nuevoNombre)
    {
        // Null or empty levels end this branch of the search.
        if (m_dataItems == null || m_dataItems.Count == 0) return;

        DataItemBase searchItemDatabase = m_dataItems.Find(e => e.ID == dataItem.ID);

        // A match on this level is renamed and ends the search in this branch. Otherwise every
        // child list is searched, so matching IDs in separate branches are each renamed.
        if (searchItemDatabase != null)
        {
            searchItemDatabase.Nombre = nuevoNombre;
        }
        else
        {
            for (int i = 0, c = m_dataItems.Count; i < c; i++)
            {
                if (m_dataItems[i].ChildrenCount > 0)
                {
                    CambiarNombre(m_dataItems[i].Hijos, dataItem, nuevoNombre);
                }
            }
        }
    }


    public virtual void OnItemBeginDrag(object sender, ItemArgs e)
    {
        ArrastrandoElemento = true;
    }

    public virtual void OnItemEndDrag(object sender, ItemArgs e)
    {
        ArrastrandoElemento = false;
        ItemEndDrag?.Invoke(sender, e);
    }

    /// <summary>
    /// A null parent stands for the root level.
    /// </summary>
    public virtual List<DataItemBase> ChildrenOf(DataItemBase parent)
    {
        //Modificar este método en clases derivadas para pernonalizar la búsqueda de hijos
        if (parent == null)
        {
            return m_dataItems;
        }
        else
        {
            return parent.Hijos;
        }
    }

    public virtual void UpdateZorder()
    {
        // Works from the current Items, so only the filtered list is passed while a filter is
        // active.
        UpdateZorder(TreeViewItems.OfType<DataItemBase>().ToList());
    }

    public virtual void UpdateZorder(List<DataItemBase> elementos)
    {
        int index = 0;
        // Numbering starts at 0. The two-argument overload does nothing here, so ordering comes
        // only from overrides.
        UpdateZorder(elementos, index);
    }

    public virtual void UpdateZorder(List<DataItemBase> elementos, int index)
    {
    }

    public virtual void OnPreguntarItemDelete(List<DataItemBase> elementos)
    {

    }

    public virtual void OnItemDropCanceladoPorelControl(object sender, ItemDropArgs args)
    {
        // A null target ends the handler before any cast.
        if (args.DropTarget == null) return; //Es dropeo fuera del treview en la jararquia en la rama Scene
        try
        {
            DataItemBase targetDataItemBase = ((DataItemBase)args.DropTarget);

            // Only acts when the target is the last child of its parent. Each dragged item that
            // has a parent is removed from that parent's Hijos and its Padre is cleared, whatever
            // the drop action. UpdateZorder then runs once per dragged item.
            if (targetDataItemBase.Padre != null && targetDataItemBase.Padre.Hijos[targetDataItemBase.Padre.Hijos.Count - 1] == targetDataItemBase)
            {
                object[] dragItems = args.DragItems;
                for (int i = 0, c = dragItems.Length; i < c; i++)
                {
                    DataItemBase sourceItemDataBase = (DataItemBase)dragItems[i];
                    switch (args.Action)
                    {
                        case ItemDropAction.None:
                        case ItemDropAction.SetLastChild:
                        case ItemDropAction.SetPrevSibling:
                        case ItemDropAction.SetNextSibling:
                            if (sourceItemDataBase.Padre != null)
                            {
                                sourceItemDataBase.Padre.Hijos.Remove(sourceItemDataBase);
                                sourceItemDataBase.Padre = null;
                            }

                            break;
                    }
                    UpdateZorder();
                }
            }

        }
        catch (Exception ex)
        {
            // Exceptions, such as a failed cast of a target or dragged item, are logged and not
            // rethrown.
            Debug.LogError("Error en OnItemDrop " + ex.Message);
        }

    }

    public virtual void OnItemBeginDrop(object sender, ItemDropCancelArgs e)
    {
    }

    public virtual void OnItemDrop(object sender, ItemDropArgs args)
    {
        if (args.DropTarget == null) return; //Es dropeo fuera del treview en la jararquia en la rama Scene
        try
        {
            DataItemBase targetDataItemBase = ((DataItemBase)args.DropTarget);
            object[] dragItems = args.DragItems;

            // SetLastChild puts each dragged item under the target. Next and previous sibling
            // drops place it in the target's parent next to the target, so on a root-level target
            // they do nothing here. None is ignored.
            for (int i = 0, c = dragItems.Length; i < c; i++)
            {
                DataItemBase sourceItemDataBase = (DataItemBase)dragItems[i];
                switch (args.Action)
                {
                    case ItemDropAction.None:
                        break;
                    case ItemDropAction.SetLastChild:
                        targetDataItemBase.ColocarHijo(sourceItemDataBase, null, args.Action);
                        break;
                    case ItemDropAction.SetNextSibling:
                        if (targetDataItemBase.Padre != null)
                        {
                            targetDataItemBase.Padre.ColocarHijo(sourceItemDataBase, targetDataItemBase,args.Action);
                        }
                        break;
                    case ItemDropAction.SetPrevSibling:
                        if (targetDataItemBase.Padre != null)
                        {
                            targetDataItemBase.Padre.ColocarHijo(sourceItemDataBase, targetDataItemBase, args.Action);
                        }
                        break;
                }
            }
            // Runs once after all dragged items are placed.
            UpdateZorder();
        }
        catch (Exception ex)
        {
            Debug.LogError("Error en OnItemDrop " + ex.Message);
        }

    }
    public virtual void ScrollIntoView()
    {
        TreeView.ScrollIntoView(TreeView.SelectedItem);
    }

    public void RemoveSelectedItems()
    {
        // Iterates a copied array, not the live SelectedItems, while items are removed. Root items
        // are passed with a null parent.
        foreach (object selectedObject in TreeView.SelectedItems.OfType<object>().ToArray())
        {
            DataItemBase dataItemBase = (DataItemBase)selectedObject;
            TreeView.RemoveChild(dataItemBase.Padre,dataItemBase);
        }
    }

    public void ColapseSelectedItems()
    {
        TreeView.ColapseSelectedItems();
    }
    public void ExpandSelectedItems()
    {
        TreeView.ExpandSelectedItems();
    }

    public void ExpandDeepSelectedItems()
    {
        TreeView.ExpandDeepSelectedItems();
    }

    public virtual void DesseleccionarTodos(bool CancelSelecctionChange)
    {
        // Any selection handler that runs while the selection is cleared sees the requested flag;
        // the previous value is put back afterwards.
        bool Original = this.CancelSelecctionChange;
        this.CancelSelecctionChange = CancelSelecctionChange;

        if (TreeView != null)
        {
            TreeView.SelectedItems = null;
        }
        this.CancelSelecctionChange = Original;
    }

}
