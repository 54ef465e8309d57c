namespace Draverio.Core.Programs.Ladders.LadExs.TBLs
{
    /// <summary>
    /// TBL 的终点计算模式
    /// </summary>
    public enum Enum_TBLMode
    {
        /// <summary>
        /// 依据出发点计算终点
        /// </summary>
        Relative,
        /// <summary>
        /// 按照地址位计算
        /// </summary>
        Absolute,
    }
    /// <summary>
    /// TBL 指令的等待结束条件
    /// </summary>
    public enum Enum_TBLWaitEvent
    {
        /// <summary>
        /// 全部等待结束
        /// </summary>
        Wait,
        /// <summary>
        /// 一段等待结束
        /// </summary>
        ATC,
        /// <summary>
        /// 定位完成就结束
        /// </summary>
        Finish,
    }
}
