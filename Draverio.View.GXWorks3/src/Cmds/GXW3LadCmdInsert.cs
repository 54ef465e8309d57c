/*
 * Inserts a unit into a net, making room for it instead of replacing what is there. An output unit
 * goes onto a new row below the branch it starts from. It is joined there by vertical lines at the
 * column left of its X and by horizontal lines up to its right-aligned position. Any other unit is
 * placed on its current row, preceded by GXW3LadCmdSpanX when a non-line unit already starts
 * inside its columns. When a row command is used, it is queued before the unit command.
 */
using Draverio.Common;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Common.Programs.Ladders;
using System;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdInsert : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected LadNet net;
        protected LadUnit oldunit;
        protected LadUnit newunit;
        public GXW3LadCmdInsert(GXW3LadCore _gxw_parent, LadNet _net, LadUnit _oldunit, LadUnit _newunit)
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

        public override ILadCmd Redo()
        {
            LadCmdGroup group = new LadCmdGroup(this.parent);
            LadCmdUnit unitCmdU = new LadCmdUnit(this.net);
            int x0 = this.newunit.X;
            int x1 = this.newunit.X + this.newunit.Width - 1;
            // Fresh tick used through Tick0 so each unit in the scan below is counted once.
            int tick = App.MC.CreateTick();
            this.newunit.X = x1 - this.newunit.Width + 1;
            if (this.newunit.IsOutput)
            {
                // Clamped to 1 so the vertical-line column x0 - 1 is never negative.
                x0 = Math.Max(x0, 1);
                int newHeight = this.newunit.Y + 1;
                // For every column from x0 - 1 rightward, follows vertical units down from the
                // unit's row; newHeight ends one past the first row without one. Example: Y 0 and
                // vertical units at rows 0 and 1 of a column give newHeight 3.
                for (int x = x0 - 1; x < this.net.Width; x++)
                {
                    int y = this.newunit.Y;
                    ILadUnit unit = this.net.GetV(x, y);
                    while (unit != null)
                    {
                        unit = this.net.GetV(x, ++y);
                        newHeight = Math.Max(newHeight, y + 1);
                    }
                }
                // Queued first, so the row change runs before any units are placed.
                LadCmdRow cmdRow = new LadCmdRow(this.net, newHeight, 1);
                group.Cmds.Add(cmdRow);
                // Vertical units fill column x0 - 1 from the unit's original row to just above
                // newHeight.
                for (int y = this.newunit.Y; y < newHeight; y++)
                {
                    LadUnit unitV = LadUnit.Create(this.net, LadUnitType.VLINE);
                    unitV.X = x0 - 1;
                    unitV.Y = y;
                    unitCmdU.LadAdds.Add(unitV);
                }

                this.newunit.Y = newHeight;
                // Same right-edge rule as GXW3LadCmdCover.OutputAlignRight, applied to x1.
                while (true)
                {
                    if (x1 < gxw_parent.CapacityWidth - 1)
                    {
                        x1 = gxw_parent.CapacityWidth - 1;
                        break;
                    }
                    else if ((x1 - 1) % (gxw_parent.CapacityWidth - 2) == 0)
                    {
                        break;
                    }
                    else
                    {
                        for (; (x1 - 1) % (gxw_parent.CapacityWidth - 2) != 0; x1++) ;
                        break;
                    }
                }
                this.newunit.X = x1 - this.newunit.Width + 1;
                for (int x = x0; x < this.newunit.X; x++)
                {
                    LadUnit unitH = LadUnit.Create(this.net, LadUnitType.HLINE);
                    unitH.X = x;
                    unitH.Y = this.newunit.Y;
                    unitCmdU.LadAdds.Add(unitH);
                }
                unitCmdU.LadAdds.Add(this.newunit);
                group.Cmds.Add(unitCmdU);
            }
            else
            {
                // maxX starts one past the new unit's right edge, meaning no conflicting unit has
                // been found yet.
                int maxX = x1 + 1;
                int x = x0;
                // y holds a column here: the right end of the scan, widened with x to cover the
                // old unit too.
                int y = x1;
                if (this.oldunit != null)
                {
                    int xlo = this.oldunit.X;
                    int xhi = this.oldunit.X + this.oldunit.Width - 1;
                    x = Math.Min(x, xlo);
                    y = Math.Max(y, xhi);
                }
                for (int _x = x; _x <= y; _x++)
                {
                    ILadUnit unit = this.net.GetU(_x, this.newunit.Y);
                    if (unit != null && unit.Tick0 != tick)
                    {
                        unit.Tick0 = tick;
                        // Horizontal lines don't count; only other units set the first occupied
                        // column.
                        if (unit.Type.E != Enum_ILadUnitType.HLINE)
                        {
                            maxX = Math.Min(maxX, unit.X);
                        }
                    }
                }
                if (maxX <= x1)
                {
                    // Example: new unit at X 3 with width 2 (x1 4) and a contact found at X 4 give
                    // maxX 4, so SpanX gets column 4 and count 1.
                    GXW3LadCmdSpanX cmdSpan = new GXW3LadCmdSpanX(this.gxw_parent, this.net, maxX, this.newunit.Y, x1 - maxX + 1);
                    group.Cmds.Add(cmdSpan);
                }
                unitCmdU.LadAdds.Add(this.newunit);
                group.Cmds.Add(unitCmdU);
            }
            return group.Redo();
        }
    }
}
