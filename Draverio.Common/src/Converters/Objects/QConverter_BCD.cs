
/*
 * Converts between a binary ushort and four-digit packed BCD, where each nibble holds one decimal
 * digit and the thousands digit is in the top nibble.
 */
namespace Draverio.Common.Converters.Objects {
    public class QConverter_BCD : IQConverter<ushort, ushort> {
        /// <summary>
        /// Example: 0x1234 reads back as 4 + 3*10 + 2*100 + 1*1000 = 1234.
        /// </summary>
        public ushort ToSource(ushort tgt) {
            return (ushort)(0 +
                ((tgt & 0x000f) >> 0) * 1 +
                ((tgt & 0x00f0) >> 4) * 10 +
                ((tgt & 0x0f00) >> 8) * 100 +
                ((tgt & 0xf000) >> 12) * 1000);
        }

        /// <summary>
        /// Example: 1234 gives 1&lt;&lt;12 | 2&lt;&lt;8 | 3&lt;&lt;4 | 4 = 0x1234.
        /// </summary>
        public ushort ToTarget(ushort src) {
            ushort rlt = 0;
            rlt |= (ushort)((byte)(src / 1000) << 12);
            src %= 1000;
            rlt |= (ushort)((byte)(src / 100) << 8);
            src %= 100;
            rlt |= (ushort)((byte)(src / 10) << 4);
            src %= 10;
            rlt |= src;
            return rlt;
        }
    }
}
