using System.ComponentModel;
using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Alerts
{
    /// <summary>
    /// The UDV display alert condition interface
    /// 
    /// UDV 显示报警的条件接口
    /// </summary>
    public interface IUDVDisAlertCondition2 : IUDVDisAlertCondition1, IUDVDisAlertCondition, INotifyPropertyChanged
    {
        /// <summary>
        /// The name of this condition's value 1
        /// 
        /// 当前条件的第一个值的名称
        /// </summary>
        string ValueName1 { get; }

        /// <summary>
        /// The value 1
        /// Compare it with dynamic changing value to invoke alarm
        /// 
        /// 第一个值，用于和动态的值进行比较以驱动报警
        /// </summary>
        IUDVValue Value1 { get; set; }
    }
}
