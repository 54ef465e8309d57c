namespace Draverio.Common.CAD.Shapes.Commands
{
    /// <summary>
    /// CADのフローコマンドの指標を表す列挙型です。
    /// </summary>
    public enum Enum_CADChangeProperty
    {
        /// <summary>
        /// 変更指標：補助線の有無。
        /// </summary>
        IsVirtual,
        /// <summary>
        /// 変更指標：始点。
        /// </summary>
        StartPoint,
        /// <summary>
        /// 変更指標：終点。
        /// </summary>
        EndPoint,
        /// <summary>
        /// 変更指標：長さ。
        /// </summary>
        Length,
        /// <summary>
        /// 変更指標：中心。
        /// </summary>
        Center,
        /// <summary>
        /// 変更指標：大きい半径。
        /// </summary>
        LargeRadius,
        /// <summary>
        /// 変更指標：小さい半径。
        /// </summary>
        ShortRadius,
        /// <summary>
        /// 変更指標：回転情報。
        /// </summary>
        RotateAngle,
        /// <summary>
        /// 変更指標：始端角。
        /// </summary>
        StartAngle,
        /// <summary>
        /// 変更指標：終端角。
        /// </summary>
        EndAngle,
        /// <summary>
        /// 表示指標：含む角度。
        /// </summary>
        ContainsAngle,
        /// <summary>
        /// 表示指標：直径。
        /// </summary>
        Diameter,
        /// <summary>
        /// 表示指標：面積。
        /// </summary>
        Area,
        /// <summary>
        /// 変更指標：原点。
        /// </summary>
        Origin,
        /// <summary>
        /// 表示指標：幅。
        /// </summary>
        Width,
        /// <summary>
        /// 表示指標：高さ。
        /// </summary>
        Height,
        /// <summary>
        /// From this member on there are no per-member notes. Values continue in declaration order,
        /// so append new kinds at the end.
        /// </summary>
        ControlPoint,
        FontFamily,
        FontStyle,
        FontSize,
        Text,
        Tolerance_Color,
        /// <summary>
        /// The Tolerance_, Confuse_ and font members are kinds of property change, just like the
        /// geometric ones above.
        /// </summary>
        Tolerance_Noise,
        Confuse_Range,
        Confuse_Power,
        Boldline,
        Intelegent_Connect,
        Filled,
        Formula,
        StartValue,
        /// <summary>
        /// StartValue and EndValue are the last members. Appending after them keeps the existing
        /// numbers unchanged.
        /// </summary>
        EndValue,
        /// <summary>
        /// Kinds used by Draverio.Core.CAD's shapes and change commands (appended, so earlier numbers stay).
        /// </summary>
        SIZE,
        POINT,
        ANGLE,
        SCALE,
        COLOR,
        ImageBoundaryTopRight,
        ImageBoundaryBottomLeft,
        _FormulaCurveAccuracy,
        变换中心序列,
        重心平衡点,
        坐标系位置,
        直径点位,
        文本字体名称,
        文本字体样式,
        坐标系水平缩放,
        坐标系垂直缩放,
        复数重复X,
        复数重复Y,
        图层名称,
        文本内容,
        图层绑定,
        图层打印开关,
    }
}
