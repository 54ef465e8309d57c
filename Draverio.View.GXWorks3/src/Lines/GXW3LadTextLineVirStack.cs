/*
 * Declares an internal class in this namespace that has no members.
 */
namespace Draverio.View.GXWorks3.Lines
{
    internal class GXW3LadTextLineVirStack
    {
    }
}
