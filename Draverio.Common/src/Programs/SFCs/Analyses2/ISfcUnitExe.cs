/*
 * Declares a per-unit analysis result: the SFC unit, two integer status lists, and an error.
 */
using Draverio.Common.Programs.SFCs.Analyses;
using System.Collections.Generic;
namespace Draverio.Common.Programs.SFCs.Analyses2
{
    /// <summary>
    /// 物件分析結果。
    /// </summary>
    public interface ISfcUnitExe
    {
        ISfcUnit Unit { get; }
        IList<int> CondStatus { get; }
        IList<int> TranStatus { get; }
        ISfcError Error { get; }
    }
}
