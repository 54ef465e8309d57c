/*
 * One ladder difference, with a list of ranges for each side. Inside tests whether a position in a
 * ladder, STL or FBD network falls within it. ILadDifferenceInSfc adds the SFC unit on each side.
 */
using PGs = Draverio.Common.Programs;
using System.Collections.Generic;

namespace Draverio.Common.Compares.Ladders
{
    public interface ILadDifference
    {
        PGs.Ladders.ILad Lad0 { get; }
        PGs.Ladders.ILad Lad1 { get; }
        IList<ILadRange> R0s { get; }
        IList<ILadRange> R1s { get; }
        bool Inside(PGs.Ladders.ILadNet net, int x, int y);
        bool Inside(PGs.STLs.IStlNet net, int x, int y);
        bool Inside(PGs.FBDs.IFbdNet net, int x, int y);
        bool IsEmpty(PGs.Ladders.ILad lad);
    }

    public interface ILadDifferenceInSfc : ILadDifference
    {
        PGs.SFCs.ISfcUnit SfcUnit0 { get; }
        PGs.SFCs.ISfcUnit SfcUnit1 { get; }
    }
}
