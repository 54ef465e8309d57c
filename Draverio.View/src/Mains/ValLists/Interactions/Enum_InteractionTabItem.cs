namespace Draverio.View.Mains.ValLists.Interactions
{
    // 枚举类
    // 参数元素的交互界面中的选项卡项目
    // 2025/1/2

    // 界面含义：筛选元素

    /// <summary>
    /// 参数元素的交互界面中的选项卡项目
    /// </summary>
    public enum Enum_InteractionTabItem
    {
        /// <summary>
        /// 列表
        /// </summary>
        List = 0,

        /// <summary>
        /// 占位情况
        /// </summary>
        Occupied = 1,
    }
}
