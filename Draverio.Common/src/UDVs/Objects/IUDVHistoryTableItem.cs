using System;
using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV history table item
    /// 
    /// UDV 历史数据表格项目
    /// </summary>
    public interface IUDVHistoryTableItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Time and date
        /// 
        /// 日期和时间
        /// </summary>
        DateTime DateTime { get; set; }

        /// <summary>
        /// Date string
        /// 
        /// 日期字符串
        /// </summary>
        string DateText { get; }

        /// <summary>
        /// Time string
        /// 
        /// 时间字符串
        /// </summary>
        string TimeText { get; }

        /// <summary>
        /// Datas
        /// 
        /// 数据
        /// </summary>
        string[] Datas { get; set; }
    }
}
