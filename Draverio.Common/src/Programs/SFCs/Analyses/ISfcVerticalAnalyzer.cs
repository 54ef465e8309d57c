/*
 * Declares the vertical line check. An analyzer is bound to column X and the row span from Y0 to
 * Y1. AssertInsert and AssertExists each take a line type and return a context. The context
 * repeats that span and gives the point and unit found above and below.
 */
namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 垂直線路的檢查結果。
    /// </summary>
    public enum Enum_SfcVerticalContext
    {
        /// <summary>
        /// 錯誤。
        /// </summary>
        Invalid,
        /// <summary>
        /// 已存在。
        /// </summary>
        Occupied
    }
    /// <summary>
    /// 垂直線路分析器。
    /// </summary>
    public interface ISfcVerticalAnalyzer
    {
        int X { get; }
        int Y0 { get; }
        int Y1 { get; }

        ISfcVerticalContext AssertInsert(ISfcType linetype);
        ISfcVerticalContext AssertExists(ISfcType linetype);
    }
    /// <summary>
    /// 垂直線路的檢查結果。
    /// </summary>
    public interface ISfcVerticalContext : ISfcContext
    {
        /// <summary>
        /// This enum has only Invalid and Occupied, while the horizon and unit contexts also have
        /// InsertBefore and InsertAfter.
        /// </summary>
        Enum_SfcVerticalContext E { get; }

        ISfcPoint Up { get; }
        ISfcUnit UpUnit { get; }
        ISfcPoint Down { get; }
        ISfcUnit DownUnit { get; }
        int X { get; }
        int Y0 { get; }
        int Y1 { get; }
    }
}
