/*
 * A disposable token format within a culture, with its feature, its text and the pairs listed as
 * Lefts and Rights. AcceptSurround tests two characters.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.Programs.FuncBlocks.Trees;

public interface ICodeTreeFormat : IDisposable
{
    ICodeTreeCultureInfo CultureInfo { get; }
    Enum_CodeTreeFormat E { get; }
    Enum_CodeTreeFormatFeature Feature { get; }
    string Text { get; }
    IEnumerable<ICodeTreePair> Lefts { get; }
    IEnumerable<ICodeTreePair> Rights { get; }
    bool AcceptSurround(char left, char right);
    bool HitHighMask(int highmask);
}
