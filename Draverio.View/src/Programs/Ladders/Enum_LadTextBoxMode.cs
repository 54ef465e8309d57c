namespace Draverio.View.Programs.Ladders
{
    // 枚举类
    // 梯图文本框的位置模式
    // 2024/9/1 - 2024/10/10 更名
    /// <summary>
    /// 梯图文本框的位置格式
    /// </summary>
    public enum Enum_LadTextBoxMode
    {
        /// <summary>
        /// 标准
        /// </summary>
        Normal = 0,

        // 字位
        WordBit = 1,

        // 位字
        BitWord = 2,

        /// <summary>
        /// 上变址文本模式
        /// </summary>
        V = 3,

        /// <summary>
        /// 上变址和下变址文本模式
        /// </summary>
        Z = 4,
    }
}
