namespace Draverio.Common.Mains.Monitor
{
    /// <summary>
    /// An element the monitor notifies on every pass, whether or not its value changed.
    /// </summary>
    public interface IMonitorViewportElement_ForceNotice : IMonitorViewportElement
    {
    }
}
