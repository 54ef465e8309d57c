/*
 * Ties a function to a span of lines given by a start and a count.
 */
namespace Draverio.Common.Programs.FuncBlocks;

public interface
    IFuncAnnounceBlock
{
    IFunc Func { get; }
    int LineStart { get; }
    int LineCount { get; }
}
