namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV timer sample
    /// 
    /// UDV 计时器采样
    /// </summary>
    public interface IUDVTimerSample : IUDVHistorySampleMode
    {
        /// <summary>
        /// Time span of the sample records to be played, usually the sample time
        /// 
        /// 要回放的采样记录的时间区间长度，通常为采样时间
        /// </summary>
        int TimeSpanLast { get; set; }

        /// <summary>
        /// Sample time span
        /// 
        /// 每个采样的时间跨度
        /// </summary>
        int TimeSpan { get; set; }
    }
}
