/*
 * Wraps one selectable output address for an IPlaneContactItem.
 */
namespace Draverio.Common.Params
{
    public interface IPlaneContactOutput
    {
        int Address { get; }
    }
}
