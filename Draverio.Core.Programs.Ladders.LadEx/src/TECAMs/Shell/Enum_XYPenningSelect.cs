namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Shell
{
    /// <summary>
    /// XY 的曲线设置
    /// </summary>
    public enum Enum_XYPenningSelect
    {
        /// <summary>
        /// 不启用
        /// </summary>
        None = 0,
        /// <summary>
        /// 位置使用曲线
        /// </summary>
        Move,
        /// <summary>
        /// 速度使用曲线
        /// </summary>
        Velocity,
        /// <summary>
        /// 加速度使用曲线
        /// </summary>
        Accelerate = 4,
    }
}
