/*
 * Output coil operations 1 to 8, between OCOIL_BEG and OCOIL_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eBitLogicOutType
    {
        OCOIL_BEG = 0,
        OUT = 1,
        OUTIM = 2,
        SET = 3,
        SETIM = 4,
        RST = 5,
        RSTIM = 6,
        ALT = 7,
        ALTP = 8,
        OCOIL_TYPE_BUTT = 9
    }
}
