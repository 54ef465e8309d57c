using System;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV alert scroll item
    /// 
    /// UDV 报警滚动项目
    /// </summary>
    public interface IUDVAlertScrollItem
    {
        /// <summary>
        /// Time and date
        /// 
        /// 日期和时间
        /// </summary>
        DateTime DateTime { get; set; }

        /// <summary>
        /// Date
        /// 
        /// 日期
        /// </summary>
        string DateText { get; }

        /// <summary>
        /// Time
        /// 
        /// 时间
        /// </summary>
        string TimeText { get; }

        /// <summary>
        /// Alert message
        /// 
        /// 报警消息
        /// </summary>
        string Message { get; set; }
    }
}
