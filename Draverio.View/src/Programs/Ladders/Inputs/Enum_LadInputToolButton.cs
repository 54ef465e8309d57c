namespace Draverio.View.Programs.Ladders.Inputs
{
    // 枚举类
    // 梯图输入工具
    // 2024/7/16  - 2024/10/10 移动,更名

    /// <summary>
    /// 梯图输入工具按钮
    /// </summary>
    public enum Enum_LadInputToolButton
    {
        /// <summary>
        /// 上一个
        /// </summary>
        Previous = 0,

        /// <summary>
        /// 下一个
        /// </summary>
        Next = 1,

        /// <summary>
        /// 取消
        /// </summary>
        Cancel = 2,

        /// <summary>
        /// 返回
        /// </summary>
        Return = 3,
    }

}
