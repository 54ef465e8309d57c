namespace Draverio.View.Programs.SFCs.Inputs
{
    // 枚举类
    // 梯图网络组件的选择器布置
    // 2024/7/10 - 2024/10/10 更名

    /// <summary>
    /// 梯图网络组件的选择器布置
    /// </summary>
    public enum Enum_SfcInputSelectorPlacement
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 往左的
        /// </summary>
        Leftward = 1,

        /// <summary>
        /// 往右的
        /// </summary>
        Rightward = 2,

        /// <summary>
        /// 往上的
        /// </summary>
        Upward = 4,

        /// <summary>
        /// 往下的
        /// </summary>
        Downward = 8,
    }
}
