namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV clock sample
    /// 
    /// UDV 时钟采样
    /// </summary>
    public interface IUDVClockSample : IUDVHistorySampleMode
    {
        /// <summary>
        /// Time span of the sample records to be played, usually the sample time
        /// 
        /// 要回放的采样记录的时间区间长度，通常为采样时间
        /// </summary>
        int TimeSpanLast { get; set; }

        /// <summary>
        /// Minute
        /// 
        /// 分钟
        /// </summary>
        int Minute { get; set; }
    }
}
