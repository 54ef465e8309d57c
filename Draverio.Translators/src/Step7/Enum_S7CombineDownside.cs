/*
 * Downside codes step by three, 0x00, 0x03, 0x06 and 0x09, with None as zero.
 */
namespace Draverio.Translators.Step7
{
    /// <summary>标记组合件下方的类型。</summary>
    public enum Enum_S7CombineDownside
    {
        None = 0x00,
        /// <summary>定时器。</summary>
        Bottom_Counter = 0x03,
        /// <summary>普通。</summary>
        Bottom_Normal = 0x06,
        /// <summary>F00指令。</summary>
        Bottom = 0x09,
    }
}
