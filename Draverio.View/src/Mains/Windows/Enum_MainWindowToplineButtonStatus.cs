namespace Draverio.View.Mains.Windows
{
    // 枚举类
    // 顶栏按钮的状态
    // 2024/7/5
    /// <summary>
    /// 主窗口顶栏按钮状态
    /// </summary>
    public enum Enum_MainWindowToplineButtonStatus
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
        /// 鼠标按下区
        /// </summary>
        MouseDown = 3,


        /// <summary>
        /// 主焦点
        /// </summary>
        MainFocus = 4,
    }

}
