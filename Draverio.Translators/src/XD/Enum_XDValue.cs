/*
 * Device kinds numbered from zero in declaration order, ending with K, H and B.
 */
namespace Draverio.Translators.XD
{
    /// <summary>兴达易控PLC的常用软元件的项目。</summary>
    public enum Enum_XDValue
    {
        X, Y, M, HM, SM,
        S, HS,
        T, HT, TD, HTD, ET,
        C, HC, CD, HCD, HSC,
        D, HD, SD, HSD, FD, SFD, FS, ID, QD, SEM,
        K, H, B,
    }
}
