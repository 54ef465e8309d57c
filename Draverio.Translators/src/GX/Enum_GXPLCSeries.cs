/*
 * FX is the only series listed, with value zero.
 */
namespace Draverio.Translators.GX
{
    public enum Enum_GXPLCSeries
    {
        FX,
    }
}
