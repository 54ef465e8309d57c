/*
 * A box in a ladder from network N0 to N1 and from X0,Y0 to X1,Y1, with a point test and an
 * emptiness check.
 */
using PGs = Draverio.Common.Programs;

namespace Draverio.Common.Compares.Ladders
{
    public interface ILadRange
    {
        PGs.Ladders.ILad Lad { get; }
        int N0 { get; }
        int N1 { get; }
        int X0 { get; }
        int X1 { get; }
        int Y0 { get; }
        int Y1 { get; }

        bool Inside(int n, int x, int y);
        bool IsEmpty();
    }
}
