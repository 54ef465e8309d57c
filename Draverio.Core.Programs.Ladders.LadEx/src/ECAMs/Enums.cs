namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    /// <summary>
    /// 电子凸轮的运动方向
    /// </summary>
    public enum Enum_ECAMDirection
    {
        /// <summary>
        /// 增加
        /// </summary>
        Increase,
        /// <summary>
        /// 减少
        /// </summary>
        Decrease,
    }
    /// <summary>
    /// 电子凸轮元素的类型
    /// </summary>
    public enum Enum_ECAMEntityType
    {
        /// <summary>
        /// 线段
        /// </summary>
        Line,
        /// <summary>
        /// 正弦弧线
        /// </summary>
        Sin,
    }
    /// <summary>
    /// 电子凸轮的型式
    /// </summary>
    public enum Enum_ECAMType
    {
        /// <summary>
        /// 自定义
        /// </summary>
        Custom = 0,
        /// <summary>
        /// 跟踪型
        /// </summary>
        Follow = 1,
        /// <summary>
        /// 飞剖型
        /// </summary>
        Fly = 2,
        /// <summary>
        /// 未定义
        /// </summary>
        Undefined = 3
    }
    /// <summary>
    /// 电子凸轮计数单位
    /// </summary>
    public enum Enum_ECAMUnit
    {
        /// <summary>
        /// 毫米
        /// </summary>
        MM,
        /// <summary>
        /// 脉冲
        /// </summary>
        Pls,
    }
    /// <summary>
    /// XY 展宽设置
    /// </summary>
    public enum Enum_XYPenningSelect
    {
        /// <summary>
        /// 不启用
        /// </summary>
        None = 0,
        /// <summary>
        /// 启用在位置数据
        /// </summary>
        Move,
        /// <summary>
        /// 启用在速度数据
        /// </summary>
        Velocity,
        /// <summary>
        /// 启用在加速数据
        /// </summary>
        Accelerate = 4,
    }
}
