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
    }
}
