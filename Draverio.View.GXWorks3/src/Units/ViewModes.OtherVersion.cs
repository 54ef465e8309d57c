/*
 * Names three display modes, numbered 0 to 2 in declaration order.
 */
namespace Draverio.View.GXWorks3.Units
{
    public enum ViewModes
    {
        List1,
        Tree,
        List3,
    }
}
