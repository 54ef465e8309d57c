/*
 * Built by ILadComparer.CreateSTBComparer; it is disposable and lists STB differences.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Common.Compares.Ladders
{
    public interface ISTBComparer_InLadder : IDisposable
    {
        IList<ISTBDifference> GetResults();
    }
}
