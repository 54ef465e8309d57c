/*
 * A default entry known to a code block, identified only by its name.
 */
namespace Draverio.Common.Programs.FuncBlocks;

public interface  
    IFuncDefault
{
    string Name { get; }
}
