// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): EnhancedScrollerCellView, the base of a scroller's
// cell views (identifier for recycling, the data and cell index it shows, whether it is in use).
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        /// <summary>Cell views with the same identifier are recycled for each other (the prefab's name when empty).</summary>
        public string cellIdentifier;
        [HideInInspector] public int cellIndex;
        [HideInInspector] public int dataIndex;
        [HideInInspector] public bool active;

        /// <summary>Called by EnhancedScroller.RefreshActiveCellViews on each cell view in use.</summary>
        public virtual void RefreshCellView() { }
    }
}
