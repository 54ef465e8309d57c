using Draverio.Common.Compares.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Common.Programs.SFCs.Analyses2;
using Draverio.Common.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// Signature for handlers that receive SfcCmdEventArgs; nothing in these contracts raises it.
    /// </summary>
    public delegate void SfcCmdEventHandler(object sender, SfcCmdEventArgs e);
    /// <summary>
    /// 編輯器狀態。
    /// </summary>
    public enum Enum_SfcStatus
    {
        /// <summary>
        /// 唯讀。
        /// </summary>
        Readonly,
        /// <summary>
        /// 可編輯。
        /// </summary>
        Editable,
        /// <summary>
        /// 監控。
        /// </summary>
        Monitor
    }
    /// <summary>
    /// SFC編輯器。
    /// </summary>
    public interface ISfc : IDisposable, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// 所屬梯形圖。
        /// </summary>
        ILad Lad { get; set; }

        /// <summary>
        /// 寬度（單位格數）。
        /// </summary>
        int Width { get; set; }
        /// <summary>
        /// 高度（單位格數）。
        /// </summary>
        int Height { get; set; }
        /// <summary>
        /// 是否包含註解。
        /// </summary>
        bool IsCommentVisible { get; set; }
        /// <summary>
        /// 是否自動。
        /// </summary>
        bool IsAutoActiveStart { get; set; }
        /// <summary>
        /// 編輯器目前狀態。
        /// </summary>
        Enum_SfcStatus Status { get; set; }
        /// <summary>
        /// 依索引值取得指定物件。
        /// </summary>
        /// <param name="x">水平索引值。</param>
        /// <param name="y">垂直索引值。</param>
        /// <returns>指定物件。</returns>
        ISfcUnit this[int x, int y] { get; set; }
        /// <summary>
        /// 所有步階列表。
        /// </summary>
        IList<ISfcUnit> Steps { get; }
        /// <summary>
        /// 所有轉態列表
        /// </summary>
        IList<ISfcUnit> Trans { get; }
        /// <summary>
        /// 目前異常列表。
        /// </summary>
        IList<ISfcError> Errors { get; set; }
        /// <summary>
        /// 選擇項目。
        /// </summary>
        ISfcSelect Select { get; }
        /// <summary>
        /// 顯示模組。
        /// </summary>
        ISfcView View { get; set; }
        /// <summary>
        /// 上一次視窗範圍報告。
        /// </summary>
        ISfcViewportReport LastViewport { get; set; }

        /// <summary>
        /// 掃瞄指定範圍。
        /// </summary>
        /// <param name="x0">最左邊。</param>
        /// <param name="x1">最右邊。</param>
        /// <param name="y0">最上面。</param>
        /// <param name="y1">最下面。</param>
        /// <returns>掃瞄到的物件列表。</returns>
        IEnumerable<ISfcUnit> GetR(int x0, int x1, int y0, int y1);
        /// <summary>
        /// 全部掃瞄。
        /// </summary>
        IEnumerable<ISfcUnit> GetAll();
        /// <summary>
        /// 依據所包含接點找尋對應物件。
        /// </summary>
        /// <param name="net">接點。</param>
        /// <returns>對應物件。</returns>
        ISfcUnit GetContain(ILadNet net);
        /// <summary>
        /// 編輯差異群組。
        /// </summary>
        ISfcDifference Difference { get; set; }

        /// <summary>
        /// 產生射線分析結果。
        /// </summary>
        /// <param name="x">起始位置。</param>
        /// <param name="y">起始位置。</param>
        /// <param name="dir">方位。</param>
        /// <returns>分析結果。</returns>
        ISfcShooter Shooter(int x, int y, Enum_ISfcDirect dir);
        /// <summary>
        /// 產生水平線路分析結果。
        /// </summary>
        /// <param name="y">水平線路。</param>
        /// <param name="x0">從左到右掃瞄最小值。</param>
        /// <param name="x1">從左到右掃瞄最大值。</param>
        /// <returns>分析結果。</returns>
        ISfcHorizonAnalyzer HorizonAnalyzer(int y, int x0, int x1);
        /// <summary>
        /// 產生垂直線路分析結果。
        /// </summary>
        /// <param name="x">垂直線路。</param>
        /// <param name="y0">從上到下掃瞄最小值。</param>
        /// <param name="y1">從上到下掃瞄最大值。</param>
        /// <returns>分析結果。</returns>
        ISfcVerticalAnalyzer VerticalAnalyzer(int x, int y0, int y1);
        /// <summary>
        /// 產生物件分析結果。
        /// </summary>
        /// <param name="x">座標位置。</param>
        /// <param name="y">座標位置。</param>
        /// <returns>分析結果。</returns>
        ISfcUnitAnalyzer UnitAnalyzer(int x, int y);
        /// <summary>
        /// 產生水平線路分析結果。
        /// </summary>
        /// <param name="hline">水平線路物件。</param>
        /// <returns>分析結果。</returns>
        ISfcHorizonAnalyzer HorizonAnalyzer(ISfcUnit hline);
        /// <summary>
        /// 產生垂直線路分析結果。
        /// </summary>
        /// <param name="vline">垂直線路物件。</param>
        /// <returns>分析結果。</returns>
        ISfcVerticalAnalyzer VerticalAnalyzer(ISfcUnit vline);

        /// <summary>
        /// 掃瞄該SFC範圍內所有異常。
        /// </summary>
        /// <returns>異常列表。</returns>
        IList<ISfcError> GetErrors();
        /// <summary>
        /// 掃瞄該SFC範圍內所有主代碼群組。
        /// </summary>
        /// <returns>主代碼群組列表。</returns>
        IList<ISfcCodeMaker> GetCodeMakers();
        /// <summary>
        /// 掃瞄該SFC範圍內所有客體執行物件。
        /// </summary>
        /// <returns>客體分析結果列表。</returns>
        IList<ISfcUnitExe> GetUnitExes();
        /// <summary>
        /// 取得分析過的拓譜結果。
        /// </summary>
        /// <returns>拓譜結果。</returns>
        IList<ISfcUnit> GetSortedUnitList();

        /// <summary>
        /// 查詢是否可以執行相關指定命令。
        /// </summary>
        /// <param name="cmd">指定命令。</param>
        /// <returns>查詢結果。</returns>
        bool CanExecute(IMCommand cmd);
        /// <summary>
        /// 執行該指定相關命令。
        /// </summary>
        void Execute(IMCommand cmd);
        /// <summary>
        /// 查詢是否可以執行該SFC命令。
        /// </summary>
        /// <returns>查詢結果。</returns>
        bool CanExecute();
        /// <summary>
        /// 查詢是否可以回復。
        /// </summary>
        /// <returns>查詢結果。</returns>
        bool CanUndo();
        /// <summary>
        /// 查詢是否可以重作。
        /// </summary>
        /// <returns>查詢結果。</returns>
        bool CanRedo();
        /// <summary>
        /// 重設命令。
        /// </summary>
        void CmdReset();
        /// <summary>
        /// 執行SFC命令。
        /// </summary>
        void CmdSync(ISfcCmd cmd);
        /// <summary>
        /// 非同步執行SFC命令。
        /// </summary>
        void CmdExecute(ISfcCmd cmd);
        /// <summary>
        /// 同步執行回復。
        /// </summary>
        void CmdSyncUndo();
        /// <summary>
        /// 執行回復。
        /// </summary>
        /// <returns>反向命令記錄。</returns>
        ISfcCmd CmdUndo();
        /// <summary>
        /// 同步執行重作。
        /// </summary>
        void CmdSyncRedo();
        /// <summary>
        /// 執行重作。
        /// </summary>
        /// <returns>反向命令記錄。</returns>
        ISfcCmd CmdRedo();
        /// <summary>
        /// 執行插入命令。
        /// </summary>
        void CmdInsertH(ISfcType linetype, int y, int x0, int x1);
        /// <summary>
        /// 執行插入命令。
        /// </summary>
        void CmdInsertV(ISfcType linetype, int x, int y0, int y1);
        /// <summary>
        /// 執行插入命令。
        /// </summary>
        void CmdInsertU(ISfcType linetype, int x, int y);
        /// <summary>
        /// 設定指定物件的參數。
        /// </summary>
        void CmdArg(ISfcUnit unit, int arg0, int arg1);

        /// <summary>
        /// 增加水平列。
        /// </summary>
        /// <param name="y">垂直座標位置。</param>
        /// <param name="count">增加數量。</param>
        void AddR(int y, int count);
        /// <summary>
        /// 移除水平列。
        /// </summary>
        /// <param name="y">垂直座標位置。</param>
        /// <param name="count">移除數量。</param>
        void RemoveR(int y, int count);
        /// <summary>
        /// 增加垂直行。
        /// </summary>
        /// <param name="x">水平座標位置。</param>
        /// <param name="count">增加數量。</param>
        void AddC(int x, int count);
        /// <summary>
        /// 移除垂直行。
        /// </summary>
        /// <param name="x">水平座標位置。</param>
        /// <param name="count">移除數量。</param>
        void RemoveC(int x, int count);
    }
}
