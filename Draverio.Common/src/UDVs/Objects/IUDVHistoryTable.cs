using System.Collections.Generic;
using Draverio.Common.UDVs.Histories;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV history table
    /// 
    /// UDV 历史数据表格
    /// </summary>
    public interface IUDVHistoryTable : IUDVTable<IUDVHistoryTableItem>
    {
        /// <summary>
        /// The monitored history
        /// 
        /// 被监视的历史数据实例
        /// </summary>
        IUDVHistory ListenedHistory { get; set; }

        /// <summary>
        /// Options of history source column, column's properties can be setted at simulation time, these properties are not be stored
        /// 
        /// 历史数据项目列的选项，每一列的属性可以在模拟时设置，这些属性不会被保存
        /// </summary>
        IList<IUDVHistoryTableColumn> ColumnSettings { get; }
    }
}
