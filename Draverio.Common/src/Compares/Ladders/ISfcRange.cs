/*
 * A region of one ISfc described by four integer coordinates, with a point hit test Inside(x, y)
 * and an emptiness check.
 */
using Draverio.Common.Programs.SFCs;

namespace Draverio.Common.Compares.Ladders
{
    public interface ISfcRange
    {
        ISfc Sfc { get; }
        int X0 { get; }
        int X1 { get; }
        int Y0 { get; }
        int Y1 { get; }
        bool Inside(int x, int y);
        bool IsEmpty();
    }
}
