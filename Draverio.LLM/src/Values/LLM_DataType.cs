namespace Draverio.LLM.Values
{
    /// <summary>
    /// 对应类型
    /// </summary>
    public enum LLM_DataType
        : byte
    {
        /// <summary>
        /// 布尔
        /// </summary>
        BOOL = 0x00,

        /// <summary>
        /// 无符号 16 位整数
        /// </summary>
        WORD = 0x01,

        /// <summary>
        /// 无符号 32 位整数
        /// </summary>
        DWORD = 0x02,

        /// <summary>
        /// 单精度浮点数
        /// </summary>
        FLOAT = 0x03
    }
}
