/*
 * Search directions First, Previous, Next and Last, numbered 0 to 3.
 */
namespace Draverio.Translators.GX
{
    public enum GXFileSearchDirection
    {
        First,
        Previous,
        Next,
        Last,
    }
}
