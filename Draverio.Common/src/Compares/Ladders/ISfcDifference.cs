/*
 * One difference between two ISfc objects, given as lists of ISfcRange for each side, with point
 * hit tests and emptiness checks that take the ISfc to test against.
 */
using Draverio.Common.Programs.SFCs;
using System.Collections.Generic;

namespace Draverio.Common.Compares.Ladders
{
    public interface ISfcDifference
    {
        ISfc Sfc0 { get; }
        ISfc Sfc1 { get; }
        IList<ISfcRange> R0s { get; }
        IList<ISfcRange> R1s { get; }

        bool Inside(ISfc sfc, int x, int y);
        bool IsEmpty(ISfc sfc);
    }
}
