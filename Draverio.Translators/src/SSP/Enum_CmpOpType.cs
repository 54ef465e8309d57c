/*
 * Six comparison operators numbered 0 to 5, followed by CMPOP_TYPE_BUTT as 6.
 */
namespace Draverio.Translators.SSP
{
    public enum Enum_CmpOpType
    {
        CMPOP_EQ,
        CMPOP_NE,
        CMPOP_GE,
        CMPOP_LE,
        CMPOP_G,
        CMPOP_L,
        CMPOP_TYPE_BUTT,
    }
}
