namespace Draverio.View.Programs.Ladders.Inputs
{
    // 枚举类
    // 梯图输入工具
    // 2024/9/4 - 2024/10/10 移动
    /// <summary>
    /// 梯图输入工具动画类型
    /// </summary>
    public enum Enum_LadInputAnimation
    {
        /// <summary>
        /// 进入自身
        /// </summary>
        Enter = 0,

        /// <summary>
        /// 离开自身
        /// </summary>
        Leave = 1,

        /// <summary>
        /// 进入上一个界面
        /// </summary>
        PreviousPage = 2,

        /// <summary>
        /// 进入下一个界面
        /// </summary>
        NextPage = 3,
    }
}
