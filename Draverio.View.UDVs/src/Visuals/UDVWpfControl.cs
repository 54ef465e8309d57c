using System.Windows;
using System.Windows.Controls;

namespace Draverio.View.UDVs.Visuals
{
    /// <summary>
    /// 鼠标命令动作事件
    /// </summary>
    public enum Enum_UDVWpfControlMouseAction
    {
        /// <summary>
        /// 不响应
        /// </summary>
        None = 0,

        /// <summary>
        /// 左侧改变
        /// </summary>
        SizeLeft = 1 << 0,

        /// <summary>
        /// 右侧改变
        /// </summary>
        SizeRight = 1 << 1,

        /// <summary>
        /// 顶部改变
        /// </summary>
        SizeTop = 1 << 2,

        /// <summary>
        /// 底部改变
        /// </summary>
        SizeBottom = 1 << 3,

        /// <summary>
        /// 左上方改变
        /// </summary>
        SizeTopLeft = SizeTop | SizeLeft,

        /// <summary>
        /// 右上方改变
        /// </summary>
        SizeTopRight = SizeTop | SizeRight,

        /// <summary>
        /// 左下方改变
        /// </summary>
        SizeBottomLeft = SizeBottom | SizeLeft,

        /// <summary>
        /// 右下方改变
        /// </summary>
        SizeBottomRight = SizeBottom | SizeRight,

        /// <summary>
        /// 移动
        /// </summary>
        Move = 1 << 4,

        /// <summary>
        /// 新建控制块
        /// </summary>
        New = 1 << 5,

        /// <summary>
        /// 面板边界
        /// </summary>
        PanelBoundary = 1 << 6,

        /// <summary>
        /// 构造形状的边界
        /// </summary>
        ShapeBoundary = 1 << 7,

        /// <summary>
        /// 控制点
        /// </summary>
        ControlPoint = 1 << 8,

        /// <summary>
        /// 下一个直线段控制点
        /// </summary>
        NextLine = 1 << 9,

        /// <summary>
        /// 下一个贝塞尔段控制点
        /// </summary>
        NextCurve = 1 << 10,

        /// <summary>
        /// 指针选择
        /// </summary>
        Selecting = 1 << 11,
    }

    /// <summary>
    /// 鼠标命令动作判定
    /// </summary>
    public enum Enum_UDVWpfControlMouseHitTest
    {
        /// <summary>
        /// 不响应
        /// </summary>
        None = 0,

        /// <summary>
        /// 左侧
        /// </summary>
        Left = 1 << 0,

        /// <summary>
        /// Center 横
        /// </summary>
        CenterH = 1 << 1,

        /// <summary>
        /// 右侧
        /// </summary>
        Right = 1 << 2,

        /// <summary>
        /// 其他的横
        /// </summary>
        ElseH = 1 << 3,

        /// <summary>
        /// 顶部
        /// </summary>
        Top = 1 << 4,

        /// <summary>
        /// Center 竖
        /// </summary>
        CenterV = 1 << 5,

        /// <summary>
        /// 底部
        /// </summary>
        Bottom = 1 << 6,

        /// <summary>
        /// 其他的竖
        /// </summary>
        ElseV = 1 << 7,
    }
}
