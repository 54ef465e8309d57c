/*
 * Ladder is the only language, with value zero.
 */
namespace Draverio.Translators.GX
{
    public enum Enum_GXLanguages
    {
        Ladder,
    }
}
