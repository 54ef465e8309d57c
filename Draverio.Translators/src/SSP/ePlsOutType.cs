/*
 * Pulse output operations numbered 1 to 39 without gaps, bounded by PULSEOUT_BEG 0 and
 * PLSOUT_TYPE_BUTT 40. The D-prefixed operations 1 to 5 sit exactly 9 below their plain forms 10
 * to 14 (DPLSF is 1, PLSF is 10). Later pairs such as DRVI and DDRVI are adjacent instead.
 */
namespace Draverio.Translators.SSP
{
    public enum ePlsOutType
    {
        PULSEOUT_BEG = 0,
        DPLSF = 1,
        DPWM = 2,
        DPLSY = 3,
        DPLSR = 4,
        DPLSRD = 5,
        PLSNEXT = 6,
        PLSSTOP = 7,
        ZRN = 8,
        DZRN = 9,
        PLSF = 10,
        PWM = 11,
        PLSY = 12,
        PLSR = 13,
        PLSRD = 14,
        SPD = 15,
        PLSMV = 16,
        DRVI = 17,
        DDRVI = 18,
        DRVA = 19,
        DDRVA = 20,
        PLSA = 21,
        DPLSA = 22,
        PTO = 23,
        PTOA = 24,
        PSTOP = 25,
        PLSOUT_DZRND = 26,
        PLSOUT_TBL = 27,
        PLSOUT_POLYLINEF = 28,
        PLSOUT_PLANESYS = 29,
        PLSOUT_LINEF = 30,
        PLSOUT_ARCF = 31,
        PLSOUT_BLOCK = 32,
        PLSOUT_PAUSE = 33,
        PLSOUT_POLYLINEI = 34,
        PLSOUT_LINEI = 35,
        PLSOUT_ARCI = 36,
        HMI_BLOCK = 37,
        PLSOUT_FOLLOW = 38,
        PLSOUT_ZRNR = 39,
        PLSOUT_TYPE_BUTT = 40
    }
}
