// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): the delegate a scroller asks for its cells, in the
// version the scripts implement (with the author's virtual paging: DameMasElementos, PaginadorVirtualActivo).
namespace EnhancedUI.EnhancedScroller
{
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
        /// <summary>Asked when the last cell comes into view while paging is active: load numeroelementos more after LastCellIndex.</summary>
        void DameMasElementos(EnhancedScroller scroller, int LastCellIndex, int numeroelementos);
        bool PaginadorVirtualActivo();
    }
}
