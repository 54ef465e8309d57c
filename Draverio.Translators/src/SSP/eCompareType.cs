/*
 * Compare types 1 to 3, between CMP_BEG and CMP_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eCompareType
    {
        CMP_BEG = 0,
        CMP_INT16 = 1,
        CMP_INT32 = 2,
        CMP_REAL = 3,
        CMP_TYPE_BUTT = 4
    }
}
