namespace Draverio.Common.UDVs.Commands
{
    /// <summary>
    /// UDV object properties enum
    /// 
    /// UDV 对象属性枚举
    /// </summary>
    public enum Enum_UDVObjectProperty
    {
        /// <summary>
        /// A rectangle, UDV : Rectangle
        /// 一个矩形区域，UDV : Rectangle
        /// </summary>
        Rect,

        /// <summary>
        /// The panels layout mode, UDV : Canvas
        /// 面板的布局方式，UDV : Canvas
        /// </summary>
        SizeToContent,

        /// <summary>
        /// The 1st point, UDV : Line
        /// 第1点，UDV : Line
        /// </summary>
        X0,

        /// <summary>
        /// The 2nd point, UDV : Line
        /// 第2点，UDV : Line
        /// </summary>
        X1,

        /// <summary>
        /// The 1st point sequence, UDV : Polyline
        /// 第1点列，UDV : Polyline
        /// </summary>
        Y0,

        /// <summary>
        /// The 2nd point sequence, UDV : Polyline
        /// 第2点列，UDV : Polyline
        /// </summary>
        Y1,

        /// <summary>
        /// The 1st center, UDV : Arc
        /// 第1中心点，UDV : Arc
        /// </summary>
        CX,

        /// <summary>
        /// The 2nd center, UDV : Arc
        /// 第2中心点，UDV : Arc
        /// </summary>
        CY,

        /// <summary>
        /// The 1st radius, UDV : Arc
        /// 第1半径，UDV : Arc
        /// </summary>
        RX,

        /// <summary>
        /// The 2nd radius, UDV : Arc
        /// 第2半径，UDV : Arc
        /// </summary>
        RY,

        /// <summary>
        /// The start angle, UDV : Arc
        /// 起始角度，UDV : Arc
        /// </summary>
        StartAngle,

        /// <summary>
        /// The end angle, UDV : Arc
        /// 结束角度，UDV : Arc
        /// </summary>
        EndAngle,
    }
}
