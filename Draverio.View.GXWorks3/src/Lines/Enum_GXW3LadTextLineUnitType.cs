
/*
 * Unit-type codes for a text line, numbered in order from zero. NULL is 0 and so is the default
 * value.
 */
namespace Draverio.View.GXWorks3.Lines
{
    public enum Enum_GXW3LadTextLineUnitType : int
    {
        NULL,
        LD,
        LDI,
        LDIM,
        LDIIM,
        OR,
        ORI,
        ORIM,
        ORIIM,
        OUT,
        RECT,
        LDP,
        LDPI,
        LDF,
        LDFI,
        ORP,
        ORPI,
        ORF,
        ORFI,
        INV,
        MEP,
        MEF,
    }
}
