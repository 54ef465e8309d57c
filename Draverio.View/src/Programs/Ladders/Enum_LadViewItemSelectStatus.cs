namespace Draverio.View.Programs.Ladders
{
    // 枚举类
    // 梯图项目选择状态
    // 2024/3/30 - 2024/10/10 更名
    /// <summary>
    /// 梯图项目选择状态
    /// </summary>
    public enum Enum_LadViewItemSelectStatus
    {
        /// <summary>
        /// 自由
        /// </summary>
        None = 0,

        /// <summary>
        /// 已选中
        /// </summary>
        SingleSelected = 1,

        /// <summary>
        /// 多选中
        /// </summary>
        MultipleSelected = 2,

        /// <summary>
        /// 多选中的绘图区
        /// </summary>
        MultipleSelectedAndPlot = 3,
    }
}
