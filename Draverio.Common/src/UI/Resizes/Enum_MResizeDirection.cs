/*
 * Resize edge flags that combine; for example, Right|Down gives 10.
 */
namespace Draverio.Common.UI.Resizes
{
    public enum Enum_MResizeDirection
    {
        None    = 0,
        Left    = 1,
        Right   = 2,
        Up      = 4,
        Down    = 8,
    }
}
