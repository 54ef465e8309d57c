namespace Draverio.Dialogs.Configs.MenuBars
{
    public enum Enum_DemoMenuBarTreeStatus
    {
        /// <summary>
        /// 根树图子项
        /// </summary>
        Root,
        /// <summary>
        /// 竖向连接子项
        /// </summary>
        Top,
        /// <summary>
        /// 横向连接且有后续连接
        /// </summary>
        Group,
        /// <summary>
        /// 横向连接且无后续连接
        /// </summary>
        Vertical,
        /// <summary>
        /// 自身根部及子项为单根树项
        /// </summary>
        One,
        /// <summary>
        /// This member has no description; it sits between One and ContextMenu.
        /// </summary>
        OneWithLastChildOccupied,
        /// <summary>
        /// 自身根部和子项为菜单项
        /// </summary>
        ContextMenu
    }
}
