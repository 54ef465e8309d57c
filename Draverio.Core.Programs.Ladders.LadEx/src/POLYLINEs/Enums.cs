namespace Draverio.Core.Programs.Ladders.LadExs.POLYLINEs
{
    /// <summary>
    /// 二点式正反圆弧的顺逆类型
    /// </summary>
    public enum Enum_ArchDirection
    {
        /// <summary>
        /// 逆时针
        /// </summary>
        Co_Clockwise = 0,
        /// <summary>
        /// 顺时针
        /// </summary>
        Clockwise = 1,
        Counterclockwise = Co_Clockwise,
    }
    /// <summary>
    /// 二点式正反圆弧和中心圆弧的校准方式
    /// </summary>
    public enum Enum_ArchQuality
    {
        /// <summary>
        /// 二点式优化和中心圆弧优化
        /// </summary>
        Inferior,
        /// <summary>
        /// 离散化优化
        /// </summary>
        Optimize
    }
    /// <summary>
    /// 圆弧的类型选择
    /// </summary>
    public enum Enum_ArchType
    {
        /// <summary>
        /// 二点式
        /// </summary>
        TwoPoint,
        /// <summary>
        /// 三点式
        /// </summary>
        ThreePoint,
        /// <summary>
        /// 中心圆弧
        /// </summary>
        CircleCenter,
    }
    /// <summary>
    /// 线段配置的定位方式
    /// </summary>
    public enum Enum_LineLocationMode
    {
        /// <summary>
        /// 相对定位
        /// </summary>
        Relative,
        /// <summary>
        /// 绝对定位
        /// </summary>
        Absolute,
    }
    /// <summary>
    /// 链接线段的链接线类型
    /// </summary>
    public enum Enum_LineType
    {
        /// <summary>
        /// 二维直线插补
        /// </summary>
        StrightLine,
        /// <summary>
        /// 二维圆弧插补
        /// </summary>
        CircleArch,
    }
    /// <summary>
    /// 链接线段的镜像设置
    /// </summary>
    public enum Enum_ReflictMode
    {
        /// <summary>
        /// 不启用镜像
        /// </summary>
        NoReflict = 0,
        /// <summary>
        /// 启用镜像
        /// </summary>
        Reflict = 1,
        /// <summary>
        /// 从控制端启用镜像
        /// </summary>
        Control,
    }
    /// <summary>
    /// 折线所使用的单位模式
    /// </summary>
    public enum Enum_SystemUnit
    {
        /// <summary>
        /// 单位为毫米
        /// </summary>
        MM = 0,
        /// <summary>
        /// 单位为脉冲
        /// </summary>
        PLS = 1
    }
}
