// Stand-in for Battlehub UIControls (author-modified fork Battlehub.UIControlsPTW; not in the tree): TreeView,
// the author's tree list of ItemDataTreeviewBase items. Each shown item has a row container (a copy of
// ItemContainerPrefab with a TreeViewItem) under Content, in display order, indented by depth; expanding a row asks
// ItemExpanding for its children and adds their rows after it, collapsing removes them (ItemColapsePTW). Holds the
// selection (rows select through ItemContainer's Selected/Unselected events; Ctrl adds) and raises SelectionChanged
// with the data items; a press selects, a drag of selected rows raises ItemBeginDrag, a drop on a row raises
// ItemDrop (unless DropElementPTW_CancelEvent cancels) and ItemEndDrag; Delete asks Preguntar_ItemDeletePTW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Battlehub.UIControlsPTW
{
    /// <summary>
    /// Keeps every shown row in m_itemContainers as one flat list in display order, with each row's
    /// shown descendants directly after it. Descendants, LastDescendantIndex, FirstChildOf,
    /// NextChildOf and the removal loops all depend on that, so any code that reorders rows must
    /// keep each subtree together.
    /// </summary>
    public class TreeView : ItemsControl<TreeViewItemDataBindingArgs>
    {
        public delegate void RenameEndDelegate(ItemDataTreeviewBase Data);
        /// <summary>
        /// Returning true stops ItemDrop for that drop. SobreTipoDistinto is read from the target
        /// row at drop time, and action is the ItemDropAction worked out from the pointer position.
        /// </summary>
        public delegate bool DropCancelDelegate(ItemContainer[] dragItems, ItemContainer dropTarget, ItemDropAction action, bool SobreTipoDistinto);

        public event EventHandler<TreeViewItemDataBindingArgs> ItemDataBinding;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<ItemsRemovedArgs> ItemsRemoved;
        public event EventHandler<ItemExpandingArgs> ItemExpanding;
        /// <summary>
        /// Raised after the collapsed row's descendant rows have been removed, so handlers already
        /// see the shorter list.
        /// </summary>
        public event EventHandler<ItemExpandingArgs> ItemColapsePTW;
        public event EventHandler<ItemDragArgs> ItemBeginDrag;
        public event EventHandler<ItemDragArgs> ItemEndDrag;
        /// <summary>
        /// Raised on every accepted drop before DropElementPTW_CancelEvent is asked, so it fires
        /// even when that delegate then cancels the drop.
        /// </summary>
        public event EventHandler<ItemDragArgs> ItemBeforeDropAndBeforeEndDrag;
        public event EventHandler<ItemDropArgs> ItemDrop;
        /// <summary>
        /// Raised from Update when Delete is pressed while rows are selected or
        /// SeleccionadosenEscena is not empty; nothing is removed here, and the handler decides
        /// what happens.
        /// </summary>
        public event EventHandler Preguntar_ItemDeletePTW;
        public event RenameEndDelegate Rename_EndEvent;
        public event DropCancelDelegate DropElementPTW_CancelEvent;

        /// <summary>Row prefab: a copy is made for each shown item (a TreeViewItem is added when it has none).</summary>
        public GameObject ItemContainerPrefab;
        /// <summary>
        /// Parent of every row; when null, rows go under this component's own transform. CreateRow
        /// sets each row's sibling index to its list index, so the child order follows the display
        /// order.
        /// </summary>
        public RectTransform Content;
        public PanelTreeViewBase PanelTreeViewBase;

        /// <summary>
        /// When false, OnBeginDragItem returns before any rows are collected; each row's own
        /// CanDrag is also checked when the drag starts.
        /// </summary>
        public bool CanDrag = true;
        /// <summary>While set, selection changes raise no SelectionChanged.</summary>
        public bool CancelSelectionChange;
        /// <summary>Children are sorted (by Zorder) before they are shown.</summary>
        public bool InvertirOrden;
        /// <summary>
        /// Pixels per depth level: a row at depth 2 with Indent 20 gets m_indent 40.
        /// </summary>
        public int Indent = 20;
        public Color ColorSelectedLineaParent = new Color(1f, 1f, 1f, 0.75f);
        public Color ColorExpanderSelection = Color.white;
        public Color ColorSelectection = new Color(0.25f, 0.5f, 1f, 1f);
        public bool ExpandirLineaParent;

        /// <summary>The author's list of items selected in the scene (not in the tree).</summary>
        public List<ItemDataTreeviewBase> SeleccionadosenEscena = new List<ItemDataTreeviewBase>();

        /// <summary>The rows in display order.</summary>
        public List<ItemContainer> m_itemContainers = new List<ItemContainer>();

        /// <summary>True while the rows are being filled (the stand-in fills at once).</summary>
        public bool ReLLenandoDatos { get; private set; }
        /// <summary>Progress of the last fill, 0..1.</summary>
        public float Progreso { get; private set; } = 1f;
        /// <summary>
        /// Refreshed only by UpdateMaxIndent, which the Items setter calls; AddChild,
        /// ExpandContainer and CollapseContainer do not call it.
        /// </summary>
        public int MaxIndent { get; private set; }

        /// <summary>
        /// Root data items, not rows; DameRuta accepts a path only when its first item is in this
        /// list.
        /// </summary>
        readonly List<object> m_roots = new List<object>();
        /// <summary>
        /// Selected rows in the order they were selected; SelectedItem and SelectedIndex both read
        /// the first entry.
        /// </summary>
        readonly List<ItemContainer> m_selected = new List<ItemContainer>();
        /// <summary>
        /// Depth per row, 0 for roots; CreateRow reads the parent's entry, so a parent missing from
        /// it gives its child depth 0.
        /// </summary>
        readonly Dictionary<ItemContainer, int> m_depth = new Dictionary<ItemContainer, int>();
        /// <summary>
        /// Rows captured when a drag starts; empty means no drag is in progress, which makes
        /// OnDropItem and OnEndDragItem return early.
        /// </summary>
        readonly List<ItemContainer> m_dragging = new List<ItemContainer>();

        // ---- items -----------------------------------------------------------------------------------

        public IEnumerable Items
        {
            // Returns the live list itself, so a caller that changes it changes m_roots.
            get { return m_roots; }
            set
            {
                // Clear runs first, so assigning replaces every row instead of adding to them.
                Clear();
                ReLLenandoDatos = true;
                Progreso = 0f;
                if (value != null)
                    foreach (object item in value)
                    {
                        m_roots.Add(item);
                        // Inserting at Count puts each root after every row already present,
                        // including any rows added while earlier roots were created.
                        CreateRow(item, null, m_itemContainers.Count);
                    }
                ReLLenandoDatos = false;
                Progreso = 1f;
                UpdateMaxIndent();
            }
        }

        public int ItemsCount => m_itemContainers.Count;

        public ItemContainer GetItemContainer(int index)
        {
            // An out-of-range index gives null instead of throwing.
            return index >= 0 && index < m_itemContainers.Count ? m_itemContainers[index] : null;
        }

        /// <summary>The data items of the shown rows, in display order.</summary>
        public List<object> Itemslista => m_itemContainers.Select(c => c.Item).ToList();

        public void Clear()
        {
            // Rows go through DestroyRow before the bookkeeping is cleared; neither ItemsRemoved
            // nor SelectionChanged is raised.
            foreach (ItemContainer c in m_itemContainers.ToArray()) DestroyRow(c);
            m_itemContainers.Clear();
            m_depth.Clear();
            m_roots.Clear();
            m_selected.Clear();
        }

        /// <summary>Adds child under parent's row (a root row when parent is null) when the parent is expanded.</summary>
        public void AddChild(object parent, object child)
        {
            // A null parent appends child as a new root at the very end of the list.
            if (parent == null)
            {
                m_roots.Add(child);
                CreateRow(child, null, m_itemContainers.Count);
                return;
            }
            TreeViewItem parentRow = RowOf(parent);
            // When the parent has no shown row, nothing is added and its CanExpand is left alone.
            if (parentRow == null) return;
            // The parent is marked expandable even when collapsed, so the child shows up on a
            // later expand.
            parentRow.CanExpand = true;
            // The child goes after the parent's last shown descendant, as its last child: a parent
            // at index 2 with descendant rows at 3 and 4 gets the new row at 5.
            if (parentRow.IsExpanded) CreateRow(child, parentRow, LastDescendantIndex(parentRow) + 1);
        }

        /// <summary>Removes item's row and its descendants' rows and raises ItemsRemoved.</summary>
        public void Remove(object item)
        {
            // The row is looked up before the item leaves m_roots; the item may also be a child
            // that was never in m_roots.
            TreeViewItem row = RowOf(item);
            m_roots.Remove(item);
            if (row != null)
            {
                // Descendants is copied to an array first because RemoveRow changes
                // m_itemContainers, which Descendants walks lazily.
                foreach (ItemContainer c in Descendants(row).ToArray()) RemoveRow(c);
                RemoveRow(row);
            }
            // Raised even when the item had no shown row.
            ItemsRemoved?.Invoke(this, new ItemsRemovedArgs(new[] { item }));
        }

        /// <summary>Rebuilds the root list from the items in display order (after the scripts moved rows).</summary>
        public void RecontruirItems(List<ItemDataTreeviewBase> datos)
        {
            m_roots.Clear();
            // Only items whose Padre is null become roots, kept in the order of datos; the rows
            // are not touched.
            foreach (ItemDataTreeviewBase d in datos) if (d != null && d.Padre == null) m_roots.Add(d);
        }

        /// <summary>Takes this order of the rows as the display order.</summary>
        public void RecontruirListaItemsContainers(List<ItemContainer> containers)
        {
            // Only the list is replaced, with null entries dropped; m_depth, m_selected and the
            // transforms' sibling order stay as they were, so the given order must keep each
            // subtree contiguous.
            m_itemContainers = containers.Where(c => c != null).ToList();
        }

        /// <summary>The items from the root down to item (item last), or null when item's root is not in the tree.</summary>
        public List<ItemDataTreeviewBase> DameRuta(ItemDataTreeviewBase item)
        {
            if (item == null) return null;
            var ruta = new List<ItemDataTreeviewBase>();
            // Walks up the Padre chain and inserts at the front: C under B under A gives [A, B,
            // C].
            for (ItemDataTreeviewBase d = item; d != null; d = d.Padre) ruta.Insert(0, d);
            return m_roots.Contains(ruta[0]) ? ruta : null;
        }

        // ---- expand / collapse --------------------------------------------------------------------------

        /// <summary>The row of item (made visible: its ancestors must be expanded), expanded when expandir.</summary>
        public TreeViewItem Expand(ItemDataTreeviewBase item, bool expandir)
        {
            // RowOf finds only shown rows, so an item under a collapsed ancestor returns null; no
            // ancestor is expanded here.
            TreeViewItem row = RowOf(item);
            if (row != null && expandir) row.IsExpanded = true;
            return row;
        }

        public void Collapse(TreeViewItem row)
        {
            if (row != null) row.IsExpanded = false;
        }

        internal void ExpandContainer(TreeViewItem row)
        {
            // Handlers fill args.Children; when it stays null, the method returns and the existing
            // child rows are kept.
            var args = new ItemExpandingArgs(row);
            ItemExpanding?.Invoke(this, args);
            if (args.Children == null) return;
            int index = m_itemContainers.IndexOf(row) + 1;
            // A row that is not in the list gives IndexOf -1, so index becomes 0 and nothing
            // happens.
            if (index <= 0) return;
            // The old child rows are removed first so expanding again does not duplicate them;
            // index stays right because those rows all came after the row.
            foreach (ItemContainer c in Descendants(row).ToArray()) RemoveRow(c);
            IEnumerable children = args.Children;
            // Sorts by ascending Zorder; the Cast throws when a child is not an
            // ItemDataTreeviewBase.
            if (InvertirOrden) children = children.Cast<ItemDataTreeviewBase>().OrderBy(d => d.Zorder).ToList();
            foreach (object child in children)
            {
                TreeViewItem childRow = CreateRow(child, row, index);
                // The next child goes after the previous child's whole shown subtree: with the row
                // at 3, a first child at 4 whose two child rows sit at 5 and 6 puts the second
                // child at 7.
                index = LastDescendantIndex(childRow) + 1;
            }
            row.UpdateLineaParent();
        }

        internal void CollapseContainer(TreeViewItem row)
        {
            // Only rows are removed; the data's IsExpanded is not changed here.
            foreach (ItemContainer c in Descendants(row).ToArray()) RemoveRow(c);
            row.UpdateLineaParent();
            ItemColapsePTW?.Invoke(this, new ItemExpandingArgs(row));
        }

        internal TreeViewItem FirstChildOf(TreeViewItem row)
        {
            int i = m_itemContainers.IndexOf(row);
            if (i < 0 || i + 1 >= m_itemContainers.Count) return null;
            TreeViewItem next = m_itemContainers[i + 1] as TreeViewItem;
            // The next row is the first child only when its Parent is this row; otherwise the row
            // has no shown children.
            return next != null && next.Parent == row ? next : null;
        }

        internal TreeViewItem NextChildOf(TreeViewItem row, TreeViewItem child)
        {
            int i = m_itemContainers.IndexOf(child);
            if (i < 0) return null;
            // Skips over the rows of child's own subtree and stops at the first row that is
            // neither a sibling nor inside that subtree, returning null when child is the last
            // one.
            for (int k = i + 1; k < m_itemContainers.Count; k++)
            {
                TreeViewItem t = m_itemContainers[k] as TreeViewItem;
                if (t == null) continue;
                if (t.Parent == row) return t;
                if (!IsDescendantOf(t, child)) return null;
            }
            return null;
        }

        public void UpdateLineaParent(TreeViewItem row, bool recursivo)
        {
            if (row == null) return;
            row.UpdateLineaParent();
            if (!recursivo) return;
            // With recursivo, every shown descendant row is refreshed as well as the row itself.
            foreach (ItemContainer c in Descendants(row)) (c as TreeViewItem)?.UpdateLineaParent();
        }

        /// <summary>Updates the parent line of row's parent as if row were already gone.</summary>
        public void UpdateLineaParentBeforeDelete(TreeViewItem row)
        {
            if (row == null || row.Parent == null || row.Parent.LineaParent == null) return;
            // Counts the shown siblings other than row; the parent line stays visible only when
            // the parent is expanded and at least one sibling remains.
            bool otros = m_itemContainers.OfType<TreeViewItem>().Any(t => t != row && t.Parent == row.Parent);
            row.Parent.LineaParent.gameObject.SetActive(row.Parent.IsExpanded && otros);
        }

        /// <summary>Remembers the largest indent of the shown rows.</summary>
        public void UpdateMaxIndent()
        {
            // An empty tree gives 0, since Max would throw on an empty list.
            MaxIndent = m_itemContainers.Count == 0 ? 0 : m_itemContainers.Max(c => c.m_indent);
        }

        // ---- selection --------------------------------------------------------------------------------

        public object SelectedItem
        {
            get { return m_selected.Count > 0 ? m_selected[0].Item : null; }
            set
            {
                TreeViewItem row = RowOf(value);
                // An item without a shown row clears the selection.
                SetSelection(row != null ? new List<ItemContainer> { row } : new List<ItemContainer>());
            }
        }

        public IEnumerable SelectedItems
        {
            // Gives null, not an empty array, when nothing is selected.
            get { return m_selected.Count > 0 ? m_selected.Select(c => c.Item).ToArray() : null; }
            set
            {
                var rows = new List<ItemContainer>();
                // Items without a shown row are skipped.
                if (value != null) foreach (object o in value) { TreeViewItem r = RowOf(o); if (r != null) rows.Add(r); }
                SetSelection(rows);
            }
        }

        public int SelectedItemsCount => m_selected.Count;

        public int SelectedItemsCountEnEscena => SeleccionadosenEscena.Count;

        public int SelectedIndex
        {
            // The display index of the first selected row, or -1.
            get { return m_selected.Count > 0 ? m_itemContainers.IndexOf(m_selected[0]) : -1; }
            set
            {
                ItemContainer c = GetItemContainer(value);
                // An out-of-range index clears the selection.
                SetSelection(c != null ? new List<ItemContainer> { c } : new List<ItemContainer>());
            }
        }

        /// <summary>Adds the row to the selection without raising SelectionChanged.</summary>
        public void AddSelectedItem(ItemContainer container)
        {
            // Only the list changes: the row's IsSelected is not set and no event is raised.
            if (container != null && !m_selected.Contains(container)) m_selected.Add(container);
        }

        public void DesseleccinarTodos(bool CancelSelectionChangeEvent)
        {
            bool old = CancelSelectionChange;
            // The caller's choice applies only to this call; the previous flag is put back
            // afterwards.
            CancelSelectionChange = CancelSelectionChangeEvent;
            SetSelection(new List<ItemContainer>());
            CancelSelectionChange = old;
        }

        void SetSelection(List<ItemContainer> rows)
        {
            object[] oldItems = m_selected.Select(c => c.Item).ToArray();
            // Rows that stay in the new selection are not switched off and on again.
            foreach (ItemContainer c in m_selected.ToArray())
                if (!rows.Contains(c)) SetSelectedSilently(c, false);
            m_selected.Clear();
            foreach (ItemContainer c in rows) { m_selected.Add(c); SetSelectedSilently(c, true); }
            // SelectionChanged is raised once for the whole change, comparing old and new items.
            RaiseSelectionChanged(oldItems);
        }

        static void SetSelectedSilently(ItemContainer c, bool selected)
        {
            bool cancel = c.CancelSelectedUnselectedEvent;
            // The row's flag is held true while IsSelected changes, and its earlier value is
            // restored afterwards.
            c.CancelSelectedUnselectedEvent = true;
            c.IsSelected = selected;
            c.CancelSelectedUnselectedEvent = cancel;
        }

        void RaiseSelectionChanged(object[] oldItems)
        {
            object[] newItems = m_selected.Select(c => c.Item).ToArray();
            // SequenceEqual checks order, so going from [A, B] to [B, A] counts as a change; with
            // no difference, or while CancelSelectionChange is set, nothing is raised.
            if (oldItems.SequenceEqual(newItems) || CancelSelectionChange) return;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(oldItems, newItems));
        }

        void OnContainerSelected(object sender, EventArgs e)
        {
            ItemContainer c = sender as ItemContainer;
            // The Selected event is shared by every tree's rows, so rows that belong to another
            // tree are ignored.
            if (c == null || c.m_treeView != this) return;
            object[] oldItems = m_selected.Select(x => x.Item).ToArray();
            // Without Ctrl, every other selected row is switched off silently and dropped; with
            // Ctrl, the row is added to the current selection.
            if (!CtrlHeld())
                foreach (ItemContainer other in m_selected.ToArray())
                    if (other != c) { SetSelectedSilently(other, false); m_selected.Remove(other); }
            if (!m_selected.Contains(c)) m_selected.Add(c);
            RaiseSelectionChanged(oldItems);
        }

        void OnContainerUnselected(object sender, EventArgs e)
        {
            ItemContainer c = sender as ItemContainer;
            // Rows that were not in this tree's selection are ignored, so no empty change is
            // raised.
            if (c == null || c.m_treeView != this || !m_selected.Contains(c)) return;
            object[] oldItems = m_selected.Select(x => x.Item).ToArray();
            m_selected.Remove(c);
            RaiseSelectionChanged(oldItems);
        }

        static bool CtrlHeld()
        {
            return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        }

        // ---- pointer, drag and drop, rename, delete -----------------------------------------------------

        void OnEnable()
        {
            // The ItemContainer events are static, so subscribing only while enabled keeps a
            // disabled tree from reacting to rows.
            ItemContainer.Selected += OnContainerSelected;
            ItemContainer.Unselected += OnContainerUnselected;
            ItemContainer.PointerDown += OnPointerDownItem;
            ItemContainer.BeginDrag += OnBeginDragItem;
            ItemContainer.Drop += OnDropItem;
            ItemContainer.EndDrag += OnEndDragItem;
        }

        void OnDisable()
        {
            ItemContainer.Selected -= OnContainerSelected;
            ItemContainer.Unselected -= OnContainerUnselected;
            ItemContainer.PointerDown -= OnPointerDownItem;
            ItemContainer.BeginDrag -= OnBeginDragItem;
            ItemContainer.Drop -= OnDropItem;
            ItemContainer.EndDrag -= OnEndDragItem;
        }

        void OnPointerDownItem(ItemContainer sender, PointerEventData eventData)
        {
            if (sender == null || sender.m_treeView != this) return;
            // Ctrl on an already selected row switches it off; any other press sets IsSelected to
            // true.
            if (CtrlHeld() && sender.IsSelected) sender.IsSelected = false;
            else sender.IsSelected = true;
        }

        ItemDragArgs DragArgs()
        {
            // The item array and the container array are parallel, index for index.
            return new ItemDragArgs(m_dragging.Select(c => c.Item).ToArray(), m_dragging.ToArray());
        }

        void OnBeginDragItem(ItemContainer sender, PointerEventData eventData)
        {
            if (sender == null || sender.m_treeView != this || !CanDrag) return;
            m_dragging.Clear();
            // Only selected rows whose CanDrag is set are dragged, whichever row the drag started
            // on; with none, no drag begins.
            m_dragging.AddRange(m_selected.Where(c => c.CanDrag));
            if (m_dragging.Count == 0) return;
            ItemBeginDrag?.Invoke(this, DragArgs());
        }

        /// <summary>True when every dragged row's data is of this type (nothing dragged: true).</summary>
        public bool CanDragOverType(int tipo)
        {
            // Items that are not ItemDataTreeviewBase pass: dragging two rows of Tipo 3 and one
            // plain object gives true for 3 and false for 4.
            return m_dragging.All(c => !(c.Item is ItemDataTreeviewBase d) || d.Tipo == tipo);
        }

        void OnDropItem(ItemContainer target, PointerEventData eventData)
        {
            // A drop with no drag in progress, or onto one of the dragged rows, is ignored.
            if (target == null || target.m_treeView != this || m_dragging.Count == 0 || m_dragging.Contains(target)) return;
            ItemDropAction action = DropActionAt(target, eventData);
            ItemBeforeDropAndBeforeEndDrag?.Invoke(this, DragArgs());
            ItemContainer[] dragged = m_dragging.ToArray();
            // With several handlers on the delegate, only the last handler's return value decides.
            bool cancel = DropElementPTW_CancelEvent != null && DropElementPTW_CancelEvent(dragged, target, action, target.SobreTipoDistinto);
            if (!cancel) ItemDrop?.Invoke(this, new ItemDropArgs(dragged.Cast<object>().ToArray(), target, action, false));
        }

        /// <summary>Upper quarter of the row: before it; lower quarter: after it; else: as its last child.</summary>
        static ItemDropAction DropActionAt(ItemContainer target, PointerEventData eventData)
        {
            RectTransform rt = target.transform as RectTransform;
            if (rt == null || eventData == null) return ItemDropAction.SetLastChild;
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out local)) return ItemDropAction.SetLastChild;
            Rect r = rt.rect;
            if (r.height <= 0f) return ItemDropAction.SetLastChild;
            // t is measured from the bottom of the rect: with height 20, 17 units up gives 0.85
            // (SetPrevSibling), 3 up gives 0.15 (SetNextSibling) and 10 up gives 0.5
            // (SetLastChild). When the point or the rect cannot be used, the result is
            // SetLastChild.
            float t = (local.y - r.yMin) / r.height;
            return t > 0.75f ? ItemDropAction.SetPrevSibling : t < 0.25f ? ItemDropAction.SetNextSibling : ItemDropAction.SetLastChild;
        }

        void OnEndDragItem(ItemContainer sender, PointerEventData eventData)
        {
            if (sender == null || sender.m_treeView != this || m_dragging.Count == 0) return;
            // The args are built before m_dragging is cleared, so ItemEndDrag still receives the
            // dragged rows.
            ItemDragArgs args = DragArgs();
            m_dragging.Clear();
            ItemEndDrag?.Invoke(this, args);
        }

        public void EndRename(ItemDataTreeviewBase data)
        {
            Rename_EndEvent?.Invoke(data);
        }

        void Update()
        {
            // Checked every frame; GetKeyDown is true only in the frame the key goes down, so
            // holding Delete asks only once.
            if (Input.GetKeyDown(KeyCode.Delete) && (m_selected.Count > 0 || SeleccionadosenEscena.Count > 0))
                Preguntar_ItemDeletePTW?.Invoke(this, EventArgs.Empty);
        }

        // ---- rows -------------------------------------------------------------------------------------

        TreeViewItem RowOf(object item)
        {
            if (item == null) return null;
            // Linear search by Equals; the first matching row wins, and a match that is not a
            // TreeViewItem gives null.
            foreach (ItemContainer c in m_itemContainers) if (Equals(c.Item, item)) return c as TreeViewItem;
            return null;
        }

        IEnumerable<ItemContainer> Descendants(TreeViewItem row)
        {
            int i = m_itemContainers.IndexOf(row);
            if (i < 0) yield break;
            for (int k = i + 1; k < m_itemContainers.Count; k++)
            {
                TreeViewItem t = m_itemContainers[k] as TreeViewItem;
                // Stops at the first row that is not below the given row, which is only correct
                // while subtrees are contiguous.
                if (t == null || !IsDescendantOf(t, row)) yield break;
                yield return t;
            }
        }

        static bool IsDescendantOf(TreeViewItem t, TreeViewItem ancestor)
        {
            for (TreeViewItem p = t.Parent; p != null; p = p.Parent) if (p == ancestor) return true;
            return false;
        }

        int LastDescendantIndex(TreeViewItem row)
        {
            int last = m_itemContainers.IndexOf(row);
            // Returns the row's own index when it has no shown descendants, and -1 when the row is
            // not shown.
            foreach (ItemContainer c in Descendants(row)) last = m_itemContainers.IndexOf(c);
            return last;
        }

        TreeViewItem CreateRow(object item, TreeViewItem parent, int index)
        {
            // Without a prefab, a bare GameObject with a RectTransform is used.
            GameObject go = ItemContainerPrefab != null ? Instantiate(ItemContainerPrefab) : new GameObject("TreeViewItem", typeof(RectTransform));
            // false keeps the row's local layout values instead of its world position.
            go.transform.SetParent(Content != null ? (Transform)Content : transform, false);
            go.SetActive(true);
            TreeViewItem row = go.GetComponent<TreeViewItem>() ?? go.AddComponent<TreeViewItem>();
            row.m_treeView = this;
            row.Item = item;
            row.Parent = parent;
            // Depth is one more than the parent's, and 0 for roots.
            int depth = parent != null && m_depth.TryGetValue(parent, out int d) ? d + 1 : 0;
            m_depth[row] = depth;
            row.m_indent = depth * Indent;
            // The index is clamped so an out-of-range value puts the row first or last instead of
            // throwing.
            index = Mathf.Clamp(index, 0, m_itemContainers.Count);
            m_itemContainers.Insert(index, row);
            go.transform.SetSiblingIndex(index);

            var args = new TreeViewItemDataBindingArgs { Item = item, ItemPresenter = go };
            // Handlers run before CanExpand is set, so they can report children through
            // HasChildren.
            ItemDataBinding?.Invoke(this, args);
            ItemDataTreeviewBase data = item as ItemDataTreeviewBase;
            row.CanExpand = args.HasChildren || (data != null && data.TieneHijos);
            if (data != null)
            {
                data.TreeViewItem = row;
                // The data keeps a link to its row, and data already marked expanded opens its new
                // row again.
                if (data.IsExpanded && row.CanExpand) row.IsExpanded = true;
            }
            return row;
        }

        void RemoveRow(ItemContainer c)
        {
            m_itemContainers.Remove(c);
            m_depth.Remove(c);
            // Removing a row also drops it from the selection, without raising SelectionChanged.
            m_selected.Remove(c);
            DestroyRow(c);
        }

        static void DestroyRow(ItemContainer c)
        {
            if (c == null) return;
            // Rows with a PadreDeshabilitado are passed to Ocultar and are not destroyed.
            if (c.PadreDeshabilitado != null) c.Ocultar();
            else Destroy(c.gameObject);
        }
    }
}
