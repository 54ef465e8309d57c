/*
 * Address format codes Signal 1 and Address 2; zero is not defined.
 */
namespace Draverio.Translators.Step7
{
    public enum Enum_S7VarFormat
    {
        /// <summary>表示以字符格式表示地址。</summary>
        Signal = 0x01,
        /// <summary>表示以地址格式表示地址。</summary>
        Address = 0x02,
    }
}
