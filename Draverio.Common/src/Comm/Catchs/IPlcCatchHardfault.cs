using Draverio.Common.Collection;

namespace Draverio.Common.Comm.Catchs
{
    /// <summary>
    /// The registers a PLC reports after a hard fault, one item each.
    /// </summary>
    public interface IPlcCatchHardfault : IQList<IPlcCatchItem>
    {
    }
}
