namespace Draverio.Common.UDVs.Commands
{
    /// <summary>
    /// UDV edit command
    /// 
    /// UDV 编辑操作命令
    /// </summary>
    public interface IUDVEditCommand
    {
        /// <summary>
        /// The screen the edited objects are on
        /// 
        /// 发生编辑操作的对象所在的界面
        /// </summary>
        IUDVScreen Screen { get; }

        /// <summary>
        /// Undo this command
        /// 
        /// 撤消此操作命令
        /// </summary>
        void Undo();

        /// <summary>
        /// Redo this command
        /// 
        /// 回退此操作命令
        /// </summary>
        void Redo();
    }
}
