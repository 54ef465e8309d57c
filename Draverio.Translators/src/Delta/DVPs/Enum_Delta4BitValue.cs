/*
 * 4-bit device letter codes whose values are not contiguous.
 */
namespace Draverio.Translators.Delta.DVPs
{
    public enum Enum_Delta4BitValue
    {
        S = 0x0,
        E = 0x1,
        X = 0x4,
        Y = 0x5,
        T = 0x6,
        M = 0x8,
        C = 0xE,
    }
}
