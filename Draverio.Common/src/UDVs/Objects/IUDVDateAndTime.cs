namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV date and time
    /// 
    /// UDV 日期和时间
    /// </summary>
    public interface IUDVDateAndTime : IUDVValue<string>
    {
        /// <summary>
        /// Time format
        /// 
        /// 时间格式
        /// </summary>
        UDVTimeFormat Format { get; set; }

        /// <summary>
        /// Clock tick
        /// 
        /// 时钟走动
        /// </summary>
        void ClockTick();
    }
}
