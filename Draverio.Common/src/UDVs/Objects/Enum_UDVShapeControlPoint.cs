namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV shape control point enum
    /// 
    /// UDV 形状控制点枚举
    /// </summary>
    public enum Enum_UDVShapeControlPoint
    {
        /// <summary>
        /// Kind of handle an editor offers when reshaping a shape.
        /// </summary>
        Point,
        Radius,
        Center,
    }
}
