/*
 * Wraps one selectable input address for an IPlaneContactItem.
 */
namespace Draverio.Common.Params
{
    public interface IPlaneContactInput
    {
        int Address { get; }
    }
}
