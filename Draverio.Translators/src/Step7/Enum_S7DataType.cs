/*
 * Data types as single-bit values 1, 2, 4 and 8, with None as zero.
 */
using System;

namespace Draverio.Translators.Step7
{
    public enum Enum_S7DataType
    {
        /// <summary>无数据。</summary>
        None = 0x00,
        Bool = 0x1,
        Byte = 0x02,
        Word = 0x04,
        DoubleWord = 0x08,
    }
}
