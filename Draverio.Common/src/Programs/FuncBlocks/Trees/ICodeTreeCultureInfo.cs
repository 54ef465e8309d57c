/*
 * A disposable object carrying a code tree culture kind.
 */
using System;

namespace Draverio.Common.Programs.FuncBlocks.Trees;

public interface ICodeTreeCultureInfo : IDisposable
{
    Enum_CodeTreeCultureInfo E { get; }
}
