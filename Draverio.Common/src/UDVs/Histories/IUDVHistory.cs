using System;
using System.Collections.Generic;
using System.ComponentModel;
using Draverio.Common.Collection;
using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history
    /// 
    /// UDV 历史数据
    /// </summary>
    public interface IUDVHistory : INotifyPropertyChanged,
        IQObserveList<IUDVHistoryItem>
    {
        /// <summary>
        /// Display name
        /// 
        /// 显示名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// ID
        /// 
        /// 序号
        /// </summary>
        int ID { get; set; }

        /// <summary>
        /// Maxinum number of records to store
        /// 
        /// 要存储的最大记录数
        /// </summary>
        int SampleMaxinum { get; set; }

        /// <summary>
        /// Source types option of sample
        /// 
        /// 采样源类型选项
        /// </summary>
        IList<IUDVHistorySampleMode> SampleModeList { get; }

        /// <summary>
        /// Source type of sample
        /// 
        /// 采样源类型
        /// </summary>
        IUDVHistorySampleMode SampleMode { get; set; }

        /// <summary>
        /// Handles options used to identify the full problem
        /// 
        /// 用于识别满屏问题的句柄选项
        /// </summary>
        IList<IUDVHistoryFullHandle> FullHandleList { get; }

        /// <summary>
        /// Options used to identify the full problem
        /// 
        /// 用于识别满屏问题的句柄
        /// </summary>
        IList<IUDVHistoryFullHandle> FullHandles { get; }

        /// <summary>
        /// Languages options
        /// 
        /// 语言选项
        /// </summary>
        IUDVHistoryLanguage Language { get; set; }

        /// <summary>
        /// Create a new instance base on this instance
        /// 
        /// 以此实例为模板创建一个新的实例
        /// </summary>
        /// <returns>The new instance of this instance template, 此实例为模板的新实例</returns>
        IUDVHistory Clone();

        /// <summary>
        /// Load data from an instance
        /// 
        /// 从一个实例中载入数据
        /// </summary>
        /// <param name="that">Instance, 数据源</param>
        void Load(IUDVHistory that);

        /// <summary>
        /// These list operations are redeclared here so the history owns how items are added and
        /// removed.
        /// </summary>
        void Clear();
        void Add(IUDVHistoryItem item);
        void AddRange(IEnumerable<IUDVHistoryItem> adds);
        void RemoveRange(IEnumerable<IUDVHistoryItem> removeds);

        /// <summary>
        /// Raises the Record event; callers use this to push one sampled row to listeners such as
        /// history tables.
        /// </summary>
        void InvokeRecord();
        /// <summary>
        /// Raises RecordReset so listeners drop the rows they have shown.
        /// </summary>
        void InvokeRecordReset();
        /// <summary>
        /// Carries the data of one recorded sample.
        /// </summary>
        event UDVHistoryDataEventHandler Record;
        event EventHandler RecordReset;
    }
}
