namespace Draverio.View.Mains.MenuBars
{
    // 枚举类
    // 标准按钮的状态
    // 2024/6/29
    /// <summary>
    /// 标准按钮状态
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
        Disabled = 1,


        /// <summary>
        /// 鼠标悬停区
        /// </summary>
        MouseOver = 2,

        /// <summary>
        /// 鼠标悬停区(上半部)
        /// </summary>
        MouseOverTop = 3,

        /// <summary>
        /// 鼠标悬停区(下半部)
        /// </summary>
        MouseOverBottom = 4,


        /// <summary>
        /// 鼠标按下区
        /// </summary>
        MouseDown = 5,

        /// <summary>
        /// 鼠标按下区(上半部)
        /// </summary>
        MouseDownTop = 6,

        /// <summary>
        /// 鼠标按下区(下半部)
        /// </summary>
        MouseDownBottom = 7,


        /// <summary>
        /// 主焦点
        /// </summary>
        MainFocus = 8,
    }

}
