using System.ComponentModel;
using System.Windows.Media;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV histogram item
    /// 
    /// UDV 直方图项目
    /// </summary>
    public interface IUDVHistogramItem : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Name
        /// 
        /// 名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The column filled color
        /// 
        /// 柱形填充色
        /// </summary>
        Brush Fill { get; set; }

        /// <summary>
        /// Value getter
        /// 
        /// 值的超作器
        /// </summary>
        IUDVValue Value { get; set; }

        /// <summary>
        /// Mininum getter
        /// 
        /// 最小值的超作器
        /// </summary>
        IUDVValue Mininum { get; set; }

        /// <summary>
        /// Maxinum getter
        /// 
        /// 最大值的超作器
        /// </summary>
        IUDVValue Maxinum { get; set; }

        /// <summary>
        /// Calculate the column height and return
        /// 
        /// 计算当前条目的柱形高度并返回之
        /// </summary>
        /// <returns>The height or percentage, 柱形高度或者百分比</returns>
        double GetOccupied();

        /// <summary>
        /// Clone a new instance
        /// 
        /// 复制一个新的实例
        /// </summary>
        /// <returns>The new instance, 新的实例</returns>
        IUDVHistogramItem Clone();
    }

    /// <summary>
    /// UDV histogram item
    /// 
    /// UDV 直方图项目
    /// </summary>
    /// <typeparam name="T">Value's type, 数值的类型</typeparam>
    public interface IUDVHistogramItem<T> : IUDVHistogramItem
    {
        /// <summary>
        /// Value getter
        /// 
        /// 值的超作器
        /// </summary>
        new IUDVValue<T> Value { get; set; }

        /// <summary>
        /// Mininum getter
        /// 
        /// 最小值的超作器
        /// </summary>
        new IUDVValue<T> Mininum { get; set; }

        /// <summary>
        /// Maxinum getter
        /// 
        /// 最大值的超作器
        /// </summary>
        new IUDVValue<T> Maxinum { get; set; }
    }
}
