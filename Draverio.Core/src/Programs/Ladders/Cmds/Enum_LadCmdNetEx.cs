namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// LAD 网络可用的扩展动作
    /// </summary>
    public enum Enum_LadCmdNetEx : int
    {
        /// <summary>
        /// 无扩展动作。
        /// </summary>
        None = 0,

        /// <summary>
        /// 合并网络。当有其他网络的开始或结束空白时可用。
        /// </summary>
        Merge,

        /// <summary>
        /// 拆分网络。当网络被其他网络合并且存在用户网络的元素时可用。
        /// </summary>
        Split,

        /// <summary>
        /// 使网络禁用。当网络处于启用状态时可用。
        /// </summary>
        Disable,

        /// <summary>
        /// 展开网络。当网络被缩放时可用。
        /// </summary>
        Expand,

        /// <summary>
        /// 缩放网络。当网络未被缩放时可用。
        /// </summary>
        Collapse,
    }
}
