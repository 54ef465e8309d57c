namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 分析檢查結果。
    /// </summary>
    public interface ISfcContext
    {
        /// <summary>
        /// 異常。
        /// </summary>
        ISfcError Error { get; }
        /// <summary>
        /// 是否有效。
        /// </summary>
        bool IsValid { get; }
    }
}
