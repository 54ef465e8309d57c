/*
 * A disposable pairing of a left format and a right format within a culture, carrying a priority
 * and a high mask.
 */
using System;

namespace Draverio.Common.Programs.FuncBlocks.Trees;

public interface ICodeTreePair : IDisposable
{
    ICodeTreeCultureInfo CultureInfo { get; }
    Enum_CodeTreePair E { get; }
    ICodeTreeFormat Left { get; }
    ICodeTreeFormat Right { get; }
    int Priority { get; }
    int HighMask { get; }
    bool IsHighMirror();
    bool IsTabZone();
}
