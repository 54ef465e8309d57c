using System.Windows.Markup;

namespace Draverio.Common.UI.DataGrids
{
    /// <summary>
    /// An <see cref="MDataGrid"/> whose columns are written directly as its content in XAML.
    /// </summary>
    [ContentProperty(nameof(Columns))]
    public class MDataGridControl : MDataGrid
    {
    }
}
