namespace Draverio.View.Programs.Ladders
{
    // 枚举类
    // 梯图文本框
    // 2024/9/28 - 2024/10/10 移动,更名

    /// <summary>
    /// 梯图文本框
    /// </summary>
    public enum Enum_LadTextLineBox
    {
        /// <summary>
        /// 标准(一般情况下进入和退出该状态)
        /// </summary>
        Start = 0,

        /// <summary>
        /// 标准(第一次退出该状态)
        /// </summary>
        Done = 1,

        /// <summary>
        /// 溢出(一般情况下进入和退出该状态)
        /// </summary>
        Overflow = 2,


        /// <summary>
        /// 模块名(一般情况下进入和退出该状态)
        /// </summary>
        UnitType = 3,

        /// <summary>
        /// 模块名(第一次退出该状态)
        /// </summary>
        UnitTypeStart = 4,

        /// <summary>
        /// 模块名(第二次退出该状态)
        /// </summary>
        UnitTypeDone = 5,


        /// <summary>
        /// 模块附加(一般情况下进入和退出该状态)
        /// </summary>
        Argument = 6,

        /// <summary>
        /// 模块附加(第一次退出该状态)
        /// </summary>
        ArgumentStart = 7,

        /// <summary>
        /// 模块附加(第二次退出该状态)
        /// </summary>
        ArgumentDone = 8,
    }
}
