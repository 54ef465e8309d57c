/*
 * I/O polarity: Positive 0, Negative 1.
 */
namespace Draverio.Common.Params
{
    /// <summary>
    /// Reverse
    /// </summary>
    public enum Enum_IOReverse
    {
        Positive = 0,
        Negative = 1
    }
}
