/*
 * One symbol a typedef declares, with whether it is a pointer and how deep.
 */
namespace Draverio.Common.Programs.FuncBlocks;

public interface  
    IFuncTypedefSymbol
{
    string Symbol { get; }
    bool IsPtr { get; }
    int PtrCount { get; }
}
