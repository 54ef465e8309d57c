namespace Draverio.View.Programs.Ladders.Inputs
{
    // 枚举类
    // 梯图输入工具
    // 2024/7/10 - 2024/10/10 移动
    /// <summary>
    /// 梯图输入工具
    /// </summary>
    public enum Enum_LadInput
    {
        /// <summary>
        /// 首选项
        /// </summary>
        Home = 0,

        /// <summary>
        /// LD/FBD首选项
        /// </summary>
        Home_Fbd = 1,

        /// <summary>
        /// 逻辑输入
        /// </summary>
        Logic = 2,

        /// <summary>
        /// 比较输入
        /// </summary>
        Compare = 3,

        /// <summary>
        /// 输出数据选择
        /// </summary>
        OutputOutline = 4,

        /// <summary>
        /// 输出数据输入
        /// </summary>
        Output = 5,
    }
}
