/*
 * Pastes a set of ladder units into a net over a chosen zone and returns one command group holding
 * every step it ran. Redo first removes what lies in the zone, then grows the zone over free rows
 * and columns and measures the pasted units' bounding box. It adds rows or columns when the box
 * plus its margins does not fit, moves the units into place and adds them. Last, it runs the S7
 * link commands beside units whose side cells are empty. Each step runs through its own Redo as it
 * is added, so later steps see the net already changed, and the zone and the pasted units are
 * changed in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Maths;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.Smart7.Cmds
{
    /// <summary>
    /// 粘贴PLC梯形图块。
    /// </summary>
    public class S7LadCmdPaste : LadCmd
    {
        protected S7LadCore s7_parent;
        protected LadNet net;
        /// <summary>
        /// The constructor copies these into a new list, but they are the same unit objects; Redo
        /// rewrites their X and Y to net positions.
        /// </summary>
        protected List<LadUnit> pastedunits;
        /// <summary>
        /// Redo grows this in place, so CoveredZone reports the enlarged zone afterwards, and a
        /// second Redo starts from that.
        /// </summary>
        protected IntRect coverdzone;

        public S7LadCmdPaste(S7LadCore _s7_parent, LadNet _net, IEnumerable<LadUnit> _pastedunits, IntRect _coverdzone) : base(_net.Parent)
        {
            this.s7_parent = _s7_parent;
            this.net = _net;
            this.pastedunits = _pastedunits.ToList();
            this.coverdzone = _coverdzone;
        }
        /// <summary>
        /// 父容器。
        /// </summary>
        public S7LadCore S7_Parent { get { return this.s7_parent; } }
        /// <summary>
        /// 梯形图。
        /// </summary>
        public LadNet Net { get { return this.net; } }
        /// <summary>
        /// 粘贴的内容。<para/>
        /// 粘贴后请设置源图形内的X/Y坐标。
        /// </summary>
        public List<LadUnit> PastedUnits { get { return this.pastedunits; } }
        /// <summary>
        /// 覆盖的区域。
        /// </summary>
        public IntRect CoveredZone { get { return this.coverdzone; } }

        public override ILadCmd Redo()
        {
            LadCmdUnit cmd2;
            LadCmdGroup cmd_x;
            int tick;

            cmd_x = new LadCmdGroup(parent);
            cmd2 = new LadCmdUnit(net);
            // A fresh tick marks each unit as it is queued, so a unit that covers several cells of
            // the zone is added to LadRemoves once.
            tick = MC.CreateTick();

            for (int y = coverdzone.Y0; y <= coverdzone.Y1; y++)
            {
                for (int x = coverdzone.X0; x <= coverdzone.X1; x++)
                {
                    LadUnit U, V;

                    U = net.GetU(x, y) as LadUnit;
                    V = net.GetV(x, y) as LadUnit;
                    if (U != null && U.Tick0 != tick)
                    {
                        U.Tick0 = tick;
                        cmd2.LadRemoves.Add(U);
                    }
                    // Vertical lines in the zone's last column are kept, because x+1 must stay
                    // inside the zone.
                    if (V != null && V.Tick0 != tick && x + 1 <= coverdzone.X1)
                    {
                        V.Tick0 = tick;
                        cmd2.LadRemoves.Add(V);
                    }
                }
            }
            // The removal runs now, so the growth checks below see the zone already empty.
            cmd_x.Cmds.Add(cmd2.Redo());

            // Grows the zone downward while the row below holds nothing but vertical lines in
            // column X1; it stops at the net's last row.
            while (true)
            {
                if (coverdzone.Y1 + 1 >= net.Height)
                    break;
                if (net.GetR(coverdzone.X0, coverdzone.X1, coverdzone.Y1 + 1, coverdzone.Y1 + 1).Where(unit => !unit.IsVLine || unit.X != coverdzone.X1).Count() <= 0)
                {
                    coverdzone.H++;
                    continue;
                }
                break;

            }
            // Grows the zone left while the column before it is free; units in row Y0-1 count only
            // if they are vertical lines.
            while (true)
            {
                if (coverdzone.X <= 0)
                    break;
                if (net.GetR(coverdzone.X - 1, coverdzone.X - 1, coverdzone.Y0 - 1, coverdzone.Y1).Where(_unit => _unit.Y >= coverdzone.Y0 || _unit.IsVLine).Count() <= 0)
                {
                    coverdzone.X--;
                    coverdzone.W++;
                    continue;
                }
                break;
            }
            // Grows the zone right only while column X1 has no vertical line from row Y0-1 down
            // and column X1+1 has no other unit in the zone's rows.
            while (true)
            {
                if (coverdzone.X1 + 1 >= net.Width)
                    break;
                if (net.GetR(coverdzone.X1, coverdzone.X1, coverdzone.Y0 - 1, coverdzone.Y1).Where(unit => unit.IsVLine).Count() <= 0)
                    if (net.GetR(coverdzone.X1 + 1, coverdzone.X1 + 1, coverdzone.Y0, coverdzone.Y1).Where(unit => !unit.IsVLine).Count() <= 0)
                    {
                        coverdzone.W++;
                        continue;
                    }
                break;
            }

            // Bounding box of the pasted units in their source coordinates, built first from the
            // units that are not vertical lines.
            IntRect intr = IntRect.Empty;

            foreach (var pu in pastedunits)
            {
                if (!pu.IsVLine)
                {
                    intr = intr.Union(new IntRect(pu.X, pu.Y, pu.Width, pu.Height));
                }
            }
            // A vertical line at row Y is counted as reaching row Y+1. Example: box rows 0..1 and
            // a line at Y=1 give H=1-0+2=3. A line at X0-1 sits on the box's left edge and does
            // not widen it.
            foreach (var pu in pastedunits)
            {
                if (pu.IsVLine)
                {
                    if (pu.Y < intr.Y0)
                        intr = new IntRect(intr.X, pu.Y, intr.W, intr.Y1 - pu.Y + 1);
                    else if (pu.Y + 1 > intr.Y1)
                        intr = new IntRect(intr.X, intr.Y, intr.W, pu.Y - intr.Y + 2);
                    if (pu.X < intr.X0 - 1)
                        intr = intr.Union(pu.X + 1, pu.Y);
                    else if (pu.X > intr.X1)
                        intr = intr.Union(pu.X, pu.Y);
                }
            }

            // Extra columns to keep free on the left and right, so the pasted units do not touch
            // an adjacent coil-shaped unit. Each check takes the maximum of all the counts.
            int offx_vl, offx_vr;

            offx_vl = 0;
            offx_vr = 0;

            foreach (var pu in pastedunits)
            {
                // Row of this unit relative to the box top; after the move it lands on row
                // coverdzone.Y+ypu.
                int ypu = pu.Y - intr.Y;

                if (pu.IsVLine)
                {
                    if (pu.X == intr.X0 - 1)
                    {
                        // Only rows inside the zone are checked, and a line touches both row ypu
                        // and the row after it.
                        if (ypu < coverdzone.H)
                            offx_vl = Math.Max(offx_vl, this.ColumnLeftV(coverdzone.X, coverdzone.Y + ypu));
                        if (ypu + 1 < coverdzone.H)
                            offx_vl = Math.Max(offx_vl, this.ColumnLeftV(coverdzone.X, coverdzone.Y + ypu + 1));
                    }
                    if (pu.X == intr.X1)
                    {
                        if (ypu < coverdzone.H)
                            offx_vr = Math.Max(offx_vr, this.ColumnRightV(coverdzone.X1, coverdzone.Y + ypu));
                        if (ypu + 1 < coverdzone.H)
                            offx_vr = Math.Max(offx_vr, this.ColumnRightV(coverdzone.X1, coverdzone.Y + ypu + 1));
                    }
                }
                else if (pu.Type.Shape.E == Enum_ILadUnitShape.Output)
                {
                    if (pu.X == intr.X0)
                    {
                        // Each row of a tall coil-shaped unit is checked. Rows after the first
                        // pass isarg=true, so any unit beside them needs a gap, not only a
                        // coil-shaped one.
                        for (int i = 0; i < pu.Height; i++)
                        {
                            if (ypu + i >= coverdzone.H)
                                break;
                            offx_vl = Math.Max(offx_vl, this.ColumnLeftR(coverdzone.X, coverdzone.Y + ypu + i, i > 0));
                        }
                    }
                    if (pu.X + pu.Width - 1 == intr.X1)
                    {
                        for (int i = 0; i < pu.Height; i++)
                        {
                            if (ypu + i >= coverdzone.H)
                                break;
                            offx_vr = Math.Max(offx_vr, this.ColumnRightR(coverdzone.X1, coverdzone.Y + ypu + i, i > 0));
                        }
                    }
                }
            }

            // New rows go after the zone so its top-left corner stays put. Example: box H=4 and
            // zone H=2 insert 2 rows at Y1+1.
            if (intr.H > coverdzone.H)
            {
                LadCmdRow cmdr;

                cmdr = new LadCmdRow(net, coverdzone.Y1 + 1, intr.H - coverdzone.H);
                cmd_x.Cmds.Add(cmdr.Redo());
            }
            // Margins shrink the usable width. Example: box W=3, zone W=2, offx_vl=1 and offx_vr=0
            // give 3>1, so 2 columns are inserted after X1.
            if (intr.W > coverdzone.W - offx_vl - offx_vr)
            {
                LadCmdColumn cmdc;

                cmdc = new LadCmdColumn(net, coverdzone.X1 + 1, intr.W - coverdzone.W + offx_vl + offx_vr);
                cmd_x.Cmds.Add(cmdc.Redo());
            }
            cmd2 = new LadCmdUnit(net);
            foreach (var pu in pastedunits)
            {
                // Shifts each unit by the offset from box to zone, plus the left margin. Example:
                // zone X=4, box X=2, unit X=3 and offx_vl=1 give X=6.
                pu.X = coverdzone.X - intr.X + pu.X + offx_vl;
                pu.Y = coverdzone.Y - intr.Y + pu.Y;
                cmd2.LadAdds.Add(pu);
            }
            cmd_x.Cmds.Add(cmd2.Redo());

            foreach (var pu in pastedunits)
            {
                ILadUnit U, V, V2;

                if (pu.IsVLine)
                    continue;

                // When the cell left of the unit is empty and no vertical line touches that edge
                // in this row or the row above, S7LadCmdLink runs at that cell.
                U = net.GetU(pu.X - 1, pu.Y);
                V = net.GetV(pu.X - 1, pu.Y - 1);
                V2 = net.GetV(pu.X - 1, pu.Y);
                if (U == null && V == null && V2 == null)
                {
                    var cmds = new S7LadCmdLink(s7_parent, net, pu.X - 1, pu.Y);
                    cmd_x.Cmds.Add(cmds.Redo());
                }

                // Same check on the right side, with S7LadCmdLinkAfter at the unit's last column.
                U = net.GetU(pu.X + pu.Width, pu.Y);
                V = net.GetV(pu.X + pu.Width - 1, pu.Y - 1);
                V2 = net.GetV(pu.X + pu.Width - 1, pu.Y);
                if (U == null && V == null && V2 == null)
                {
                    var cmds = new S7LadCmdLinkAfter(s7_parent, net, pu.X + pu.Width - 1, pu.Y);
                    cmd_x.Cmds.Add(cmds.Redo());
                }
            }

            // Every command in the group has already run; the group holds what each Redo returned.
            return cmd_x;
        }
        /// <summary>
        /// Returns 1 when a coil-shaped unit starts at the given column, else 0. A vertical line
        /// dropped there would cut into it.
        /// </summary>
        protected int ColumnLeftV(int x, int y)
        {
            int dx;

            dx = 0;
            var U1 = net.GetU(x, y);
            if (U1 != null && U1.Type.Shape.E == Enum_ILadUnitShape.Output)
                dx = Math.Max(dx, 1);

            return dx;
        }
        /// <summary>
        /// Same as ColumnLeftV, but checks the cell just right of column x.
        /// </summary>
        protected int ColumnRightV(int x, int y)
        {
            int dx;

            dx = 0;
            var U1 = net.GetU(x + 1, y);
            if (U1 != null && U1.Type.Shape.E == Enum_ILadUnitShape.Output)
                dx = Math.Max(dx, 1);

            return dx;
        }
        /// <summary>
        /// Left margin for a coil-shaped unit at column x. It needs 1 at the left rail, 2 beside
        /// another coil-shaped unit, and 1 when one sits two columns away. With isarg, any
        /// neighbour needs 1.
        /// </summary>
        protected int ColumnLeftR(int x, int y, bool isarg)
        {
            int dx;

            dx = 0;
            var U1 = net.GetU(x - 1, y);
            var U2 = net.GetU(x - 2, y);

            if (x == 0)
            {
                dx = Math.Max(dx, 1);
            }
            if (U1 != null)
            {
                if (U1.Type.Shape.E == Enum_ILadUnitShape.Output)
                    dx = Math.Max(dx, 2);
                else if (isarg)
                    dx = Math.Max(dx, 1);
            }
            if (U2 != null && U2.Type.Shape.E == Enum_ILadUnitShape.Output)
                dx = Math.Max(dx, 1);

            return dx;
        }
        /// <summary>
        /// Mirror of ColumnLeftR for the right side, without the rail check.
        /// </summary>
        protected int ColumnRightR(int x, int y, bool isarg)
        {
            int dx;

            dx = 0;
            var U1 = net.GetU(x + 1, y);
            var U2 = net.GetU(x + 2, y);
            if (U1 != null)
            {
                if (U1.Type.Shape.E == Enum_ILadUnitShape.Output)
                    dx = Math.Max(dx, 2);
                else if (isarg)
                    dx = Math.Max(dx, 1);
            }
            if (U2 != null && U2.Type.Shape.E == Enum_ILadUnitShape.Output)
                dx = Math.Max(dx, 1);

            return dx;
        }
    }
}
