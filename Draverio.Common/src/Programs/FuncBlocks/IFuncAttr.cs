/*
 * An attribute on a function: a name plus a list of argument entries.
 */
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.FuncBlocks;

public interface
    IFuncAttr
    :
    IQList<IFuncAttrArg>
{
    IFunc Parent { get; }
    string Name { get; }
}
