/*
 * Argument data type codes overlap in their bits (BOOL 0x2EF3 and DWORD 0x7EF3), so they cannot be
 * combined as flags.
 */
namespace Draverio.Translators.Step7
{
    public enum Enum_ArgumentDataType
    {
        /// <summary>布尔类型。</summary>
        BOOL = 0x2EF3,
        /// <summary>字类型。</summary>
        WORD = 0x17EF7,
        /// <summary>字节类型。</summary>
        BYTE = 0x7E33,
        /// <summary>双字类型。</summary>
        DWORD = 0x7EF3,
        /// <summary>字符串类型。</summary>
        STRING = 0x01000000,
    }
}
