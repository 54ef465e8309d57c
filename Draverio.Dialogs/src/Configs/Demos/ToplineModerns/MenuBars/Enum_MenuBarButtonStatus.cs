namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// [属性枚举]菜单栏按钮状态
    /// </summary>
    public enum Enum_MenuBarButtonStatus
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 0,

        /// <summary>
        /// 禁用
        /// </summary>
        Disabled,

        /// <summary>
        /// 鼠标划过
        /// </summary>
        MouseOver,

        /// <summary>
        /// 菜单栏鼠标划过
        /// </summary>
        MouseOverTop,

        /// <summary>
        /// 下拉菜单鼠标划过
        /// </summary>
        MouseOverBottom,

        /// <summary>
        /// 鼠标按下
        /// </summary>
        MouseDown,

        /// <summary>
        /// 菜单栏鼠标按下
        /// </summary>
        MouseDownTop,

        /// <summary>
        /// 下拉菜单鼠标按下
        /// </summary>
        MouseDownBottom,

        /// <summary>
        /// 与鼠标无关的焦点位置
        /// </summary>
        MainFocus
    }
}
