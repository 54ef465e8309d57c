namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// The line model of a POU's ST code under monitoring (the editor's StMonitorCore).
    /// </summary>
    public interface IStMonitorCore
    {
        IPou Pou { get; }
    }
}
