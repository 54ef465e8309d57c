using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Histories
{
    /// <summary>
    /// UDV trigger sample
    /// 
    /// UDV 触发器采样
    /// </summary>
    public interface IUDVTriggerSample : IUDVHistorySampleMode
    {
        /// <summary>
        /// Sample trigger value getter
        /// 
        /// 采样触发器值的Getter
        /// </summary>
        IUDVValue<bool> Trigger { get; set; }

        /// <summary>
        /// Is the trigger auto reset
        /// 
        /// 触发器是否自动复位
        /// </summary>
        bool AutoReset { get; set; }
    }
}
