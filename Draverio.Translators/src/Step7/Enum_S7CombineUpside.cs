/*
 * Upside codes are 0, 2 and 5, with None as zero.
 */
namespace Draverio.Translators.Step7
{
    /// <summary>标记组合件上方的类型。</summary>
    public enum Enum_S7CombineUpside
    {
        None = 0x00,
        /// <summary>定时器。</summary>
        Top_Time = 0x02,
        /// <summary>其他。</summary>
        Top = 0x05,
    }
}
