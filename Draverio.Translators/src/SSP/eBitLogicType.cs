/*
 * Bit logic operations 1 to 9, between BITLGC_BEG and BITLOGIC_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eBitLogicType
    {
        BITLGC_BEG = 0,
        LD = 1,
        LDIM = 2,
        LDI = 3,
        LDIIM = 4,
        LDP = 5,
        LDF = 6,
        MEP = 7,
        MEF = 8,
        INV = 9,
        BITLOGIC_TYPE_BUTT = 10
    }
}
