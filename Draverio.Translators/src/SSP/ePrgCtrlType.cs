/*
 * Program control operations 1 to 10, bounded by PRGCTRL_BEG 0 and PRGCTRL_TYPE_BUTT 11.
 */
namespace Draverio.Translators.SSP
{
    public enum ePrgCtrlType
    {
        PRGCTRL_BEG = 0,
        FOR = 1,
        NEXT = 2,
        JMP = 3,
        LBL = 4,
        CALL = 5,
        CALLM = 6,
        TEST = 7,
        STL = 8,
        STLE = 9,
        ST = 10,
        PRGCTRL_TYPE_BUTT = 11
    }
}
