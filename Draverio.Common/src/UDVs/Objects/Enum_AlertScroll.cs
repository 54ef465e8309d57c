namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV alert scroll direction enum
    /// 
    /// UDV 报警滚动方向枚举
    /// </summary>
    public enum Enum_UDVAlertScrollDirection
    {
        /// <summary>
        /// To left, 向左
        /// </summary>
        ToLeft,

        /// <summary>
        /// To right, 向右
        /// </summary>
        ToRight
    }

    /// <summary>
    /// UDV alert scroll order enum
    /// 
    /// UDV 报警滚动顺序枚举
    /// </summary>
    public enum Enum_UDVAlertScrollOrder
    {
        /// <summary>
        /// Time increase
        /// 
        /// 时间顺序
        /// </summary>
        TimeIncrease,

        /// <summary>
        /// Time decrease
        /// 
        /// 时间逆序
        /// </summary>
        TimeDecrease
    }
}
