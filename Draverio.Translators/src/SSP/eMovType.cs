/*
 * Move operations 1 to 6, bounded by MV_BEG and MOV_TYPE_BUTT.
 */
namespace Draverio.Translators.SSP
{
    public enum eMovType
    {
        MV_BEG = 0,
        MOV = 1,
        MOVD = 2,
        MOVF = 3,
        MVBLK = 4,
        MVDBLK = 5,
        FMOV = 6,
        MOV_TYPE_BUTT = 7
    }
}
