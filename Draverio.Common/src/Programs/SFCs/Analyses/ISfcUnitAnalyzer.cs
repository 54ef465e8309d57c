using System.Windows;
namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 物件本身的檢查結果。
    /// </summary>
    public enum Enum_SfcUnitContext
    {
        /// <summary>
        /// 錯誤。
        /// </summary>
        Invalid,
        /// <summary>
        /// 已存在。
        /// </summary>
        Occupied,
        /// <summary>
        /// 前面可插入。
        /// </summary>
        InsertBefore,
        /// <summary>
        /// 後面可插入。
        /// </summary>
        InsertAfter
    }
    /// <summary>
    /// 物件分析器。
    /// </summary>
    public interface ISfcUnitAnalyzer
    {
        /// <summary>
        /// Cell column being analysed.
        /// </summary>
        int X { get; }
        /// <summary>
        /// Cell row being analysed.
        /// </summary>
        int Y { get; }

        /// <summary>
        /// Checks whether a unit of unittype may be placed at X, Y.
        /// </summary>
        ISfcUnitContext AssertInsert(ISfcType unittype);
        /// <summary>
        /// Checks an existing unit of unittype at X, Y.
        /// </summary>
        ISfcUnitContext AssertExists(ISfcType unittype);
    }
    /// <summary>
    /// 物件本身的檢查結果。
    /// </summary>
    public interface ISfcUnitContext : ISfcContext
    {
        /// <summary>
        /// Outcome of the check. Read Error when IsValid is false.
        /// </summary>
        Enum_SfcUnitContext E { get; }

        /// <summary>
        /// Cell that connects above the unit.
        /// </summary>
        ISfcPoint Up { get; }
        /// <summary>
        /// Unit found at the Up cell.
        /// </summary>
        ISfcUnit UpUnit { get; }
        /// <summary>
        /// Cell that connects below the unit.
        /// </summary>
        ISfcPoint Down { get; }
        /// <summary>
        /// Unit found at the Down cell.
        /// </summary>
        ISfcUnit DownUnit { get; }
        /// <summary>
        /// Column that the result applies to.
        /// </summary>
        int X { get; }
        /// <summary>
        /// Row that the result applies to.
        /// </summary>
        int Y { get; }
    }
}
