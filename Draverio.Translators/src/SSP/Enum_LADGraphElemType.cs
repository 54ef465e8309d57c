/*
 * Ladder graph element kinds: basic elements 1 to 4 and line head 63, then function-block kinds
 * numbered consecutively from 193 to 213.
 */
namespace Draverio.Translators.SSP
{
    public enum Enum_LADGraphElemType
    {
        G_ELEM_BITLOGIC = 1,
        G_ELEM_HLINE = 2,
        G_ELEM_NULL = 3,
        G_ELEM_CMPARE = 4,
        G_ELEM_LINEHEAD = 63,
        G_ELEM_FB_OCOIL = 193,
        G_ELEM_FB_CONVERT = 196,
        G_ELEM_FB_LOGICCALC = 197,
        G_ELEM_FB_MOV = 198,
        G_ELEM_FB_F32CALC = 199,
        G_ELEM_FB_INTCALC = 200,
        G_ELEM_FB_TIMER = 201,
        G_ELEM_FB_COUNTER = 202,
        G_ELEM_FB_NOP = 203,
        G_ELEM_FB_PRGCTRL = 204,
        G_ELEM_FB_SHIFT = 205,
        G_ELEM_FB_INT = 206,
        G_ELEM_FB_RTC = 207,
        G_ELEM_FB_MBUS = 208,
        G_ELEM_FB_PID = 209,
        G_ELEM_FB_PLSOUT = 210,
        G_ELEM_FB_HCOUNT = 211,
        G_ELEM_FB_ASSIST = 212,
        G_ELEM_FB_FREEDOM = 213,
        /// <summary>
        /// One past the last function-block kind, so every function-block kind lies below it.
        /// </summary>
        G_ELEM_TYPE_BUTT = 214
    }
}
