namespace Draverio.Dock
{
    /// <summary>
    /// 停靠节点事件类型
    /// </summary>
    public enum Enum_MDockEvent
    {
        /// <summary>
        /// 在Panel的子节点发生集合时
        /// </summary>
        Insert, // root add
        /// <summary>
        /// 在Panel的子节点发生移除时
        /// </summary>
        Remove, // root delete
        /// <summary>
        /// 在Panel的子节点发生移除时（未调用UnInstallMDock且没有其他的替换时调用，与<see cref="AsReplacementAfterRemoveOnly"/>、<see cref="Remove"/>不同时出现）
        /// </summary>
        RemoveOnly, // only child delete
        /// <summary>
        /// 在Tab中移除节点时
        /// </summary>
        RemoveTab, // replace [fusion]
        /// <summary>
        /// 在Panel的子节点发生替换时（未调用UnInstallMDock且没有其他的替换时调用，与<see cref="Remove"/>、<see cref="RemoveOnly"/>不同时出现）
        /// </summary>
        AsReplacementAfterRemoveOnly, // replace [deep update]
        /// <summary>
        /// 作为在Tab中移除节点时的替换时
        /// </summary>
        AsReplacementAfterRemoveTab, // replace [fusion replacement]
        /// <summary>
        /// 在Panel的子节点内容被提升到Panel时
        /// </summary>
        Raise, // replace [raise]
        /// <summary>
        /// 在Panel内Reset时
        /// </summary>
        Reset, // reset
        /// <summary>
        /// 当属性发生更改之前
        /// </summary>
        PropChanging,
        /// <summary>
        /// 当属性完成更改之后
        /// </summary>
        PropChanged,
    }
}
