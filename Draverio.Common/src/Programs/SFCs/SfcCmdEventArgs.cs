using System;

namespace Draverio.Common.Programs.SFCs
{
    /// <summary>
    /// 命令事件参数
    /// </summary>
    public class SfcCmdEventArgs : EventArgs
    {
        /// <summary>
        /// The command is set once in the constructor and exposed read-only, so handlers cannot
        /// swap it.
        /// </summary>
        private ISfcCmd cmd;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_cmd"></param>
        public SfcCmdEventArgs(ISfcCmd _cmd)
        {
            cmd = _cmd;
        }
        /// <summary>
        /// 命令对象
        /// </summary>
        public ISfcCmd Cmd { get { return cmd; } }
    }
}
