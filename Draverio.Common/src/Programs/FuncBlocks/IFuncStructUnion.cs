/*
 * A struct member that also carries a further sequence of members in Others.
 */
using System.Collections.Generic;

namespace Draverio.Common.Programs.FuncBlocks;

public interface  
    IFuncStructUnion
    :
    IFuncStructMember
{
    IEnumerable<IFuncStructMember> Others { get; }
}
