/*
 * Integer calculation operations 1 to 18, between INTCALC_BEG 0 and INTCALC_TYPE_BUTT 19. Each
 * base operation has its D-suffixed form within the next two values.
 */
namespace Draverio.Translators.SSP
{
    public enum eIntCalcType
    {
        INTCALC_BEG = 0,
        ADD = 1,
        ADDD = 2,
        SUB = 3,
        SUBD = 4,
        MUL = 5,
        MULW = 6,
        MULD = 7,
        DIV = 8,
        DIVW = 9,
        DIVD = 10,
        INC = 11,
        INCD = 12,
        DEC = 13,
        DECD = 14,
        ABS = 15,
        ABSD = 16,
        MEAN = 17,
        MEAND = 18,
        INTCALC_TYPE_BUTT = 19
    }
}
