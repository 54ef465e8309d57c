/*
 * Interrupt operations 1 to 4, bounded by INTERRUPT_BEG and INTERRUPT_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eInterruptType
    {
        INTERRUPT_BEG = 0,
        ATCH = 1,
        DTCH = 2,
        EI = 3,
        DI = 4,
        INTERRUPT_TYPE_BUTT = 5
    }
}
