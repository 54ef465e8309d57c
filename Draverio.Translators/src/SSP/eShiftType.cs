/*
 * Shift and rotate operations 1 to 10, bounded by SHIFT_BEG 0 and SHIFT_TYPE_BUTT 11.
 */
namespace Draverio.Translators.SSP
{
    public enum eShiftType
    {
        SHIFT_BEG = 0,
        SHL = 1,
        SHLD = 2,
        SHR = 3,
        SHRD = 4,
        ROL = 5,
        ROLD = 6,
        ROR = 7,
        RORD = 8,
        SHLB = 9,
        SHRB = 10,
        SHIFT_TYPE_BUTT = 11
    }
}
