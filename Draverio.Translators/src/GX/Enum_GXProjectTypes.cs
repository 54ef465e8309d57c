/*
 * Custom is the only project type, with value zero.
 */
namespace Draverio.Translators.GX
{
    public enum Enum_GXProjectTypes
    {
        Custom,
    }
}
