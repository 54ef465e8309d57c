using System;

namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history sample item
    /// 
    /// UDV 历史数据采样项目
    /// </summary>
    public interface IUDVHistorySampleItem
    {
        /// <summary>
        /// Time and date of sampling
        /// 
        /// 采样的时间和日期
        /// </summary>
        DateTime DateTime { get; }
    }
}
