using Draverio.Common.Programs.SFCs.Analyses;
using System.ComponentModel;
namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 步階轉移編輯正在繪線的物件。
    /// </summary>
    public enum Enum_SfcDrawingLineObject
    {
        /// <summary>
        /// None means no line is being drawn. The other members match the line kinds of
        /// Enum_SfcType, so the drawn line can map to an ISfcType.
        /// </summary>
        None, VLine, HLine1, HLine2
    }
    /// <summary>
    /// 步階轉移編輯正在繪線的物件。
    /// </summary>
    public interface ISfcDrawingLineObject : INotifyPropertyChanged
    {
        /// <summary>
        /// 自身物件種類。
        /// </summary>
        Enum_SfcDrawingLineObject E { get; }
        /// <summary>
        /// 所屬步階轉移編輯。
        /// </summary>
        ISfc Sfc { get; }
        /// <summary>
        /// 起始方塊座標。
        /// </summary>
        int SX { get; }
        /// <summary>
        /// 起始方塊座標。
        /// </summary>
        int SY { get; }
        /// <summary>
        /// 終點方塊座標。
        /// </summary>
        int TX { get; set; }
        /// <summary>
        /// 終點方塊座標。
        /// </summary>
        int TY { get; set; }
        /// <summary>
        /// 動畫定時器
        /// </summary>
        int DashTick { get; set; }
        /// <summary>
        /// 動畫定時器最大值。
        /// </summary>
        int DashTickMax { get; set; }
        /// <summary>
        /// 水平線條件檢查結果。
        /// </summary>
        ISfcHorizonContext HCtx { get; }
        /// <summary>
        /// 清除終點。
        /// </summary>
        void TargetCancel();
        /// <summary>
        /// 設定終點。
        /// </summary>
        void Target(int _tx, int _ty);
    }
}
