namespace Draverio.View.Programs.Ladders
{
    // 枚举类
    // 梯图项目选择状态
    // 2024/10/14 - 2024/10/17 移动,更名

    /// <summary>
    /// 梯图表格项目选择状态
    /// </summary>
    public enum Enum_LadViewItemTableSelectStatus
    {
        /// <summary>
        /// 自由或下降沿
        /// </summary>
        None = 0,

        /// <summary>
        /// 无效表格
        /// </summary>
        InvalidTable = 1,

        /// <summary>
        /// 已选中
        /// </summary>
        Selected0 = 2,

        /// <summary>
        /// 已选中,选中的是线A
        /// </summary>
        Selected1 = 4,

        /// <summary>
        /// 已选中,选中的是线B
        /// </summary>
        Selected2 = 8,

        /// <summary>
        /// 多选中或上升沿
        /// </summary>
        MultiSelected = 16,
    }
}
