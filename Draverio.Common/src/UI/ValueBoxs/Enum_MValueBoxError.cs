/*
 * Value box input errors: overflow, not an int, not a double, or not even.
 */
namespace Draverio.Common.UI.ValueBoxs
{
    public enum Enum_MValueBoxError
    {
        Ok,
        Overflow,
        NotInt,
        NotDouble,
        NotEven,
    }
}
