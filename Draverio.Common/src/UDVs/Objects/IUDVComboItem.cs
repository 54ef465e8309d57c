using System.ComponentModel;

namespace Draverio.Common.UDVs.Objects
{
    /// <summary>
    /// UDV combo item of combo box
    /// 
    /// UDV 组合框的组合项目
    /// </summary>
    public interface IUDVComboItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Text value
        /// 
        /// 用于显示的文本
        /// </summary>
        IUDVValue<string> Text { get; set; }

        /// <summary>
        /// Value setter
        /// 
        /// 值超作器
        /// </summary>
        IUDVValue<int> SetValue { get; set; }
    }
}
