namespace Draverio.View.Mains.Startup
{
    // 枚举类型
    // 起始界面被选中的组合框
    // 2024/6/13
    /// <summary>
    /// 起始界面组合框类型
    /// </summary>
    public enum Enum_StartupGroupBox
    {
        /// <summary>
        /// 无选中的组合框
        /// </summary>
        None = 0,

        /// <summary>
        /// 选中新建项目组合框
        /// </summary>
        New = 1,

        /// <summary>
        /// 选中打开项目组合框
        /// </summary>
        Open = 2,

        /// <summary>
        /// 选中最近的项目组合框
        /// </summary>
        Upload = 3,
    }

}
