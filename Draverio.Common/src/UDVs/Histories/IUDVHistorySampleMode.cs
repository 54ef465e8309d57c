using System.ComponentModel;

namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history sample mode
    /// 
    /// UDV 历史数据采样方式
    /// </summary>
    public interface IUDVHistorySampleMode : INotifyPropertyChanged
    {
        /// <summary>
        /// Load data from an instance
        /// 
        /// 从一个实例中载入数据
        /// </summary>
        /// <param name="that">Instance, 数据源</param>
        void Load(IUDVHistorySampleMode that);
    }
}
