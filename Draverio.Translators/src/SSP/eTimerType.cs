/*
 * Timer operations 1 to 3, bounded by TIMER_BEG and TIMER_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eTimerType
    {
        TIMER_BEG = 0,
        TON = 1,
        TONR = 2,
        TOF = 3,
        TIMER_TYPE_BUTT = 4
    }
}
