/*
 * Counter operations 1 to 5, bounded by COUNTER_BEG and COUNTER_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eCounterType
    {
        COUNTER_BEG = 0,
        CTU = 1,
        CTD = 2,
        CTUD = 3,
        PLS = 4,
        PLF = 5,
        COUNTER_TYPE_BUTT = 6
    }
}
