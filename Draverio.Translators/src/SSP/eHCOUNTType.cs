/*
 * HCOUNT operations 1 to 3, bounded by HCOUNT_BEG and HCOUNT_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eHCOUNTType
    {
        HCOUNT_BEG = 0,
        HCNT = 1,
        EHCNT = 2,
        CAM = 3,
        HCOUNT_TYPE_BUTT = 4
    }
}
