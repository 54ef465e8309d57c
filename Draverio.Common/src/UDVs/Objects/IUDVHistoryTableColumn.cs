using System.ComponentModel;
using Draverio.Common.UDVs.Histories;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV history table's column
    /// 
    /// UDV 历史数据表格的列
    /// </summary>
    public interface IUDVHistoryTableColumn : INotifyPropertyChanged
    {
        /// <summary>
        /// Source of this column, UDV history item
        /// 
        /// 本列的数据源，以UDV历史数据项目为准
        /// </summary>
        IUDVHistoryItem Source { get; }

        /// <summary>
        /// Is this column's cells visible
        /// 
        /// 列的单元格是否可见
        /// </summary>
        bool IsVisible { get; set; }
    }
}
