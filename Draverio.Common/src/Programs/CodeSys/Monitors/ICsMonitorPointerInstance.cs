namespace Draverio.Common.Programs.CodeSys.Monitors
{
    /// <summary>
    /// The instance a monitored pointer points to.
    /// </summary>
    public interface ICsMonitorPointerInstance : ICsMonitorRelative
    {
    }
}
