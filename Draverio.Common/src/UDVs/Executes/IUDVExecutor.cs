using Draverio.Common.Mains.Monitor;
using Draverio.Common.UDVs.Objects;

namespace Draverio.Common.UDVs.Executes
{
    /// <summary>
    /// UDV executor
    /// 
    /// UDV 运行器
    /// </summary>
    public interface IUDVExecutor : IMonitorViewport
    {
        /// <summary>
        /// The executor's core
        /// 
        /// 执行器的核心
        /// </summary>
        IUDVExecutionCore Core { get; set; }

        /// <summary>
        /// The executing screen
        /// 
        /// 正在执行的界面
        /// </summary>
        IUDVScreen Screen { get; set; }
    }
}
