using Draverio.Common.Collection;
namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 分支種類。
    /// </summary>
    public enum Enum_SfcBranch
    {
        /// <summary>
        /// Branch kinds. Members and order mirror Enum_SfcMerge, so keep the two enums in step.
        /// </summary>
        StepTran, TranStep, HLine1, HLine2,
        // The kinds the code makers of 030 switch on
        Open, Loop_Close, ERROR, ZERO, NOCLEAR
    }
    /// <summary>
    /// 分支。
    /// </summary>
    public interface ISfcBranch : IQList<ISfcUnit>
    {
        /// <summary>
        /// 所屬分支群組。
        /// </summary>
        ISfcBranchGroup Parent { get; }
        /// <summary>
        /// 分支種類。
        /// </summary>
        Enum_SfcBranch E { get; }
        /// <summary>
        /// 起始物件。
        /// </summary>
        ISfcUnit From { get; }
    }
    /// <summary>
    /// 分支群組。
    /// </summary>
    public interface ISfcBranchGroup : IQList<ISfcBranch>, ISfcCodeMaker
    {
        /// <summary>
        /// 起始物件。
        /// </summary>
        ISfcUnit From { get; }
    }
}
