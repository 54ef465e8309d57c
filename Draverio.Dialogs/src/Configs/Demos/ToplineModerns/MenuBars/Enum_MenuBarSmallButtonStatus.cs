namespace Draverio.Dialogs.Configs.Demos.ToplineModerns.MenuBars
{
    /// <summary>
    /// [属性枚举]菜单栏微型按钮状态
    /// </summary>
    public enum Enum_MenuBarSmallButtonStatus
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
        /// 左半鼠标划过
        /// </summary>
        MouseOverLeft,

        /// <summary>
        /// 右半鼠标划过
        /// </summary>
        MouseOverRight,

        /// <summary>
        /// 鼠标按下
        /// </summary>
        MouseDown,

        /// <summary>
        /// 左半鼠标按下
        /// </summary>
        MouseDownLeft,

        /// <summary>
        /// 右半鼠标按下
        /// </summary>
        MouseDownRight,

        /// <summary>
        /// 与鼠标无关的焦点位置
        /// </summary>
        MainFocus
    }
}
