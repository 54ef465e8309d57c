/*
 * Holds a named caught item with a settable message text.
 */
namespace Draverio.Common.Comm.Catchs
{
    public interface IPlcCatchItem
    {
        string Name { get; set; }
        string Message { get; set; }
    }
}
