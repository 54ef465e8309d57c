/*
 * Resize edge flags that combine; for example, Left|Up gives 5.
 */
namespace Draverio.Common.UI.DataGrids
{
    public enum Enum_MDataGridResizeMode
    {
        None = 0,
        Left = 1,
        Right = 2,
        Up = 4,
        Down = 8,
    }
}
