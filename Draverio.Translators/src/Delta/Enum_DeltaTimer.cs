/*
 * Three timer resolutions, numbered 0 to 2 in declaration order.
 */
namespace Draverio.Translators.Delta
{
    public enum Enum_DeltaTimer
    {
        ms_100, ms_10, ms_1,
    }
}
