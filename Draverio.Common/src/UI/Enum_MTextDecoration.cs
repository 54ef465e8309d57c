/*
 * Error is an alias sharing ErrorRedWaveLine's value 1, so ToString of that value may print either
 * name.
 */
namespace Draverio.Common.UI
{
    public enum Enum_MTextDecoration
    {
        None = 0,

        ErrorRedWaveLine,

        BlueUnderline,

        Error = ErrorRedWaveLine,
    }
}
