namespace Draverio.Common.Comm.Commands.Monitors
{
    /// <summary>
    /// A monitor frame; each of its segments points back to it through IMonitorSegment.Parent.
    /// </summary>
    public interface IMonitorPackage : ICommPackage
    {
    }
}
