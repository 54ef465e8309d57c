/*
 * Compares two ISfc objects and exposes the differences it found and the ladder comparers it
 * holds. It is disposable, so the owner disposes it once done.
 */
using Draverio.Common.Programs.SFCs;
using System;
using System.Collections.Generic;

namespace Draverio.Common.Compares.Ladders
{
    public interface ISfcComparer : IDisposable
    {
        ISfc Sfc0 { get; }
        ISfc Sfc1 { get; }
        IList<ISfcDifference> GetResults();
        IList<ILadComparer> GetLadderComparers();
    }
}
