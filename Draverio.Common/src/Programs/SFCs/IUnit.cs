using Draverio.Common.Compares.Ladders;
using Draverio.Common.Compile;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Mains.Monitor;
using System;
using System.ComponentModel;
namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 方位。
    /// </summary>
    public enum Enum_ISfcDirect
    {
        /// <summary>
        /// Each direction is a separate bit, so directions can be OR-ed together. For example,
        /// ForceLink = Up | Down holds 3. None is 0, the empty set.
        /// </summary>
        None = 0,
        /// <summary>
        /// Bit 0x1.
        /// </summary>
        Up = 1,
        /// <summary>
        /// Bit 0x2. Up | Down = 3 describes a vertical pass-through.
        /// </summary>
        Down = 2,
        /// <summary>
        /// Bit 0x4.
        /// </summary>
        Left = 4,
        /// <summary>
        /// Bit 0x8. Left | Right = 12 describes a horizontal pass-through. All four directions
        /// together give 15.
        /// </summary>
        Right = 8
    }
    /// <summary>
    /// 步階轉移編輯器的單元。
    /// </summary>
    public interface ISfcUnit : IDisposable, INotifyPropertyChanging, INotifyPropertyChanged, IMonitorViewportElement
    {
        /// <summary>
        /// 所屬步階轉移編輯。
        /// </summary>
        ISfc Parent { get; set; }
        /// <summary>
        /// 單元類型。
        /// </summary>
        ISfcType Type { get; set; }
        /// <summary>
        /// 座標位置。
        /// </summary>
        int X { get; set; }
        /// <summary>
        /// 座標位置。
        /// </summary>
        int Y { get; set; }
        /// <summary>
        /// 寬度。
        /// </summary>
        int W { get; set; }
        /// <summary>
        /// 高度。
        /// </summary>
        int H { get; set; }
        /// <summary>
        /// 參數0。
        /// </summary>
        int Arg0 { get; set; }
        /// <summary>
        /// 參數1。
        /// </summary>
        int Arg1 { get; set; }
        /// <summary>
        /// 觀察時間0。
        /// </summary>
        int Tick0 { get; set; }
        /// <summary>
        /// 觀察時間1。
        /// </summary>
        int Tick1 { get; set; }
        /// <summary>
        /// 關聯接點起始值。
        /// </summary>
        int NetStart { get; set; }
        /// <summary>
        /// 關聯接點數量。
        /// </summary>
        int NetCount { get; set; }
        /// <summary>
        /// 註解。
        /// </summary>
        string Comment { get; set; }
        /// <summary>
        /// 連接狀態。
        /// </summary>
        Enum_ISfcDirect ForceLink { get; set; }
        /// <summary>
        /// 是否閒置。
        /// </summary>
        bool IsEmpty { get; }
        /// <summary>
        /// 是否連結狀態。
        /// </summary>
        bool IsOn { get; }

        /// <summary>
        /// 查詢是否連結指定方向。
        /// </summary>
        /// <param name="_dir">查詢方向。</param>
        /// <returns>查尋結果。</returns>
        bool IsLinkTo(Enum_ISfcDirect _dir);
        /// <summary>
        /// 查詢是否能連結向下作為初始狀態。
        /// </summary>
        /// <returns>查尋結果。</returns>
        bool CanLinkDownAsStatus();
        /// <summary>
        /// 查詢是否能連結向上作為狀態。
        /// </summary>
        /// <returns>查尋結果。</returns>
        bool CanLinkUpAsStatus();
        /// <summary>
        /// 查詢是否可以執行單一命令。
        /// </summary>
        /// <returns>查詢結果。</returns>
        bool CanExecute();
        /// <summary>
        /// 查詢是否可以執行要求命令。
        /// </summary>
        /// <returns>查詢結果。</returns>
        bool CanSyncExecute();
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
        /// 查詢是否可以回復。
        /// </summary>
        /// <returns>查詢結果。</returns>
        bool CanSyncUndo();
        /// <summary>
        /// 查詢是否可以重作。
        /// </summary>
        /// <returns>查詢結果。</returns>
        bool CanSyncRedo();
        /// <summary>
        /// 要求執行命令。
        /// </summary>
        /// <param name="cmd">命令。</param>
        void CmdSync(ILadCmd cmd);
        /// <summary>
        /// 執行命令。
        /// </summary>
        /// <param name="cmd">命令。</param>
        void CmdExecute(ILadCmd cmd);
        /// <summary>
        /// 要求回復。
        /// </summary>
        void CmdSyncUndo();
        /// <summary>
        /// 要求重作。
        /// </summary>
        void CmdSyncRedo();
        /// <summary>
        /// 執行回復。
        /// </summary>
        /// <returns>反向命令記錄。</returns>
        ILadCmd CmdUndo();
        /// <summary>
        /// 執行重作。
        /// </summary>
        /// <returns>反向命令記錄。</returns>
        ILadCmd CmdRedo();

        /// <summary>
        /// 變形命令。
        /// </summary>
        /// <param name="cmd">原命令。</param>
        /// <returns>變形命令。</returns>
        ILadCmd Transform(ILadCmd cmd);
        /// <summary>
        /// 逆變形命令。
        /// </summary>
        /// <param name="cmd">原命令。</param>
        /// <returns>變形命令。</returns>
        ILadCmd TransformBack(ILadCmd cmd);

        /// <summary>
        /// 初始化模擬運作的全域變數。
        /// </summary>
        /// <param name="gtx">全域變數編譯。</param>
        void InitGtxSimu(ICGlobalContext gtx);
        /// <summary>
        /// 初始正式運作的全域變數時。
        /// </summary>
        /// <param name="gtx">全域變數編譯。</param>
        void InitGtxFinal(ICGlobalContext gtx);
        /// <summary>
        /// 初始化局部變數。
        /// </summary>
        /// <param name="ltx">局部變數編譯。</param>
        void InitLtxSimu(ICLocalContext ltx);
        /// <summary>
        /// 初始化局部變數。
        /// </summary>
        /// <param name="ltx">局部變數編譯。</param>
        void InitLtxFinal(ICLocalContext ltx);
        /// <summary>
        /// 轉成模擬執行代碼。
        /// </summary>
        /// <param name="cb">模擬執行代碼編譯。</param>
        void ToCSimu(ICCodeBuilder cb);
        /// <summary>
        /// 轉成正式執行代碼。
        /// </summary>
        /// <param name="cb">正式執行代碼編譯。</param>
        void ToCFinal(ICCodeBuilder cb);
    }
}
