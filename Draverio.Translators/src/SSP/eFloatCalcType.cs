/*
 * Float calculation operations 1 to 12, bounded by F32CALC_BEG 0 and F32CALC_TYPE_BUTT 13.
 */
namespace Draverio.Translators.SSP
{
    public enum eFloatCalcType
    {
        F32CALC_BEG = 0,
        ADDF = 1,
        SUBF = 2,
        MULF = 3,
        DIVF = 4,
        SQRT = 5,
        SIN = 6,
        COS = 7,
        TAN = 8,
        LN = 9,
        EXP = 10,
        ABSF = 11,
        MEANF = 12,
        F32CALC_TYPE_BUTT = 13
    }
}
