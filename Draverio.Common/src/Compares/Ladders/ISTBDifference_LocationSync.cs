/*
 * A disposable handle bound to one ISTB that raises LocationChanged;
 * ISTBDifference.CreateLocationSync hands these out.
 */
using Draverio.Common.Programs.Ladders;
using System;

namespace Draverio.Common.Compares.Ladders
{
    public interface ISTBDifference_LocationSync : IDisposable
    {
        ISTB Stb { get; }

        event EventHandler LocationChanged;
    }
}
