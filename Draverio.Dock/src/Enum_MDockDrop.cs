namespace Draverio.Dock
{
    /// <summary>
    /// 停靠类型
    /// </summary>
    public enum Enum_MDockDrop
    {
        /// <summary>
        /// 不停靠
        /// </summary>
        None = 0b_0000_0000_0000,
        /// <summary>
        /// 左侧贴边
        /// </summary>
        Left = 0b_0000_0000_0001,
        /// <summary>
        /// 右侧贴边
        /// </summary>
        Right = 0b_0000_0000_0010,
        /// <summary>
        /// 上方贴边
        /// </summary>
        Up = 0b_0000_0000_0100,
        /// <summary>
        /// 下方贴边
        /// </summary>
        Down = 0b_0000_0000_1000,
        /// <summary>
        /// 左侧
        /// </summary>
        Leftside = 0b_0000_0001_0000,
        /// <summary>
        /// 右侧
        /// </summary>
        Rightside = 0b_0000_0010_0000,
        /// <summary>
        /// 上方
        /// </summary>
        Upside = 0b_0000_0100_0000,
        /// <summary>
        /// 下方
        /// </summary>
        Downside = 0b_0000_1000_0000,
        /// <summary>
        /// 内容
        /// </summary>
        Content = 0b_0001_0000_0000,
        /// <summary>
        /// 全部
        /// </summary>
        All = 0b_1111_1111_1111,
    }
}
