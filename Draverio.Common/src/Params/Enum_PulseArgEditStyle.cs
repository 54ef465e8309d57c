/*
 * Four edit styles for pulse parameters, 0-3; unlike the net styles, Float stands where Text and
 * IP do.
 */
namespace Draverio.Common.Params
{
    public enum Enum_PulseArgEditStyle
    {
        ReadOnly = 0,
        Int = 1,
        Float = 2,
        Selection = 3
    }
}
