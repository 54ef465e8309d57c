namespace Draverio.View.Programs.SFCs
{
    // 枚举类
    // 序列项目选择状态
    // 2024/10/16

    /// <summary>
    /// 序列项目选择状态
    /// </summary>
    public enum Enum_StlSelectStatus
    {
        /// <summary>
        /// 自由
        /// </summary>
        Free = 0,

        /// <summary>
        /// 已选中
        /// </summary>
        SingleSelected = 1,

        /// <summary>
        /// 多选中
        /// </summary>
        MultiSelected = 2,

        /// <summary>
        /// 多选中的绘图区
        /// </summary>
        MultiSelectedAndPlot = 3,
    }

}
