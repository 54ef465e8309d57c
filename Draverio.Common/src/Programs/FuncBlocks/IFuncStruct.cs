/*
 * A struct in a code block: a list of members with a name, a comment, a source span, a typedef
 * flag and the typedef symbols attached to it.
 */
using System.Collections.Generic;
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.FuncBlocks;

public interface
    IFuncStruct
    :
    IQList<IFuncStructMember>
{
    IFuncBlock Parent { get; }
    string Name { get; }
    string Comment { get; }
    int Index { get; }
    int Length { get; }
    bool Typedef { get; }
    IList<IFuncTypedefSymbol> TypedefSymbols { get; }
}
