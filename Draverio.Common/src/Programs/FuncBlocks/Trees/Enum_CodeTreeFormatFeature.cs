/*
 * Lists the feature kinds that a code tree format reports through its Feature property.
 */
namespace Draverio.Common.Programs.FuncBlocks.Trees;

public enum Enum_CodeTreeFormatFeature
{
    None = 0,
    Bracket,
    Space,
    Split,
    Documentlize,
    MeaningConvert,
    Keyword,
}
