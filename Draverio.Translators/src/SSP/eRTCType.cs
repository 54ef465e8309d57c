/*
 * RTC operations 1 to 4, bounded by RTC_BEG and RTC_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eRTCType
    {
        RTC_BEG = 0,
        TRD = 1,
        TWR = 2,
        RTC_RDRTCX = 3,
        RTC_SETRTCX = 4,
        RTC_TYPE_BUTT = 5
    }
}
