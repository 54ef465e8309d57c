namespace Draverio.View.Mains.MenuBars
{
    // 枚举类
    // 菜单栏树的状态
    // 2024/6/29
    /// <summary>
    /// 菜单栏树状态
    /// </summary>
    public enum Enum_MenuBarTreeStatus
    {
        /// <summary>
        /// 根
        /// </summary>
        Root = 0,

        /// <summary>
        /// 顶部(非组)
        /// </summary>
        Top = 1,

        /// <summary>
        /// 组
        /// </summary>
        Group = 2,


        /// <summary>
        /// 垂直
        /// </summary>
        Vertical = 3,

        /// <summary>
        /// 独行
        /// </summary>
        One = 4,

        /// <summary>
        /// 独行且最后的子项已被占位
        /// </summary>
        OneWithLastChildOccupied = 5,


        /// <summary>
        /// 上下文菜单
        /// </summary>
        ContextMenu = 6,
    }

}
