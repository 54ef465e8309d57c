/*
 * One difference between two function blocks, with a range on each side; IsEmpty is asked per
 * block.
 */
namespace Draverio.Common.Compares.FuncBlocks
{
    public interface IFuncBlockDifference
    {
        Draverio.Common.Programs.FuncBlocks.IFuncBlock Fbk0 { get; }
        Draverio.Common.Programs.FuncBlocks.IFuncBlock Fbk1 { get; }
        IFuncBlockRange R0 { get; }
        IFuncBlockRange R1 { get; }
        bool IsEmpty(Draverio.Common.Programs.FuncBlocks.IFuncBlock fbk);
    }
}
