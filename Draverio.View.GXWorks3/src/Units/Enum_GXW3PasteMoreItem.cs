
/*
 * Has a single member, SoftElement, which is 0 and therefore also the default value.
 */
namespace Draverio.View.GXWorks3.Units
{
    public enum Enum_GXW3PasteMoreItem : int
    {
        SoftElement
    }
}
