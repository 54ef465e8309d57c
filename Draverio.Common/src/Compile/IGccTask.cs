/*
 * One tool invocation for a project and a device, holding IGccArg items and lists of source and
 * target files. Execute returns a string, Kill and ToKill deal with stopping the task, and
 * GetResults turns an error log into IGccResult entries.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.Devices;
using System.Collections.Generic;

namespace Draverio.Common.Compile
{
    public interface IGccTask : IQList<IGccArg>
    {
        IProject Pro { get; }
        IDevice Dev { get; }
        string ExecuteFile { get; set; }
        bool ToKill { get; }
        bool IsCritical { get; set; }
        object Tag { get; set; }
        IList<string> SourceFiles { get; }
        IList<string> TargetFiles { get; }
        string Execute();
        void Kill();
        void AddArg(IGccArg arg);
        IList<IGccResult> GetResults(string errorlog);
    }
}
