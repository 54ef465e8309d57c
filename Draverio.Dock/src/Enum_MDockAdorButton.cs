namespace Draverio.Dock
{
    /// <summary>
    /// 按钮项目
    /// </summary>
    public enum Enum_MDockAdorButton
    {
        /// <summary>
        /// 空
        /// </summary>
        None = 0b_0000,
        /// <summary>
        /// 自动折叠
        /// </summary>
        AutoHide = 0b_0001,
        /// <summary>
        /// 固定（窗口折叠按钮打开状态）
        /// </summary>
        Pinned = 0b_0010,
        /// <summary>
        /// 菜单
        /// </summary>
        Menu = 0b_0011,
        /// <summary>
        /// 最大化
        /// </summary>
        Maximize = 0b_0100,
        /// <summary>
        /// 还原大小
        /// </summary>
        Restore = 0b_0101,
        /// <summary>
        /// 关闭
        /// </summary>
        Close = 0b_0110,
    }
}
