// Stand-in for Battlehub UIControls (Battlehub.UIControls) (author-modified fork; not in the tree): VirtualizingTreeViewItem,
// the component of one row of a VirtualizingTreeView (the item it shows, its indent, selection and expand state).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battlehub.UIControls
{
    /// <summary>What a row shows: the item, its parent in the tree, its depth and whether it is expanded.</summary>
    public class TreeViewItemContainerData
    {
        public object Item;
        public TreeViewItemContainerData Parent;
        public int Indent;
        public bool IsExpanded;
        public bool HasChildren;
        public bool CanDrag = true;
        public bool IsSelected;
    }

    public class VirtualizingTreeViewItem : MonoBehaviour, IPointerClickHandler
    {
        public Toggle m_toggle;
        public int IndentWidth = 20;
        protected VirtualizingTreeView m_treeView;
        TreeViewItemContainerData m_data = new TreeViewItemContainerData();
        bool m_awaken;

        public TreeViewItemContainerData TreeViewItemData
        {
            get { return m_data; }
            internal set { m_data = value ?? new TreeViewItemContainerData(); UpdateIndent(); }
        }

        /// <summary>The data item the row shows.</summary>
        public object Item
        {
            get { return m_data.Item; }
            set { m_data.Item = value; }
        }

        public bool IsSelected => m_data.IsSelected;

        public bool CanDrag
        {
            get { return m_data.CanDrag; }
            set { m_data.CanDrag = value; }
        }

        protected virtual void Awake()
        {
            if (m_awaken) return;
            m_awaken = true;
            AwakeOverride();
        }

        protected virtual void Start()
        {
        }

        public virtual void AwakeOverride()
        {
            if (m_toggle == null) m_toggle = GetComponentInChildren<Toggle>(true);
        }

        internal void Bind(VirtualizingTreeView treeView, TreeViewItemContainerData data)
        {
            m_treeView = treeView;
            Awake();
            TreeViewItemData = data;
        }

        /// <summary>Moves the row's content right by its depth (Indent = depth * IndentWidth).</summary>
        public virtual void UpdateIndent()
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (m_treeView == null || m_data.Item == null) return;
            bool add = m_treeView.InputProvider.Multiseleccion && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl));
            m_treeView.ClickItem(m_data.Item, add);
        }
    }
}
