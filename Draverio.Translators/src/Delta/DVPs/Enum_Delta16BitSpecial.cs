/*
 * Special 16-bit codes run from 0xFFF6 to 0xFFFD, and Default and UnityFE share zero.
 */
namespace Draverio.Translators.Delta.DVPs
{
    public enum Enum_Delta16BitSpecial
    {
        Default = 0,
        UnityFE = Default,
        MEP = 0xFFF6,
        MEF = 0xFFF7,
        ANDB = 0xFFF8,
        ORB = 0xFFF9,
        MPS = 0xFFFA,
        MRD = 0xFFFB,
        MPP = 0xFFFC,
        INV = 0xFFFD,
    }
}
