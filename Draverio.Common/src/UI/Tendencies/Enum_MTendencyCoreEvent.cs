/*
 * Kinds of change reported by a tendency core: Reset and Split.
 */
namespace Draverio.Common.UI.Tendencies
{
    public enum Enum_MTendencyCoreEvent
    {
        Reset,
        Split,
    }
}
