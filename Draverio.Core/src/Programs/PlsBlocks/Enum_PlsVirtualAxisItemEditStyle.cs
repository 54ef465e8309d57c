namespace Draverio.Core.Programs.PlsBlocks
{
    /// <summary>
    /// 表示 PLS 的数据中的数据
    /// </summary>
    public enum Enum_PlsVirtualAxisItemEditStyle : int
    {
        /// <summary>
        /// 不能编辑
        /// </summary>
        ReadOnly = 0,

        /// <summary>
        /// 长度是 1 的不能编辑
        /// </summary>
        Bool,

        /// <summary>
        /// 整数
        /// </summary>
        Int,

        /// <summary>
        /// 浮点数
        /// </summary>
        Float,
    }
}
