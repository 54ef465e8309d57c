/*
 * IN, OUT and INOUT share the low byte 0x02 and differ in the high byte, while TEMP is zero.
 */
namespace Draverio.Translators.Step7
{
    public enum Enum_ArgumentAccessType
    {
        /// <summary>一般数据。</summary>
        IN = 0x02,
        /// <summary>地址数据。</summary>
        OUT = 0x0102,
        /// <summary>带标识数据。</summary>
        INOUT = 0x0202,
        /// <summary>临时地址数据。</summary>
        TEMP = 0x00,
    }
}
