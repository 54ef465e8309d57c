namespace Draverio.View.Programs.Ladders.Lines
{
    // 枚举类
    // 梯图文本框的补全弹出设备引发的原因
    // 2024/9/3 - 2024/10/10 更名

    /// <summary>
    /// 梯图文本框的补全弹出引发的设备
    /// </summary>
    public enum Enum_LadTextLinePopup_Device
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 鼠标
        /// </summary>
        Mouse = 1,

        /// <summary>
        /// 键盘
        /// </summary>
        Keyboard = 2,
    }
}
