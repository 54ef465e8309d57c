namespace Draverio.Common.Programs.CodeSys.STs
{
    /// <summary>
    /// The view that shows a POU's ST code with its monitored values (the editor's StMonitorView).
    /// </summary>
    public interface IStMonitorView
    {
        IPou Pou { get; set; }

        void Update();
    }
}
