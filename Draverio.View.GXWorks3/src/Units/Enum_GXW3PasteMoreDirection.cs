
/*
 * Direction for repeated pasting: Down is 0 and the default, and Right is 1.
 */
namespace Draverio.View.GXWorks3.Units
{
    public enum Enum_GXW3PasteMoreDirection : int
    {
        Down,
        Right,
    }
}
