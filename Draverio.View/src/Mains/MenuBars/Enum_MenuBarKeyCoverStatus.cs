namespace Draverio.View.Mains.MenuBars
{
    // 枚举类
    // 按键覆盖层的状态
    // 2024/6/30
    /// <summary>
    /// 按键覆盖层状态
    /// </summary>
    public enum Enum_MenuBarKeyCoverStatus
    {
        /// <summary>
        /// 关闭
        /// </summary>
        Closed = 0,

        /// <summary>
        /// 标签选择中
        /// </summary>
        LabelSelecting = 1,

        /// <summary>
        /// 内容选择中
        /// </summary>
        ContentSelecting = 2,
    }

}
