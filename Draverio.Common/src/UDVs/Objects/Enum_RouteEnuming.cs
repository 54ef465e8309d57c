namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// Route theme enum
    /// 
    /// 路由系列枚举
    /// </summary>
    public enum Enum_RouteTheme {
        /// <summary>
        /// 刀具横向平移 + 成品型材自旋
        /// </summary>
        KnifeHorizontalMove_MaterialRotate,

        /// <summary>
        /// 刀具纵向平移 + 成品型材自旋
        /// </summary>
        KnifeVerticalMove_MaterialRotate
    }

    /// <summary>
    /// Route material shape
    /// 
    /// 成品型材的形状
    /// </summary>
    public enum Enum_UDVRouteMaterialShape
    {
        /// <summary>
        /// 立方体
        /// </summary>
        Cube,

        /// <summary>
        /// 规则矩形
        /// </summary>
        Squire,

        /// <summary>
        /// 模型（图片）
        /// </summary>
        Model
    }

    /// <summary>
    /// Route knife shape
    /// 
    /// 刀具的形状
    /// </summary>
    public enum Enum_UDVRouteKnifeShape
    {
        /// <summary>
        /// 立方体
        /// </summary>
        Cube,

        /// <summary>
        /// 规则矩形
        /// </summary>
        Squire,

        /// <summary>
        /// 模型（图片）
        /// </summary>
        Model
    }
}
