/*
 * Compares function blocks Fbk0 and Fbk1, returns the list of differences, and creates a location
 * sync object for a given block.
 */
using System.Collections.Generic;

namespace Draverio.Common.Compares.FuncBlocks
{
    public interface IFuncBlockComparer
    {
        Draverio.Common.Programs.FuncBlocks.IFuncBlock Fbk0 { get; }
        Draverio.Common.Programs.FuncBlocks.IFuncBlock Fbk1 { get; }

        IFuncBlockDifference_LocationSync CreateLocationSync(Draverio.Common.Programs.FuncBlocks.IFuncBlock fbk);
        IList<IFuncBlockDifference> GetResults();
    }
}
