namespace Draverio.View.Mains.MenuBars
{
    // 枚举类
    // 小按钮的状态
    // 2024/6/29
    /// <summary>
    /// 小按钮状态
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
        Disabled = 1,

        /// <summary>
        /// 鼠标悬停区
        /// </summary>
        MouseOver = 2,

        /// <summary>
        /// 鼠标悬停区(左半部)
        /// </summary>
        MouseOverLeft = 3,

        /// <summary>
        /// 鼠标悬停区(右半部)
        /// </summary>
        MouseOverRight = 4,

        /// <summary>
        /// 鼠标按下区
        /// </summary>
        MouseDown = 5,

        /// <summary>
        /// 鼠标按下区(左半部)
        /// </summary>
        MouseDownLeft = 6,

        /// <summary>
        /// 鼠标按下区(右半部)
        /// </summary>
        MouseDownRight = 7,

        /// <summary>
        /// 主焦点
        /// </summary>
        MainFocus = 8,
    }

}
