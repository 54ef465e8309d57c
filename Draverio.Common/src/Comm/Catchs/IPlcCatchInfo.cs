using Draverio.Common.Collection;

namespace Draverio.Common.Comm.Catchs
{
    /// <summary>
    /// The versions and other facts a PLC reports about itself, one item each.
    /// </summary>
    public interface IPlcCatchInfo : IQList<IPlcCatchItem>
    {
    }
}
