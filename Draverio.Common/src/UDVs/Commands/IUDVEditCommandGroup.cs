using System.Collections.Generic;

namespace Draverio.Common.UDVs.Commands
{
    /// <summary>
    /// UDV edit command group
    /// 
    /// UDV 编辑操作命令组
    /// </summary>
    public interface IUDVEditCommandGroup : IUDVEditCommand
    {
        /// <summary>
        /// Contained edit commands
        /// 
        /// 包含的编辑操作命令
        /// </summary>
        IList<IUDVEditCommand> Items { get; }
    }
}
