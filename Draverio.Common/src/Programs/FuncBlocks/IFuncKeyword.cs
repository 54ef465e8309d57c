/*
 * A keyword known to a code block, identified only by its name.
 */
namespace Draverio.Common.Programs.FuncBlocks;

public interface  
    IFuncKeyword
{
    string Name { get; }
}
