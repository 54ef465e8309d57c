/*
 * Logic calculation operations 1 to 8 in W and D pairs, bounded by LGCCALC_BEG and
 * LGCCALC_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eLogicCalcType
    {
        LGCCALC_BEG = 0,
        INVW = 1,
        INVD = 2,
        ANDW = 3,
        ANDD = 4,
        ORW = 5,
        ORD = 6,
        XORW = 7,
        XORD = 8,
        LGCCALC_TYPE_BUTT = 9
    }
}
