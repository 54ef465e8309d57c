/*
 * 4-bit input codes run 0 to 8, then 0xB to 0xF, and Special shares 0xF with F.
 */
namespace Draverio.Translators.Delta.DVPs
{
    public enum Enum_Delta4BitInput
    {
        ComplexHeader,
        PulsedComplexHeader,
        LD,
        LDI,
        AND,
        ANDI,
        OR,
        ORI,
        ComplexArgument,
        Pointer = 0xB,
        OUT,
        SET,
        E,
        F = 0xF,
        Special = 0xF,
    }
}
