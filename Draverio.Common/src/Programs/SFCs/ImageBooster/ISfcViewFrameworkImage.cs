using System.Windows;
using System.Windows.Media;
namespace Draverio.Common.Programs.SFCs.ImageBooster
{
    /// <summary>
    /// 框架圖示種類。
    /// </summary>
    public enum Enum_SfcViewFrameworkImage
    {
        /// <summary>
        /// Bit values meant to be OR-ed. Some constants reuse bits of others. For example,
        /// ExistRectangle 0x0500 equals SingleSelected | MultipleSelectedAndPlot, so a test for
        /// either flag also matches it.
        /// </summary>
        None = 0x0000,
        #region Link-Line
        LineLeft = 0x0001,
        LineRight = 0x0002,
        LineUp = 0x0004,
        LineDown = 0x0008,
        Leftside = 0x0010,
        Rightside = 0x0020,
        Upside = 0x0040,
        Downside = 0x0080,
        /// <summary>
        /// Union of the four side bits: 0x10 | 0x20 | 0x40 | 0x80 = 0xF0.
        /// </summary>
        Side = 0x00F0,
        ExistRectangle = 0x0500,
        #endregion
        #region Select
        SingleSelected=0x0100,
        MultipleSelected=0x0200,
        MultipleSelectedAndPlot=0x0400,
        #endregion
        #region Framework
        HorizontalDoubleLine = 0x0800,
        Rect = 0x1000,
        Arrow = 0x2000,
        #endregion
        #region Unit
        /// <summary>
        /// Unit bits start at 0x4000, above the framework bits, so they can combine with line and
        /// select flags.
        /// </summary>
        Start = 0x04000,
        End = 0x08000,
        On = 0x10000,
        Off = 0x20000,
        Tran = 0x40000,
        Point = 0x80000,
        #endregion
        #region View (034 P2: the SFC view's cell marks no bit above meant)
        /// <summary>
        /// A cell inside the selected range that is not its anchor.
        /// </summary>
        UnSelectSingle = 0x100000,
        DisplayStepNumber = 0x200000,
        DisplayStepRect = 0x400000,
        DisplayStepComment = 0x800000,
        DisplayCommentRect = 0x1000000,
        HideStepRect = 0x2000000,
        /// <summary>
        /// Every unit shape: Rect | Arrow | Start | End | Tran.
        /// </summary>
        AllFlag = Rect | Arrow | Start | End | Tran,
        /// <summary>
        /// Both clamp shapes: HorizontalDoubleLine | End.
        /// </summary>
        Clamp = HorizontalDoubleLine | End,
        #endregion
    }
    /// <summary>
    /// 框架圖示。
    /// </summary>
    public interface ISfcViewFrameworkImage
    {
        /// <summary>
        /// 圖示種類。
        /// </summary>
        Enum_SfcViewFrameworkImage E { get; }
        /// <summary>
        /// 來源。
        /// </summary>
        ImageSource Source { get; }
        /// <summary>
        /// 繪製。
        /// </summary>
        /// <param name="rect">範圍。</param>
        void Drawing(Rect rect);
    }
}
