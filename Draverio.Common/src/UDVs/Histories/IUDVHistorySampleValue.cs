using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV history sample item's value
    /// 
    /// UDV 历史数据采样项目中的数值
    /// </summary>
    public interface IUDVHistorySampleValue
    {
        /// <summary>
        /// The history item the value belonging to
        /// 
        /// 数值所属的历史项目
        /// </summary>
        IUDVHistoryItem Source { get; set; }

        /// <summary>
        /// Value
        /// 
        /// 数值
        /// </summary>
        IUDVValue Value { get; set; }

        /// <summary>
        /// Show string
        /// 
        /// 显示用的字符串
        /// </summary>
        string ShowValue { get; }
    }
}
