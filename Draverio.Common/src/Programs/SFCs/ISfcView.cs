using Draverio.Common.Mains;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs.ImageBooster;
using System;
using System.Windows;
namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 鍵盤按鈕狀態。
    /// </summary>
    public enum Enum_SfcViewKeyStatus
    {
        /// <summary>
        /// Free is the only member, so KeyStatus currently has one possible value.
        /// </summary>
        Free
    }
    /// <summary>
    /// 滑鼠按鈕狀態。
    /// </summary>
    public enum Enum_SfcViewMouseStatus
    {
        /// <summary>
        /// Free means no mouse gesture is in progress. This is presumably what IsMouseFree reports.
        /// </summary>
        Free,
        /// <summary>
        /// A click has landed on a comment and may turn into inline comment editing.
        /// </summary>
        PrepareEditComment,
        /// <summary>
        /// The button is pressed, but the gesture has not yet become a selection, drag or line
        /// draw.
        /// </summary>
        Down,
        /// <summary>
        /// A rubber-band range selection is in progress. Matches Enum_ISfcSelect.Multi.
        /// </summary>
        Selecting,
        /// <summary>
        /// Moving the current selection. Matches Enum_ISfcSelect.Dragging.
        /// </summary>
        Dragging,
        /// <summary>
        /// A line is being drawn. MouseData carries the gesture's extra state.
        /// </summary>
        DrawingLine,
        /// <summary>
        /// 034 P2: a unit insert follows the mouse (the view's input selector follows it).
        /// </summary>
        Insert,
        /// <summary>
        /// 034 P2: the view holds focus with no gesture in progress; counts as free.
        /// </summary>
        Focused
    }
    /// <summary>
    /// 步階轉移編輯的視窗模組。
    /// </summary>
    public interface ISfcView : IMonitorViewport
    {
        /// <summary>
        /// 所屬步階轉移編輯器。
        /// </summary>
        ISfc Sfc { get; set; }
        /// <summary>
        /// 掃瞄。
        /// </summary>
        ISfcScanner SfcScanner { get; }

        /// <summary>
        /// 滑鼠按鈕狀態。
        /// </summary>
        Enum_SfcViewMouseStatus MouseStatus { get; }
        /// <summary>
        /// 滑鼠按鈕狀態已變更。
        /// </summary>
        event DependencyPropertyChangedEventHandler MouseStatusChanged;
        /// <summary>
        /// 滑鼠按鈕狀態的附加資訊。
        /// </summary>
        object MouseData { get; }
        /// <summary>
        /// 滑鼠按鈕狀態的附加資訊已變更。
        /// </summary>
        event DependencyPropertyChangedEventHandler MouseDataChanged;

        /// <summary>
        /// 鍵盤按鈕狀態。
        /// </summary>
        Enum_SfcViewKeyStatus KeyStatus { get; }
        /// <summary>
        /// 鍵盤按鈕狀態已變更。
        /// </summary>
        event DependencyPropertyChangedEventHandler KeyStatusChanged;
        /// <summary>
        /// 鍵盤按鈕狀態的附加資訊。
        /// </summary>
        object KeyData { get; }
        /// <summary>
        /// 鍵盤按鈕狀態的附加資訊已變更。
        /// </summary>
        event DependencyPropertyChangedEventHandler KeyDataChanged;

        /// <summary>
        /// 是否無使用中之滑鼠按鈕狀態。
        /// </summary>
        bool IsMouseFree { get; }
        /// <summary>
        /// 是否使用中滑鼠按鈕狀態。
        /// </summary>
        bool IsMouseBusy { get; }

        /// <summary>
        /// 清除物件大小資訊。
        /// </summary>
        void InvalidateUnitSize();
        /// <summary>
        /// 重新繪製。
        /// </summary>
        void Update();
        /// <summary>
        /// 非同步重新繪製。
        /// </summary>
        void UpdateAsync();

        /// <summary>
        /// 增益圖示。
        /// </summary>
        /// <param name="e">圖示列舉值。</param>
        /// <returns>圖示。</returns>
        ISfcViewFrameworkImage ImageBooster(Enum_SfcViewFrameworkImage e);

        /// <summary>
        /// 作業插入動作。
        /// </summary>
        void OperateInsert(ISfcType type, Enum_SfcDrawingLineObject eline);
    }
    /// <summary>
    /// 繪圖操作時所需的資訊。
    /// </summary>
    public interface ISfcViewContext : IDisposable
    {
        /// <summary>
        /// Snapshot of one drawing pass over the owning SFC. Dispose it when the pass ends.
        /// </summary>
        ISfc Parent { get; }

        /// <summary>
        /// First visible column, in cells.
        /// </summary>
        int X { get; }
        /// <summary>
        /// First visible row, in cells.
        /// </summary>
        int Y { get; }
        /// <summary>
        /// Visible column count, in cells.
        /// </summary>
        int Width { get; }
        /// <summary>
        /// Visible row count, in cells.
        /// </summary>
        int Height { get; }

        /// <summary>
        /// Size of the drawing surface in device-independent pixels. Width and Height are in cells.
        /// </summary>
        double ActualWidth { get; }
        /// <summary>
        /// Height of the drawing surface, in the same units as ActualWidth.
        /// </summary>
        double ActualHeight { get; }

        /// <summary>
        /// Maps cell (x, y) to its top-left point on screen.
        /// </summary>
        Point GetPosition(int x, int y);
        /// <summary>
        /// Maps cell (x, y) to the centre point of that cell on screen.
        /// </summary>
        Point GetCenter(int x, int y);
    }
    /// <summary>
    /// 步階轉移編輯視窗範圍報告。
    /// </summary>
    public interface ISfcViewportReport
    {
        /// <summary>
        /// 左方位置。
        /// </summary>
        int X0 { get; }
        /// <summary>
        /// 右方位置。
        /// </summary>
        int X1 { get; }
        /// <summary>
        /// 上方位置。
        /// </summary>
        int Y0 { get; }
        /// <summary>
        /// 下方位置。
        /// </summary>
        int Y1 { get; }

        /// <summary>
        /// Whether column _x lies within X0..X1.
        /// </summary>
        bool InsideX(int _x);
        /// <summary>
        /// Whether row _y lies within Y0..Y1.
        /// </summary>
        bool InsideY(int _y);

        /// <summary>
        /// Sign-style result that tells whether _x is before, inside or after X0..X1. It lets a
        /// scan skip or stop early.
        /// </summary>
        int CompareX(int _x);
        /// <summary>
        /// Same as CompareX, but for row _y against Y0..Y1.
        /// </summary>
        int CompareY(int _y);
    }
}
