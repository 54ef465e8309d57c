using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history notice, used to handle history data full problem
    /// 
    /// UDV 历史数据通知，用于处理历史数据满屏问题
    /// </summary>
    public interface IUDVNotice : IUDVHistoryFullHandle
    {
        /// <summary>
        /// Value the generate the notice
        /// 
        /// 产生通知的数值
        /// </summary>
        IUDVValue<bool> Signal { get; set; }

        /// <summary>
        /// Raise notice at full percentage
        /// 
        /// 满的百分之多少时报告通知
        /// </summary>
        int FullPercentage { get; set; }
    }
}
