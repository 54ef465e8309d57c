/*
 * Wraps one reverse option value, as offered by IIOLogic.ReverseList.
 */
namespace Draverio.Common.Params
{
    public interface IIOReverse
    {
        Enum_IOReverse E { get; }
    }
}
