/*
 * A disposable object tied to one function block that raises LocationChanged.
 */
using System;

namespace Draverio.Common.Compares.FuncBlocks
{
    public interface IFuncBlockDifference_LocationSync : IDisposable
    {
        Draverio.Common.Programs.FuncBlocks.IFuncBlock Fbk { get; }

        event EventHandler LocationChanged;
    }
}
