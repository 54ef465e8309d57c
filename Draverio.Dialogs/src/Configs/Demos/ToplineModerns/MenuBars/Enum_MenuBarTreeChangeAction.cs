namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// [事件枚举]菜单树图区改变的动作
    /// </summary>
    public enum Enum_MenuBarTreeChangeAction
    {
        /// <summary>
        /// 插入动作
        /// </summary>
        Insert,

        /// <summary>
        /// 移除动作
        /// </summary>
        Remove,

        /// <summary>
        /// 重置动作
        /// </summary>
        Reset
    }
}
