/*
 * Exposes an ordered item list, shared registers and two offset capability values, and fills
 * preferred bases from a sorted address map, reporting success as bool.
 */
using System;
using System.Collections.Generic;

namespace Draverio.Core.DirectlyAsse.Customs.CodeOpts
{
    public interface IComBaseProgramming
    {
        IList<IComBaseObject> Items { get; }
        IEnumerable<String> CommonRegisters { get; }
        int OffsetBelowCapability { get; }
        int OffsetAboveCapability { get; }
        bool GetPreferredBaseAddresses(SortedDictionary<uint, int> addrs, SortedDictionary<uint, int> bases);
    }
}
