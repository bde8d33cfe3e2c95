// Stand-in for Battlehub UIControls (Battlehub.UIControls) (author-modified fork; not in the tree): VirtualizingTreeView, a
// tree list over any items. Holds the root items, which items are expanded (asking ItemExpanding for an item's
// children), the flat list of visible rows with their depth, and the selection; raises the tree's events (data
// binding of each visible row, selection changed, expanding/collapsed, remove, drag and drop). Rows are made from the
// row prefab (ItemPrefab) when there is one. The author's additions search and filter DataItemBase items by id/name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battlehub.UIControls
{
    public class VirtualizingTreeView : Selectable
    {
        /// <summary>The author's input settings: whether Ctrl adds to the selection.</summary>
        public class VirtualizingInputProvider
        {
            public bool Multiseleccion = true;
        }

        public event EventHandler<VirtualizingTreeViewItemDataBindingArgs> ItemDataBinding;
        public event EventHandler<SelectionChangedArgs> SelectionChanged;
        public event EventHandler<ItemsRemovedArgs> BeforeItemsRemoved;
        public event EventHandler<ItemsRemovedArgs> ItemsRemoved;
        public event EventHandler<VirtualizingItemExpandingArgs> ItemExpanding;
        public event EventHandler<VirtualizingItemCollapsedArgs> ItemCollapsed;
        public event EventHandler<ItemArgs> ItemBeginDrag;
        public event EventHandler<ItemArgs> BeginDragButNotCanDrag;
        public event EventHandler<ItemArgs> ItemEndDrag;
        public event EventHandler<ItemDropCancelArgs> ItemBeginDrop;
        public event EventHandler<ItemDropArgs> ItemDrop;
        public event EventHandler<ItemDropArgs> ItemDropCanceladoPorelControl;

        /// <summary>Row prefab (a VirtualizingTreeViewItem); rows are copies of it under RowsParent.</summary>
        public VirtualizingTreeViewItem ItemPrefab;
        public Transform RowsParent;

        public bool CanDrag = true;
        public bool IsFocused;
        public VirtualizingInputProvider InputProvider { get; } = new VirtualizingInputProvider();

        readonly List<object> m_roots = new List<object>();
        /// <summary>Visible rows in display order.</summary>
        readonly List<TreeViewItemContainerData> m_rows = new List<TreeViewItemContainerData>();
        readonly HashSet<object> m_expanded = new HashSet<object>();
        readonly Dictionary<object, List<object>> m_children = new Dictionary<object, List<object>>();
        readonly List<object> m_selected = new List<object>();
        readonly List<VirtualizingTreeViewItem> m_rowViews = new List<VirtualizingTreeViewItem>();

        public IEnumerable Items
        {
            get { return m_roots; }
            set
            {
                m_roots.Clear();
                m_children.Clear();
                m_expanded.Clear();
                if (value != null) foreach (object o in value) m_roots.Add(o);
                object[] old = m_selected.ToArray();
                m_selected.RemoveAll(o => IndexOfRow(o) < 0 && !m_roots.Contains(o));
                Rebuild();
                if (old.Length != m_selected.Count) RaiseSelectionChanged(old);
            }
        }

        public object SelectedItem
        {
            get { return m_selected.Count > 0 ? m_selected[0] : null; }
            set { SetSelection(value == null ? new object[0] : new[] { value }); }
        }

        public IEnumerable SelectedItems
        {
            get { return m_selected.ToArray(); }
            set { SetSelection(value == null ? new object[0] : value.Cast<object>().ToArray()); }
        }

        public int SelectedItemsCount => m_selected.Count;

        public bool IsItemSelected(object item) => m_selected.Contains(item);

        public bool IsExpanded(object item) => m_expanded.Contains(item);

        /// <summary>The visible rows, as (item, depth) pairs in display order.</summary>
        public IEnumerable<TreeViewItemContainerData> VisibleItems => m_rows;

        // ---- selection -------------------------------------------------------------------------------

        void SetSelection(object[] items)
        {
            object[] old = m_selected.ToArray();
            m_selected.Clear();
            foreach (object o in items) if (o != null && !m_selected.Contains(o)) m_selected.Add(o);
            if (!old.SequenceEqual(m_selected)) { UpdateRowSelection(); RaiseSelectionChanged(old); }
        }

        /// <summary>What a click on a row does: selects the item alone, or adds/removes it (add).</summary>
        internal void ClickItem(object item, bool add)
        {
            if (!add) { SetSelection(new[] { item }); return; }
            var list = new List<object>(m_selected);
            if (!list.Remove(item)) list.Add(item);
            SetSelection(list.ToArray());
        }

        void RaiseSelectionChanged(object[] old)
        {
            SelectionChanged?.Invoke(this, new SelectionChangedArgs(old, m_selected.ToArray()));
        }

        void UpdateRowSelection()
        {
            foreach (TreeViewItemContainerData row in m_rows) row.IsSelected = m_selected.Contains(row.Item);
        }

        public void SelectAndShow(object item, bool addToSelection = false)
        {
            ExpandParentsOf(item);
            if (addToSelection) { if (!m_selected.Contains(item)) SetSelection(m_selected.Concat(new[] { item }).ToArray()); }
            else SetSelection(new[] { item });
            ScrollIntoView(item);
        }

        /// <summary>Nothing scrolls in the stand-in; the row exists when the item is visible.</summary>
        public void ScrollIntoView(object item)
        {
        }

        // ---- expand / collapse ------------------------------------------------------------------------

        public void Expand(object item)
        {
            if (item == null || m_expanded.Contains(item)) return;
            var args = new VirtualizingItemExpandingArgs(item);
            ItemExpanding?.Invoke(this, args);
            m_children[item] = args.Children != null ? args.Children.Cast<object>().ToList() : new List<object>();
            m_expanded.Add(item);
            Rebuild();
        }

        public void Collapse(object item)
        {
            if (item == null || !m_expanded.Remove(item)) return;
            Rebuild();
            ItemCollapsed?.Invoke(this, new VirtualizingItemCollapsedArgs(item));
        }

        /// <summary>Expands item's ancestors (from the root down) and item itself.</summary>
        public void ExpandAll<T>(T item, Func<T, T> getParent, Func<T, IEnumerable> getChildren)
        {
            var chain = new List<T>();
            for (T t = item; t != null; t = getParent(t)) chain.Insert(0, t);
            foreach (T t in chain)
            {
                IEnumerable ch = getChildren(t);
                if (ch != null && ch.Cast<object>().Any()) Expand(t);
            }
        }

        public void ExpandSelectedItems()
        {
            foreach (object o in m_selected.ToArray()) Expand(o);
        }

        /// <summary>Expands the selected items and all their descendants.</summary>
        public void ExpandDeepSelectedItems()
        {
            foreach (object o in m_selected.ToArray()) ExpandDeep(o);
        }

        void ExpandDeep(object item)
        {
            Expand(item);
            if (m_children.TryGetValue(item, out List<object> ch)) foreach (object c in ch.ToArray()) ExpandDeep(c);
        }

        public void ColapseSelectedItems()
        {
            foreach (object o in m_selected.ToArray()) Collapse(o);
        }

        void ExpandParentsOf(object item)
        {
            DataItemBase d = item as DataItemBase;
            if (d == null) return;
            var chain = new List<DataItemBase>();
            for (DataItemBase p = d.Padre; p != null; p = p.Padre) chain.Insert(0, p);
            foreach (DataItemBase p in chain) Expand(p);
        }

        // ---- add / remove -----------------------------------------------------------------------------

        /// <summary>Adds item under parent (a root item when parent is null) and shows it if its parent is expanded.</summary>
        public void AddChild(object parent, object item)
        {
            if (parent == null) m_roots.Add(item);
            else if (m_children.TryGetValue(parent, out List<object> ch)) { if (!ch.Contains(item)) ch.Add(item); }
            Rebuild();
        }

        /// <summary>Removes item (and its rows) from under parent; raises BeforeItemsRemoved and ItemsRemoved.</summary>
        public void RemoveChild(object parent, object item)
        {
            var args = new ItemsRemovedArgs(new[] { item });
            BeforeItemsRemoved?.Invoke(this, args);
            if (parent == null || !m_children.TryGetValue(parent, out List<object> ch) || !ch.Remove(item)) m_roots.Remove(item);
            m_expanded.Remove(item);
            m_children.Remove(item);
            object[] old = m_selected.ToArray();
            bool wasSelected = m_selected.Remove(item);
            Rebuild();
            if (wasSelected) RaiseSelectionChanged(old);
            ItemsRemoved?.Invoke(this, args);
        }

        // ---- drag and drop ----------------------------------------------------------------------------

        /// <summary>Starts dragging the selected items (raises ItemBeginDrag, or BeginDragButNotCanDrag when dragging is off).</summary>
        public void BeginDragItems(PointerEventData eventData = null)
        {
            var args = new ItemArgs(m_selected.ToArray(), eventData);
            if (CanDrag) ItemBeginDrag?.Invoke(this, args);
            else BeginDragButNotCanDrag?.Invoke(this, args);
        }

        /// <summary>Drops the selected items on target: ItemBeginDrop may cancel it (then ItemDropCanceladoPorelControl), else ItemDrop; ItemEndDrag ends the drag.</summary>
        public void DropItems(object target, ItemDropAction action, PointerEventData eventData = null)
        {
            object[] dragged = m_selected.ToArray();
            var cancel = new ItemDropCancelArgs(dragged, target, action, false);
            ItemBeginDrop?.Invoke(this, cancel);
            var args = new ItemDropArgs(dragged, target, action, false);
            if (cancel.Cancel) ItemDropCanceladoPorelControl?.Invoke(this, args);
            else
            {
                ItemDrop?.Invoke(this, args);
                Rebuild();
            }
            ItemEndDrag?.Invoke(this, new ItemArgs(dragged, eventData));
        }

        // ---- the author's search and filter over DataItemBase ------------------------------------------

        /// <summary>Finds the item with this ID among the shown items (expanding into children) and selects it (or adds it to the selection).</summary>
        public void BuscarPorID(long ID, bool AddToSelecction, bool saltar)
        {
            DataItemBase found = Buscar(m_roots.OfType<DataItemBase>(), d => d.ID == ID);
            if (found == null) return;
            SelectAndShow(found, AddToSelecction);
        }

        public void BuscarPorID_y_QuitarSeleccion(long ID)
        {
            object item = m_selected.OfType<DataItemBase>().FirstOrDefault(d => d.ID == ID);
            if (item == null) return;
            var list = new List<object>(m_selected);
            list.Remove(item);
            SetSelection(list.ToArray());
        }

        public void BuscarPorNombre(string nombre, bool AddtoSelecction)
        {
            DataItemBase found = Buscar(m_roots.OfType<DataItemBase>(), d => d.Nombre == nombre);
            if (found == null) return;
            SelectAndShow(found, AddtoSelecction);
        }

        static DataItemBase Buscar(IEnumerable<DataItemBase> items, Func<DataItemBase, bool> match)
        {
            foreach (DataItemBase d in items)
            {
                if (match(d)) return d;
                if (d.ChildrenCount > 0)
                {
                    DataItemBase inner = Buscar(d.Hijos, match);
                    if (inner != null) return inner;
                }
            }
            return null;
        }

        /// <summary>Items whose name contains filtro (ignoring case), searched at every depth. With soloRaiz the matching
        /// items' top-level ancestors are returned instead of the matches themselves.</summary>
        public List<DataItemBase> FiltrarPorNombreNew(List<DataItemBase> items, string filtro, bool soloRaiz)
        {
            var result = new List<DataItemBase>();
            if (items == null) return result;
            Filtrar(items, filtro ?? "", soloRaiz, result);
            return result;
        }

        static void Filtrar(List<DataItemBase> items, string filtro, bool soloRaiz, List<DataItemBase> result)
        {
            foreach (DataItemBase d in items)
            {
                bool match = d.Nombre != null && d.Nombre.IndexOf(filtro, StringComparison.InvariantCultureIgnoreCase) >= 0;
                if (match)
                {
                    DataItemBase add = d;
                    if (soloRaiz) while (add.Padre != null) add = add.Padre;
                    if (!result.Contains(add)) result.Add(add);
                }
                if (d.ChildrenCount > 0) Filtrar(d.Hijos, filtro, soloRaiz, result);
            }
        }

        // ---- rows -------------------------------------------------------------------------------------

        int IndexOfRow(object item)
        {
            for (int i = 0; i < m_rows.Count; i++) if (Equals(m_rows[i].Item, item)) return i;
            return -1;
        }

        /// <summary>Lays out the visible rows again and binds each one (ItemDataBinding).</summary>
        void Rebuild()
        {
            m_rows.Clear();
            foreach (object root in m_roots) AddRows(root, null, 0);
            UpdateRowSelection();

            for (int i = 0; i < m_rows.Count; i++)
            {
                TreeViewItemContainerData row = m_rows[i];
                GameObject presenter = null;
                if (ItemPrefab != null)
                {
                    while (m_rowViews.Count <= i)
                    {
                        VirtualizingTreeViewItem v = Instantiate(ItemPrefab.gameObject, RowsParent != null ? RowsParent : transform).GetComponent<VirtualizingTreeViewItem>();
                        m_rowViews.Add(v);
                    }
                    VirtualizingTreeViewItem view = m_rowViews[i];
                    view.gameObject.SetActive(true);
                    view.Bind(this, row);
                    presenter = view.gameObject;
                }
                var args = new VirtualizingTreeViewItemDataBindingArgs { Item = row.Item, ItemPresenter = presenter, CanDrag = row.CanDrag };
                ItemDataBinding?.Invoke(this, args);
                row.HasChildren = args.HasChildren;
                row.CanDrag = args.CanDrag;
            }
            for (int i = m_rows.Count; i < m_rowViews.Count; i++) m_rowViews[i].gameObject.SetActive(false);
        }

        void AddRows(object item, TreeViewItemContainerData parent, int depth)
        {
            var row = new TreeViewItemContainerData { Item = item, Parent = parent, Indent = depth * 20, IsExpanded = m_expanded.Contains(item) };
            m_rows.Add(row);
            if (row.IsExpanded && m_children.TryGetValue(item, out List<object> ch))
                foreach (object c in ch) AddRows(c, row, depth + 1);
        }
    }
}
