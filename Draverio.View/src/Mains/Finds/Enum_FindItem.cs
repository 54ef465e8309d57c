namespace Draverio.View.Mains.Finds
{
    // 枚举类
    // 逻辑查找 子单元
    // 2024/7/14
    // 2024/9/12 - 2024/10/20 移动,更名

    /// <summary>
    /// 目标子单元
    /// </summary>
    public enum Enum_FindItem
    {
        /// <summary>
        /// 梯图
        /// </summary>
        Lad = 0,

        /// <summary>
        /// 程序 (ST, ScL, ...)
        /// </summary>
        Text = 1,

        /// <summary>
        /// 模块
        /// </summary>
        Modbus = 2,
    }

}
