// Stand-in for the author's EnhancedScrollerPTW, a renamed copy of EnhancedScroller (EnhancedUI.EnhancedScroller)
// used by the record grid; it adds finding the cell view that shows a data index.
namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerPTW : EnhancedScroller
    {
        /// <summary>The active cell view showing dataIndex, or null when it is not in view.</summary>
        public EnhancedScrollerCellView GetCellByIndex(int dataIndex)
        {
            for (int i = 0; i < _activeCellViews.Count; i++)
                if (_activeCellViews[i] != null && _activeCellViews[i].dataIndex == dataIndex) return _activeCellViews[i];
            return null;
        }
    }
}
