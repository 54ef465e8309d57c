namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV route theme control data enum
    /// 
    /// UDV 路由主题控制数据枚举
    /// </summary>
    public enum Enum_UDVThemeControlData
    {
        /// <summary>
        /// Axes fed by PLC data to a route simulator: three positions and three rotations for the
        /// knife and for the material.
        /// </summary>
        KnifeX,
        KnifeY,
        KnifeZ,
        KnifeA,
        KnifeB,
        KnifeC,
        MaterialX,
        MaterialY,
        MaterialZ,
        MaterialA,
        MaterialB,
        MaterialC,
        /// <summary>
        /// The material holder's S axis and its vacuum, which the route player reads beside the
        /// material's position.
        /// </summary>
        Tweezer_S,
        Vacuum,
    }
}
