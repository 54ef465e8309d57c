/*
 * A disposable comparer of two STB items, Stb0 and Stb1, that returns their list of differences.
 */
using System;
using System.Collections.Generic;
using PGs = Draverio.Common.Programs;

namespace Draverio.Common.Compares.Ladders
{
    public interface ISTBComparer : IDisposable
    {
        PGs.Ladders.ISTB Stb0 { get; }
        PGs.Ladders.ISTB Stb1 { get; }
        IList<ISTBDifference> GetResults();
    }
}
