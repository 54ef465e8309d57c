using Draverio.Common.Collection;
using System;
using System.Collections.Generic;
namespace Draverio.Common.Programs.SFCs.Analyses
{
    /// <summary>
    /// 水平線路結構的檢查結果。
    /// </summary>
    public enum Enum_SfcHorizonContext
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
        /// 前面可連結。
        /// </summary>
        InsertBefore,
        /// <summary>
        /// 後面可連結。
        /// </summary>
        InsertAfter
    }
    /// <summary>
    /// 水平線路分析器。
    /// </summary>
    public interface ISfcHorizonAnalyzer : IDisposable
    {
        /// <summary>
        /// Row of the horizontal line being analysed.
        /// </summary>
        int Y { get; }
        /// <summary>
        /// Left end of the scanned span, in cells.
        /// </summary>
        int X0 { get; }
        /// <summary>
        /// Right end of the scanned span. X0 is expected to be at most X1.
        /// </summary>
        int X1 { get; }

        /// <summary>
        /// Checks whether a line of linetype may be placed on row Y across X0..X1. The result
        /// carries the reason when it may not.
        /// </summary>
        ISfcHorizonContext AssertInsert(ISfcType linetype);
        /// <summary>
        /// Checks an existing line of linetype on this span, instead of a planned insert.
        /// </summary>
        ISfcHorizonContext AssertExists(ISfcType linetype);
    }
    /// <summary>
    /// 水平線路結構的檢查結果。
    /// </summary>
    public interface ISfcHorizonContext : ISfcContext
    {
        /// <summary>
        /// Invalid and Occupied report a rejected or existing line. InsertBefore and InsertAfter
        /// report which side the line can connect on.
        /// </summary>
        Enum_SfcHorizonContext E { get; }
        /// <summary>
        /// Row that the result applies to.
        /// </summary>
        int Y { get; }
        /// <summary>
        /// Left end of the span that the result applies to.
        /// </summary>
        int X0 { get; }
        /// <summary>
        /// Right end of the span that the result applies to.
        /// </summary>
        int X1 { get; }

        /// <summary>
        /// Cells above the line that feed into it.
        /// </summary>
        IList<ISfcPoint> Ups { get; }
        /// <summary>
        /// Cells below the line that it feeds.
        /// </summary>
        IList<ISfcPoint> Downs { get; }
        /// <summary>
        /// Units found at the Ups points.
        /// </summary>
        IList<ISfcUnit> UpUnits { get; }
        /// <summary>
        /// Units found at the Downs points.
        /// </summary>
        IList<ISfcUnit> DownUnits { get; }

        /// <summary>
        /// 取得水平線路的結構類型。
        /// </summary>
        /// <returns>結構類型。</returns>
        Enum_SfcHorizonStruct GetStruct();
        /// <summary>
        /// 查詢是否為步階連向轉移。
        /// </summary>
        /// <param name="linetype">線路類型。</param>
        /// <returns>查詢結果。</returns>
        bool IsStepToTran(ISfcType linetype);
    }
}
