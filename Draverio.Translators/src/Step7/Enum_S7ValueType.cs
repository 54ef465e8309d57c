/*
 * Parameter value kinds numbered 0 to 2, with Const as the zero value.
 */
namespace Draverio.Translators.Step7
{
    public enum Enum_S7ValueType
    {
        /// <summary>表示该参数为常数。</summary>
        Const = 0x00,
        /// <summary>表示该参数为地址。</summary>
        VarAddr = 0x01,
        /// <summary>表示该参数为带正负的变量。</summary>
        VarSign = 0x02,
    }
}
