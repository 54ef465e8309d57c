using Draverio.Common.Collection;
namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 合併種類。
    /// </summary>
    public enum Enum_SfcMerge
    {
        /// <summary>
        /// Merge kinds. Members and order mirror Enum_SfcBranch, so keep the two enums in step.
        /// </summary>
        StepTran, TranStep, HLine1, HLine2,
        // The kinds the code makers of 030 switch on
        Open, Loop_Close, ERROR, ZERO, NOCLEAR
    }
    /// <summary>
    /// 合併。
    /// </summary>
    public interface ISfcMerge
    {
        /// <summary>
        /// 所屬合併群組。
        /// </summary>
        ISfcMergeGroup Parent { get; }
        /// <summary>
        /// 合併種類。
        /// </summary>
        Enum_SfcMerge E { get; }
        /// <summary>
        /// 終點物件。
        /// </summary>
        ISfcUnit To { get; }
    }
    /// <summary>
    /// 合併群組。
    /// </summary>
    public interface ISfcMergeGroup : IQList<ISfcMerge>, ISfcCodeMaker
    {
        /// <summary>
        /// 終點物件。
        /// </summary>
        ISfcUnit To { get; }
    }
}
