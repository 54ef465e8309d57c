/*
 * A define in the code: its name, target, source span given by start and length, and a list of
 * strings.
 */
using Draverio.Common.Collection;

namespace Draverio.Common.Programs.FuncBlocks;

public interface  
    IFuncDefine
    :
    IQList<string>
{
    string Name { get; }
    string Target { get; }
    int Start { get; }
    int Length { get; }
}
