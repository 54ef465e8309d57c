/*
 * Placeholder monitor entry that holds only a settable Index.
 */
using System.Windows.Threading;

namespace Draverio.Common.Programs.CodeSys.Monitors
{

    /// <summary>
    /// ct的监控空元素
    /// </summary>
    public interface ICsMonitorEmpty
    {
        int Index { get; set; }

    }

}
