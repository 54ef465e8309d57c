/*
 * Places one unit into a net as a command built on LadCmdUnit. Output units are first pushed to
 * the right border by OutputAlignRight, and the columns they skip are filled with horizontal
 * lines. _GatherReport adds the Lad flag and this net to the command report.
 */
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Common.Programs.Ladders;
using System;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdCover : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected LadNet net;
        protected LadUnit oldunit;
        protected LadUnit newunit;
        public GXW3LadCmdCover(GXW3LadCore _gxw_parent, LadNet _net, LadUnit _oldunit, LadUnit _newunit)
            : base(_net.Parent)
        {
            this.gxw_parent = _gxw_parent;
            this.net = _net;
            this.oldunit = _oldunit;
            this.newunit = _newunit;
        }

        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }
        public LadNet Net { get { return this.net; } }
        public LadUnit OldUnit { get { return this.oldunit; } }
        public LadUnit NewUnit { get { return this.newunit; } }

        /// <summary>
        /// Moves an output unit so its right edge lands on the nearest stop at or past it;
        /// non-output and null units are left as they are. With CapacityWidth 12 the stops are
        /// columns 11, 21, 31 and so on: a width-1 unit at X 3 goes to 11, and one whose edge is at
        /// 15 goes to 21.
        /// </summary>
        public static void OutputAlignRight(GXW3LadCore gxw_parent, LadUnit unit)
        {
            if (unit == null)
            {
                return;
            }
            if (!unit.IsOutput)
            {
                return;     //  不是线圈
            }
            int x = unit.X;
            int x2 = unit.X + unit.Width - 1;
            while (true)
            {
                if (x2 < gxw_parent.CapacityWidth - 1)
                {
                    x2 = gxw_parent.CapacityWidth - 1;
                    break;
                }
                else if ((x2 - 1) % (gxw_parent.CapacityWidth - 2) == 0)
                {
                    break;
                }
                else
                {
                    for (; (x2 - 1) % (gxw_parent.CapacityWidth - 2) != 0; x2++) ;
                    break;
                }
            }
            x = x2 - unit.Width + 1;
            unit.X = x;
        }

        public override ILadCmd Redo()
        {
            LadCmdUnit cmd = new LadCmdUnit(this.net);
            // The position before alignment is kept; the horizontal lines start there, or at the
            // old unit's X when that is further left.
            int x = this.newunit.X;
            int y = this.newunit.Y;
            OutputAlignRight(this.gxw_parent, this.newunit);
            int x0 = this.newunit.X;
            int x1 = this.newunit.X + this.newunit.Width - 1;
            if (this.newunit.IsOutput)
            {
                x1 = Math.Max(x1, this.net.Width - 1);
                int i = x;
                if (oldunit != null)
                {
                    i = Math.Min(i, this.oldunit.X);
                }
                // Example: X moves from 4 to 11 with no old unit, so LadH units go in at columns 4
                // through 10 on row y.
                for (; i < x0; i++)
                {
                    LadUnit unitH = new LadH(net);
                    unitH.X = i;
                    unitH.Y = y;
                    cmd.LadAdds.Add(unitH);
                }
            }
            cmd.LadAdds.Add(this.newunit);
            return cmd.Redo();
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(this.net);
        }
    }
}
