// Stand-in for Battlehub UIControls (author-modified fork Battlehub.UIControlsPTW; not in the tree):
// TreeViewExpander, the expand/collapse toggle of a tree row; toggling it expands or collapses its row.
using UnityEngine;
using UnityEngine.UI;

namespace Battlehub.UIControlsPTW
{
    public class TreeViewExpander : MonoBehaviour
    {
        public Toggle m_toggle;
        TreeViewItem m_item;

        void Awake()
        {
            if (m_toggle == null) m_toggle = GetComponent<Toggle>();
            m_item = GetComponentInParent<TreeViewItem>();
            if (m_toggle != null) m_toggle.onValueChanged.AddListener(OnToggle);
        }

        void OnToggle(bool on)
        {
            if (m_item != null && m_item.IsExpanded != on) m_item.IsExpanded = on;
        }

        /// <summary>Shows the collapsed state again when its row is parked for reuse.</summary>
        internal void DestroyFake()
        {
            if (m_toggle != null) m_toggle.SetIsOnWithoutNotify(false);
        }
    }
}
