/*
 * Directions are distinct powers of two; None is zero.
 */
namespace Draverio.View.CodeSys
{
    public enum Enum_PouDirection
    {
        None = 0,
        Left = 1,
        Right = 2,
        Up = 4,
        Down = 8
    }
}
