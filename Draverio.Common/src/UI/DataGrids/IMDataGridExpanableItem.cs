/*
 * Item operations keyed by a column index, in which the delta forms weigh two sample items, item0
 * and item1, against a from item.
 */
namespace Draverio.Common.UI.DataGrids
{
    public interface IMDataGridExpanableItem
    {
        bool SameDelta(int column, UI.DataGrids.IMDataGridExpanableItem from, UI.DataGrids.IMDataGridExpanableItem item0, UI.DataGrids.IMDataGridExpanableItem item1);
        void MoveDelta(int column, UI.DataGrids.IMDataGridExpanableItem from, UI.DataGrids.IMDataGridExpanableItem item0, UI.DataGrids.IMDataGridExpanableItem item1);
        void Move(int column, UI.DataGrids.IMDataGridExpanableItem from);

        /// <summary>
        /// Answers, for a single column, whether this item's value can be increased.
        /// </summary>
        bool CanIncreace(int column);

        string GetText(int column);
        /// <summary>
        /// This text overload takes the same from, item0 and item1 items as SameDelta and
        /// MoveDelta, plus an integer multiply factor.
        /// </summary>
        string GetText(int column, UI.DataGrids.IMDataGridExpanableItem from, UI.DataGrids.IMDataGridExpanableItem item0, UI.DataGrids.IMDataGridExpanableItem item1, int multiply);
    }
}
