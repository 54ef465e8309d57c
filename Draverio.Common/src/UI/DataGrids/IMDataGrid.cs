/*
 * Members a data grid exposes: its items source and item list, a SelectionChanged event, selection
 * and mouse handling addressed by (x, y), drag mode, per-column item creation, and a brush for
 * each list item.
 */
namespace Draverio.Common.UI.DataGrids
{
    public interface IMDataGrid
    {
        System.Collections.IEnumerable ItemsSource { get; set; }
        System.Collections.IList Items { get; }

        event UI.DataGrids.MDataGridSelectionChangedEventHandler SelectionChanged;

        bool IsMulti();

        /// <summary>
        /// IsSelected and IsPlotSelected are two separate queries on the same (x, y) cell.
        /// </summary>
        bool IsSelected(int x, int y);
        bool IsPlotSelected(int x, int y);
        void Select(int x, int y);
        void SelectDown();
        void SelectUp();
        void Multi(int x, int y);

        bool IsDragMode { get; }
        void MouseTaskEnter(int x, int y);

        /// <summary>
        /// Builds a new item for a column, either from typed text or from an existing object in the
        /// second overload.
        /// </summary>
        object CreateItem(UI.DataGrids.MDataGridColumn column, string text);
        object CreateItem(UI.DataGrids.MDataGridColumn column, object newitem);

        System.Windows.Media.Brush GetBrushListItem(int id);
    }
}
