/*
 * A typedef in a code block: its Original text, its comment, its source span, and a list of
 * symbols.
 */
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.FuncBlocks;

public interface
    IFuncTypedef
    :
    IQList<IFuncTypedefSymbol>
{
    IFuncBlock Parent { get; }
    string Original { get; }
    string Comment { get; }
    int Index { get; }
    int Length { get; }
}
