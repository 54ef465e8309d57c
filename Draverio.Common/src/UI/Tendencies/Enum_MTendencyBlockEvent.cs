/*
 * Kinds of change reported for a tendency block: reset, insert, remove and replace.
 */
namespace Draverio.Common.UI.Tendencies
{
    public enum Enum_MTendencyBlockEvent
    {
        Reset,
        Insert,
        Remove,
        Replace,
    }
}
