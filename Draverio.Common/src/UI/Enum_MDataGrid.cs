/*
 * Data grid option values: None is 0 and FullLineSelecting is 1.
 */
using System.Windows;

namespace Draverio.Common.UI
{
    public enum Enum_MDataGrid
    {
        None = 0x00,

        FullLineSelecting = 0x01,
    }
}
