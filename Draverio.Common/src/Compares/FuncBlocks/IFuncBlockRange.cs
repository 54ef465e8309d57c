/*
 * A span in a function block, given as a text start and count and a line start and count, that can
 * report itself empty.
 */
namespace Draverio.Common.Compares.FuncBlocks
{
    using Draverio.Common.Programs.FuncBlocks;

    public interface IFuncBlockRange
    {
        IFuncBlock Fbk { get; }
        int TextStart { get; set; }
        int TextCount { get; set; }
        int LineStart { get; set; }
        int LineCount { get; set; }

        bool IsEmpty();
    }
}
