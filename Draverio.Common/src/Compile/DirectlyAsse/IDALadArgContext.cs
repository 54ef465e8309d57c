/*
 * Maps each ILadArgVal to an int offset and back, with a total MemoryOccupied figure and a NoEN
 * flag.
 */
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;

namespace Draverio.Common.Compile.DirectlyAsse
{
    public interface IDALadArgContext
    {
        IDictionary<ILadArgVal, int> Offsets { get; }
        /// <summary>
        /// Keyed by offset, so two values that share an offset cannot both be listed here.
        /// </summary>
        IDictionary<int, ILadArgVal> OffsetBacks { get; }
        int MemoryOccupied { get; }
        bool NoEN { get; }
    }
}
