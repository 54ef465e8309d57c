/*
 * Unit kind codes, with gaps at 8, 14, 17 to 19 and 21 to 28.
 */
namespace Draverio.Translators.Delta.ISPs
{
    public enum Enum_DeltaUnit
    {
        LD = 1,
        LDI = 2,
        LDP = 3,
        LDF = 4,
        HLINE = 5,
        COMBINE = 6,
        END = 7,
        SYMB = 9,
        SYMB_IN = 10,
        RECT_IN = 11,
        RECT_OUT = 12,
        OUT = 13,
        SET = 15,
        RST = 16,
        EMPTY = 20,
        COMBINE_OUT = 29,
        /// <summary>
        /// These aliases share their values with LD, LDP, LDF and HLINE.
        /// </summary>
        NCon = LD,
        PCon = LDP,
        PContC = LDF,
        HLine = HLINE,
        Call = 30,
        LCall2 = 31,
        MCAL = 32,
    }
}
