namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// [属性枚举]菜单栏树图状态
    /// </summary>
    public enum Enum_MenuBarTreeStatus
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
        /// 自身根部和子项为菜单项
        /// </summary>
        ContextMenu
    }
}
