using System;
using System.ComponentModel;
using Draverio.Common.UDVs.Alerts;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV alert table item
    /// 
    /// UDV 报警表格项目
    /// </summary>
    public interface IUDVAlertTableItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Date and time
        /// 
        /// 日期和时间
        /// </summary>
        DateTime DateTime { get; set; }

        /// <summary>
        /// Date
        /// 
        /// 日期字符串
        /// </summary>
        string DateText { get; }

        /// <summary>
        /// Time
        /// 
        /// 时间字符串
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
