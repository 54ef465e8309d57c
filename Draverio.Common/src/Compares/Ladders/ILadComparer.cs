/*
 * A disposable comparer of two ladders that lists their differences, builds an STB comparer from a
 * set of them, and maps an STB difference back to a ladder location.
 */
using System;
using System.Collections.Generic;
using PGs = Draverio.Common.Programs;

namespace Draverio.Common.Compares.Ladders
{
    public interface ILadComparer : IDisposable
    {
        PGs.Ladders.ILad Lad0 { get; }
        PGs.Ladders.ILad Lad1 { get; }
        IList<ILadDifference> GetResults();
        ISTBComparer_InLadder CreateSTBComparer(IList<ILadDifference> diffs);
        ILadDifference GetLadderLocation(ISTBDifference stbdiff);
    }
}
