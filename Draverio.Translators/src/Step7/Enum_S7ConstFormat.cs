/*
 * Constant format codes: Int is 1 and Float is 7.
 */
namespace Draverio.Translators.Step7
{
    public enum Enum_S7ConstFormat
    {
        /// <summary>整数类型。</summary>
        Int = 0x01,
        /// <summary>浮点数类型。</summary>
        Float = 0x07,
    }
}
