/*
 * Assist operations 1 to 19, bounded by ASSIST_BEG 0 and ASSIST_TYPE_BUTT 20. FMOV here is 18, not
 * eMovType's 6.
 */
namespace Draverio.Translators.SSP
{
    public enum eAssistType
    {
        ASSIST_BEG = 0,
        LOG = 1,
        POW = 2,
        FACT = 3,
        CMPW = 4,
        CMPD = 5,
        CMPF = 6,
        ZCPW = 7,
        ZCPD = 8,
        ZCPF = 9,
        NEGW = 10,
        NEGD = 11,
        XCH = 12,
        XCHD = 13,
        XCHF = 14,
        CMLW = 15,
        CMLD = 16,
        SMOV = 17,
        FMOV = 18,
        FMOVD = 19,
        ASSIST_TYPE_BUTT = 20
    }
}
