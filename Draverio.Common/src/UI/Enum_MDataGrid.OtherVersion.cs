/*
 * Data-grid options; FullLineSelecting is bit 0, and None sets no bits.
 */
namespace Draverio.Common.UI
{
    public enum Enum_MDataGrid
    {
        None = 0x00000000,
        FullLineSelecting = 0x00000001
    }
}
