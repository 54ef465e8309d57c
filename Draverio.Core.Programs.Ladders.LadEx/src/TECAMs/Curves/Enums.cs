namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs.Curves
{
    /// <summary>
    /// 关键点的类型
    /// </summary>
    public enum Enum_KeyPoint
    {
        /// <summary>
        /// 起点
        /// </summary>
        Start,
        /// <summary>
        /// 终点
        /// </summary>
        End,
        /// <summary>
        /// 跟踪模式的初始减速区开始
        /// </summary>
        Follow_InitialWait,
        /// <summary>
        /// 跟踪模式的加速段
        /// </summary>
        Follow_Accelerate,
        /// <summary>
        /// 跟踪模式的同步区开始
        /// </summary>
        Follow_Synchorous,
        /// <summary>
        /// 跟踪模式的减速段
        /// </summary>
        Follow_Decelerate,
        /// <summary>
        /// 跟踪模式的正反区转换开始
        /// </summary>
        Follow_PositiveToNegative,
        /// <summary>
        /// 跟踪模式的返回段
        /// </summary>
        Follow_Return,
        /// <summary>
        /// 跟踪模式的反正区转换开始
        /// </summary>
        Follow_NegativeToPositive,
        /// <summary>
        /// 飞剖模式的初始加速区开始
        /// </summary>
        Fly_AccelerateWaiting,
        /// <summary>
        /// 飞剖模式的加速区开始
        /// </summary>
        Fly_Accelerate,
        /// <summary>
        /// 飞剖模式的同步区开始
        /// </summary>
        Fly_Synchorous,
        /// <summary>
        /// 飞剖模式的减速区开始
        /// </summary>
        Fly_Decelerate,
        /// <summary>
        /// 飞剖模式的最终减速区开始
        /// </summary>
        Fly_DecelerateWaiting,
        /// <summary>
        /// 自由模式
        /// </summary>
        Free,
    }
    /// <summary>
    /// 线段的类型
    /// </summary>
    public enum Enum_LineType
    {
        /// <summary>
        /// 直线型
        /// </summary>
        Line,
        /// <summary>
        /// 2次样条曲线
        /// </summary>
        Polygen2,
        /// <summary>
        /// 3次样条曲线
        /// </summary>
        Polygen3,
        /// <summary>
        /// 正弦曲线
        /// </summary>
        Sin,
        /// <summary>
        /// 指数曲线
        /// </summary>
        Exp
    }
}
