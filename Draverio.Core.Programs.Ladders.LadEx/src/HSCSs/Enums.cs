namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    /// <summary>
    /// 高速计数器的计数模式
    /// </summary>
    public enum Enum_HSCSCounterMode
    {
        /// <summary>
        /// 绝对式计数
        /// </summary>
        Absolute = 0,
        /// <summary>
        /// 相对式计数
        /// </summary>
        Relative = 1,
    }
    /// <summary>
    /// 高速计数器的调用模式
    /// </summary>
    public enum Enum_HSCSInvokeMode
    {
        /// <summary>
        /// 单项计数
        /// </summary>
        Single = 0,
        /// <summary>
        /// 环形计数
        /// </summary>
        Cycle = 1,
    }
    /// <summary>
    /// 高速计数器的操作
    /// </summary>
    public enum Enum_HSCSOperation
    {
        /// <summary>
        /// 置位
        /// </summary>
        Set,
        /// <summary>
        /// 重置
        /// </summary>
        Reset,
        /// <summary>
        /// 调用
        /// </summary>
        Call,
    }
}
