namespace Draverio.Dialogs.Configs.Demos.ToolBars
{
    /// <summary>
    /// This enum lists the tree layout kinds of a toolbar item.
    /// </summary>
    public enum Enum_MToolBarTree
    {
        /// <summary>
        /// 根树图子项
        /// </summary>
        Root,
        /// <summary>
        /// 自身根部及子项为单根树项
        /// </summary>
        One,
        /// <summary>
        /// 自身根部为菜单项，子项为单根树项
        /// </summary>
        Group,
        /// <summary>
        /// 自身根部和子项为菜单项
        /// </summary>
        ContextMenu
    }
}
