/*
 * Holds shared, ready-made converter instances as static read-only fields, so callers reuse one
 * object per configuration. The class is abstract and has no instance members, so it is used only
 * through these fields. Any state inside these instances is shared by every caller.
 */
using System.Text;

namespace Draverio.Common.Converters.Objects {
    public abstract class QConverters {
        public static readonly QConverter_S_I32 SI = new QConverter_S_I32();
        public static readonly QConverter_S_I32 SH2 = new QConverter_S_I32(16, 2);
        public static readonly QConverter_S_I32 SH3 = new QConverter_S_I32(16, 3);
        public static readonly QConverter_S_I32 SXY = new QConverter_S_I32(8, 3);

        public static readonly QConverter_I32_F32 IF = new QConverter_I32_F32();
        /// <summary>
        /// IF converts by numeric value, while IFP reinterprets the same bits.
        /// </summary>
        public static readonly QConverter_I32_F32_Ptr IFP = new QConverter_I32_F32_Ptr();
        public static readonly QConverter_I64_F64 LD = new QConverter_I64_F64();
        public static readonly QConverter_I64_F64_Ptr LDP = new QConverter_I64_F64_Ptr();

        public static readonly QConverter_F32_S_C FS = new QConverter_F32_S_C();

        public static readonly QConverter_S_B SB = new QConverter_S_B();
        /// <summary>
        /// Each SB_ variant hands its own encoding instance to QConverter_S_B, whereas SB uses the
        /// parameterless constructor.
        /// </summary>
        public static readonly QConverter_S_B SB_ASCII = new QConverter_S_B(new ASCIIEncoding());
        public static readonly QConverter_S_B SB_UTF7 = new QConverter_S_B(new UTF7Encoding());
        public static readonly QConverter_S_B SB_UTF8 = new QConverter_S_B(new UTF8Encoding());
        public static readonly QConverter_S_B SB_UTF32 = new QConverter_S_B(new UTF32Encoding());
    }
}
