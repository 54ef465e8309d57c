using System.ComponentModel;

namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history full handle, used to handle history data full problem
    /// 
    /// UDV 历史数据满屏处理，用于处理历史数据满屏问题
    /// </summary>
    public interface IUDVHistoryFullHandle : INotifyPropertyChanged
    {
        /// <summary>
        /// Load data from an instance
        /// 
        /// 从一个实例中载入数据
        /// </summary>
        /// <param name="that">Instance, 数据源</param>
        void Load(IUDVHistoryFullHandle that);
    }
}
