/*
 * Three counter kinds, numbered 0 to 2 in declaration order.
 */
namespace Draverio.Translators.Delta
{
    public enum Enum_DeltaCounter
    {
        Word, DWord, High,
    }
}
