/*
 * Shifts ladder content right within one row of a net. Redo scans from column x to the first
 * column that holds something other than a horizontal line or is touched by a vertical line. It
 * then issues dx single-step right moves starting at that column. The moves are collected in one
 * LadCmdGroup, and its Redo result is returned.
 */
using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Core;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

using ILadCmd = Draverio.Common.Programs.Ladders.ILadCmd;
using ILadNet = Draverio.Common.Programs.Ladders.ILadNet;
using ILadUnit = Draverio.Common.Programs.Ladders.ILadUnit;
using Enum_ILadDirect = Draverio.Common.Programs.Ladders.Enum_ILadDirect;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdSpanX : LadCmd
    {
        protected GXW3LadCore gxw_parent = null;
        protected LadNet net = null;
        protected int x = 0;
        protected int y = 0;
        protected int dx = 0;

        public GXW3LadCmdSpanX(GXW3LadCore _gxw_parent, LadNet _net, int _x, int _y, int _dx)
            : base(_net.Parent)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.x = _x;
            this.y = _y;
            this.dx = _dx;
        }

        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }
        public LadNet Net { get { return this.net; } }
        public int X { get { return this.x; } }
        public int Y { get { return this.y; } }
        public int DX { get { return this.dx; } }

        public override ILadCmd Redo()
        {
            LadCmdGroup group = new LadCmdGroup(this.parent);

            // The scan stops at whichever comes first: a non-line unit, a vertical unit at row y-1
            // or row y, or the last column, Width-1. Example: with x 2, columns 2-3 empty and a
            // contact in column 4, width becomes 4.
            int width = this.x;
            while (width + 1 < this.net.Width)
            {
                ILadUnit unit_u = this.net.GetU(width, this.y);
                ILadUnit unit_0 = this.net.GetV(width, this.y - 1);
                ILadUnit unit_1 = this.net.GetV(width, this.y);

                if (unit_u != null && unit_u.IsHLine == false) { break; }
                if (unit_0 != null || unit_1 != null) { break; }

                ++width;
            }

            // Moves start at the blocking column: with width 4 and dx 2, there are moves at
            // columns 4 and 5. A dx of zero or less adds no moves, leaving the group empty.
            for (int xi = width; xi < width + this.dx; ++xi)
            {
                LadCmdMove move = new LadCmdMove(this.net, xi, this.y, Enum_ILadDirect.Right);
                group.Cmds.Add(move);
            }

            return group.Redo();
        }
    }
}
