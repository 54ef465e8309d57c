namespace Draverio.View.CAD.Editing.Steps
{
    /// <summary>
    /// Inputs of the ellipse step. StartAngle and EndAngle apply when an elliptical arc is drawn.
    /// </summary>
    public enum Enum_EllipseStepMode
    {
        /// <summary>
        /// 椭圆中心
        /// </summary>
        Center,
        /// <summary>
        /// 轴的起始点
        /// </summary>
        AxisStart,
        /// <summary>
        /// 轴的结束点
        /// </summary>
        AxisEnd,
        /// <summary>
        /// 第一个半径
        /// </summary>
        Radius0,
        /// <summary>
        /// 第二个半径
        /// </summary>
        Radius1,
        /// <summary>
        /// 起始角度
        /// </summary>
        StartAngle,
        /// <summary>
        /// 结束角度
        /// </summary>
        EndAngle,
    }
}
