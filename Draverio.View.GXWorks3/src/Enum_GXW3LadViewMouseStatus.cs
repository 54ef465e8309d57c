
/*
 * Mouse-interaction states, numbered in order from zero, so Free is the default.
 */
namespace Draverio.View.GXWorks3
{
    public enum Enum_GXW3LadViewMouseStatus : int
    {
        Free,
        Selecting,
        SelectingRow,
    }
}
