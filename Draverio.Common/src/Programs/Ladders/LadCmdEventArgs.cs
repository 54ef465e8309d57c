using System;

namespace Draverio.Common.Programs.Ladders
{
    /// <summary>
    /// 梯形图命令事件参数
    /// </summary>
    public class LadCmdEventArgs : EventArgs
    {
        /// <summary>
        /// The command is set once in the constructor and exposed read-only, so handlers cannot
        /// swap it.
        /// </summary>
        private ILadCmd cmd;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_cmd"></param>
        public LadCmdEventArgs(ILadCmd _cmd)
        {
            cmd = _cmd;
        }
        /// <summary>
        /// 命令对象
        /// </summary>
        public ILadCmd Cmd { get { return cmd; } }
    }
}
