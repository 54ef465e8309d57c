/*
 * Wraps one overflow invoke option value, offered by IPlaneContactItem.OverflowInvokeList.
 */
namespace Draverio.Common.Params
{
    public interface IPlaneContactOverflowInvokeMode
    {
        Enum_PlaneContactOverflowInvokeMode E { get; }
    }
}
