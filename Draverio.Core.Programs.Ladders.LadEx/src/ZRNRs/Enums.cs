namespace Draverio.Core.Programs.Ladders.LadExs.ZRNRs
{
    /// <summary>
    /// 机械原点回归的移动方向
    /// </summary>
    public enum Enum_ZRNRDirection
    {
        /// <summary>
        /// 正
        /// </summary>
        Positive = 0,
        /// <summary>
        /// 负
        /// </summary>
        Negative = 1
    }
    /// <summary>
    /// 减速开关的触发沿
    /// </summary>
    public enum Enum_ZRNRPole
    {
        /// <summary>
        /// 常开
        /// </summary>
        Open = 0,
        /// <summary>
        /// 常闭
        /// </summary>
        Close = 1,
    }
    /// <summary>
    /// 机械原点回归的方式
    /// </summary>
    public enum Enum_ZRNRReturnMode
    {
        /// <summary>
        /// 与DOG_ON后跟随着Z相信号有关
        /// </summary>
        RisingEdge = 0,
        /// <summary>
        /// 只与Z相信号有关
        /// </summary>
        Signal = 1
    }
}
