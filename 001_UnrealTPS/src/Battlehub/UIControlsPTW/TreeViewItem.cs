// Stand-in for Battlehub UIControls (author-modified fork Battlehub.UIControlsPTW; not in the tree):
// TreeViewItem, the container of one tree row (an ItemContainer): its parent row, depth, whether it can expand and
// is expanded (expanding asks its TreeView for the children), and the parent line drawn beside its children.
using UnityEngine;
using UnityEngine.UI;

namespace Battlehub.UIControlsPTW
{
    public class TreeViewItem : ItemContainer
    {
        TreeViewItem m_parent;
        bool m_isExpanded;
        bool m_canExpand;

        public TreeViewItem Parent
        {
            get { return m_parent; }
            internal set { m_parent = value; }
        }

        public bool CanExpand
        {
            get { return m_canExpand; }
            set
            {
                m_canExpand = value;
                if (m_expander != null) m_expander.gameObject.SetActive(value);
            }
        }

        /// <summary>True when the row's data has children.</summary>
        public bool HasChildren
        {
            get
            {
                ItemDataTreeviewBase data = Item as ItemDataTreeviewBase;
                return data != null && data.TieneHijos;
            }
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set
            {
                if (m_isExpanded == value) return;
                m_isExpanded = value;
                ItemDataTreeviewBase data = Item as ItemDataTreeviewBase;
                if (data != null) data.IsExpanded = value;
                if (m_expander != null && m_expander.m_toggle != null) m_expander.m_toggle.SetIsOnWithoutNotify(value);
                if (m_treeView == null) return;
                if (value) m_treeView.ExpandContainer(this);
                else m_treeView.CollapseContainer(this);
            }
        }

        /// <summary>Selects the row raising the selection events (IsSelected with DispararEventoOnSelect on).</summary>
        public bool IsSelectedBase
        {
            get { return IsSelected; }
            set
            {
                DispararEventoOnSelect = true;
                IsSelected = value;
            }
        }

        protected override void AwakeOverride()
        {
            base.AwakeOverride();
            if (m_expander == null) m_expander = GetComponentInChildren<TreeViewExpander>(true);
            if (m_expander == null)
            {
                var go = new GameObject("Expander", typeof(RectTransform));
                go.transform.SetParent(transform, false);
                Toggle toggle = go.AddComponent<Toggle>();
                toggle.graphic = go.AddComponent<Image>();
                m_expander = go.AddComponent<TreeViewExpander>();
                m_expander.m_toggle = toggle;
            }
            if (LineaParent == null)
            {
                var go = new GameObject("LineaParent", typeof(RectTransform));
                go.transform.SetParent(transform, false);
                LineaParent = go.AddComponent<Image>();
                go.SetActive(false);
            }
            if (Selection == null)
            {
                Selection = GetComponent<Graphic>();
                if (Selection == null)
                {
                    var go = new GameObject("Selection", typeof(RectTransform));
                    go.transform.SetParent(transform, false);
                    Selection = go.AddComponent<Image>();
                }
            }
            if (CancelDrop == null)
            {
                CancelDrop = new GameObject("CancelDrop", typeof(RectTransform));
                CancelDrop.transform.SetParent(transform, false);
                CancelDrop.SetActive(false);
            }
        }

        /// <summary>The first child row shown under this one, or null.</summary>
        public TreeViewItem FirstChild()
        {
            return m_treeView != null ? m_treeView.FirstChildOf(this) : null;
        }

        /// <summary>The child row of this one shown after child, or null.</summary>
        public TreeViewItem NextChild(TreeViewItem child)
        {
            return m_treeView != null ? m_treeView.NextChildOf(this, child) : null;
        }

        /// <summary>Shows the parent line beside the children when the row is expanded and has some.</summary>
        public void UpdateLineaParent()
        {
            if (LineaParent == null) return;
            LineaParent.gameObject.SetActive(IsExpanded && FirstChild() != null);
        }
    }
}
