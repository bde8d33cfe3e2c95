/*
 * A Unity row component that ties one ItemDataTreeviewBase to its Battlehub TreeViewItem and the
 * owning PanelTreeViewBase. Init must run first, because the other members use the Dataitem,
 * TreeViewItem and ItemsDataRoot it stores. SetPadre applies drag-and-drop results, either
 * reparenting through the data model or reordering within the same sibling list, then renumbers
 * Zorder. Renaming goes through the Rename InputField: RenameItem shows it, Renema_EndEdit
 * commits, RenameCancel_Click hides it.
 */
using Battlehub.UIControlsPTW;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemTreeViewBase: MonoBehaviour
{
    public List<ItemDataTreeviewBase> ItemsDataRoot;
    public ItemDataTreeviewBase Dataitem;
    public TreeViewItem TreeViewItem;
    public PanelTreeViewBase PanelTreeViewBase;

    public InputField Rename;
    [SerializeField] public Text Nombre;

    /// <summary>
    /// Refreshes Zorder, copies the rename and add-folder flags onto the view item and cross-links
    /// the data node with it. GetComponentInChildren with true also finds inactive children.
    /// </summary>
    public virtual void Init(ItemDataTreeviewBase dataItem, GameObject PadreDeshabilitado, List<ItemDataTreeviewBase> ItemsDataRoot, PanelTreeViewBase PanelTreeViewBase)
    {
        this.ItemsDataRoot = ItemsDataRoot;
        this.PanelTreeViewBase = PanelTreeViewBase;
        this.Dataitem = dataItem;
        this.Dataitem.UpdateZorder(ItemsDataRoot);
        this.TreeViewItem = GetComponentInChildren<TreeViewItem>(true);
        this.TreeViewItem.CanAddCarpeta = Dataitem.CanAddCarpeta;
        this.TreeViewItem.CanRename = Dataitem.CanRename;
        this.Dataitem.TreeViewItem = this.TreeViewItem;
        this.Dataitem.PadreTreeView = this.TreeViewItem.Parent;
        this.TreeViewItem.PadreDeshabilitado = PadreDeshabilitado;
    }
    void UpdateNameGameObject_OnlyinEditorMode()
    {
        int level = (int)(GetComponent<TreeViewItem>().m_indent * 0.05f);
        gameObject.name = "";
        for (int i = 0; i < level; i++)
        {
            gameObject.name += "  ";
        }
        gameObject.name += Dataitem.Nombre;
    }
    public virtual void UpdateNombre()
    {
        Nombre.text = Dataitem.Nombre;
    }
    public virtual void AddCarpeta_click()
    {
        PanelTreeViewBase.OnAddElemento(this.Dataitem);
    }
    /// <summary>
    /// There are three cases. A different parent is delegated to the data model. For the same
    /// parent with SetPadre false, the item is reordered beside DropTarget. For the same parent
    /// with SetPadre true, it moves to index 0 of its list.
    /// </summary>
    internal virtual void SetPadre(ItemDataTreeviewBase NuevoPadre, int index, ItemDataTreeviewBase DropTarget, bool Abajo, bool SetPadre)
    {
        if (NuevoPadre != Dataitem.Padre)
        {
            Dataitem.SetPadre(NuevoPadre, index, ItemsDataRoot, DropTarget, Abajo);
            Dataitem.Padre = NuevoPadre;
        }
        else
        {
            if (!SetPadre)
            {
                // A DropTarget without a parent means the reorder happens in ItemsDataRoot.
                if (DropTarget.Padre == null)
                {
                    int old = DameIndex(Dataitem, ItemsDataRoot);
                    int neww = DameIndex(DropTarget, ItemsDataRoot);
                    if (neww != -1)
                    {
                        // CambiarPosicion removes the item before inserting, so a target after it
                        // shifts left by one. In [A,B,C,D], moving A below onto C gives index 1,
                        // so [B,A,C,D]; A lands just before C.
                        if (Abajo)//ME MUEVO A ABAJO
                        {
                            CambiarPosicion(Dataitem, old < neww ? neww - 1 : neww, ref ItemsDataRoot);
                        }
                        else
                        {
                            // In [A,B,C,D], moving D onto B gives index 2, so [A,B,D,C]; the item
                            // lands just after the target.
                            CambiarPosicion(Dataitem, old > neww ? neww + 1 : neww, ref ItemsDataRoot);
                        }
                    }
                }
                else
                {
                    int old = DameIndex(Dataitem, DropTarget.Padre.Hijos);
                    int neww = DameIndex(DropTarget, DropTarget.Padre.Hijos);
                    if (neww != -1)
                    {
                        if (Abajo)//ME MUEVO A ABAJO
                        {
                            CambiarPosicion(Dataitem, old < neww ? neww - 1 : neww, ref DropTarget.Padre.Hijos);
                        }
                        else
                        {
                            CambiarPosicion(Dataitem, old > neww ? neww + 1 : neww, ref DropTarget.Padre.Hijos);
                        }
                    }
                }
            }
            else
            {
                if (Dataitem.Padre == null)
                {
                    CambiarPosicion(Dataitem, 0, ref ItemsDataRoot);
                }
                else
                {
                    CambiarPosicion(Dataitem, 0, ref Dataitem.Padre.Hijos);
                }
            }
        }
        // Renumbers Zorder across the sibling list the item now belongs to.
        Dataitem.UpdateZorderHijos(ItemsDataRoot);
    }
    /// <summary>
    /// The index is clamped to 0..Count after removal. If the item was not in the list, Remove does
    /// nothing and it is simply inserted.
    /// </summary>
    internal virtual void CambiarPosicion(ItemDataTreeviewBase dataitem, int NuevoIndex, ref List<ItemDataTreeviewBase> ItemsData)
    {
        ItemsData.Remove(dataitem);
        ItemsData.Insert(NuevoIndex<0?0: NuevoIndex > ItemsData.Count ? ItemsData.Count : NuevoIndex, dataitem);
    }
    public void Rename_Click()
    {
        RenameItem(false);
    }
    public void RenameItem(bool seleccionarTexto)
    {
        if (this.Dataitem.CanRename)
        {
            // Clears the selection, then shows the input prefilled with the current name. The
            // input is offset horizontally by the row indent plus the tree's indent.
            this.TreeViewItem.m_treeView.DesseleccinarTodos(true);
            this.Rename.text = this.Dataitem.Nombre;
            this.Rename.gameObject.SetActive(true);
            this.Rename.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(this.TreeViewItem.m_indent + this.TreeViewItem.m_treeView.Indent, 0);
            // Selects the whole name, from position 0 to its length.
            if (seleccionarTexto)
            {
                this.Rename.caretPosition = 0;
                this.Rename.selectionFocusPosition = Rename.text.Length;
            }
        }
    }
    /// <summary>
    /// The name is written to the data and the label before the tree is notified through EndRename.
    /// </summary>
    public void Renema_EndEdit()
    {
        this.Dataitem.Nombre = Rename.text;
        this.Nombre.text = this.Dataitem.Nombre;
        this.TreeViewItem.m_treeView.EndRename(this.Dataitem);
        this.Rename.gameObject.SetActive(false);
    }
    /// <summary>
    /// Only hides the input, so Dataitem.Nombre keeps its previous value.
    /// </summary>
    public void RenameCancel_Click()
    {
        this.Rename.gameObject.SetActive(false);
    }
    /// <summary>
    /// Matches by reference and returns -1 when the item is absent.
    /// </summary>
    public virtual int DameIndex(ItemDataTreeviewBase item, List<ItemDataTreeviewBase> ItemsData)
    {
        return ItemsData.FindIndex(e => e == item);
    }

    internal void MarcarComoEncontrado(bool v)
    {
    }
}
