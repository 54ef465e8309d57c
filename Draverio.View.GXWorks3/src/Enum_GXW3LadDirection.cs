
/*
 * Direction values, each a separate bit, so directions combine with OR.
 */
namespace Draverio.View.GXWorks3
{
    public enum Enum_GXW3LadDirection : int
    {
        None = 0,
        Up = 0x01,
        Down = 0x02,
        Left = 0x04,
        Right = 0x08,
    }
}
