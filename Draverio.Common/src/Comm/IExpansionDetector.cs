/*
 * Detects expansion units over a comm system for given controller info, then exposes the results,
 * last error and Completed or Failed events. Analyze checks the findings against a project or its
 * parameters and returns a report.
 */
using Draverio.Common.Params;
using System;
using System.Collections.Generic;

namespace Draverio.Common.Comm
{
    public interface IExpansionDetector
    {
        bool IsActive { get; }
        ICommSystem Com { get; }
        IPlcInfo PlcInfo { get; set; }
        IList<ExpansionDetectResult> DetectResult { get; }
        Enum_ExpansionDetectError LastError { get; }

        void Execute();
        void ExecuteEx(Enum_ExpansionDetectFlag flag);

        ExpansionDetectReport Analyze(IProject project);
        ExpansionDetectReport Analyze(IProjectParams para);

        event EventHandler Failed;
        event EventHandler Completed;
    }
}
