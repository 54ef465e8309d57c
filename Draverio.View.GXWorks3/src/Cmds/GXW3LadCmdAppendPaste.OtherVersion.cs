/*
 * Pastes a list of units into a new net appended at the end of the ladder, shifting every unit
 * right by X columns; the caller fills the list through Units before Redo. Output units are then
 * moved to the right border with GXW3LadCmdCover.OutputAlignRight, and the gap they leave is
 * bridged with horizontal lines.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdAppendPaste : LadCmd
    {
        private GXW3LadCore gxw_parent;
        private int x;
        private List<LadUnit> units;
        public GXW3LadCmdAppendPaste(GXW3LadCore _gxw_parent, int _x)
            : base(_gxw_parent?.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
            this.x = _x;
            this.units = new List<LadUnit>();
        }

        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }
        public int X { get { return this.x; } }
        public IList<LadUnit> Units { get { return this.units; } }

        public override ILadCmd Redo()
        {
            LadCmdGroup group = new LadCmdGroup(parent);
            LadNet net = new LadNet(parent);
            LadCmdN cmdN_net = new LadCmdN(parent);
            LadCmdUnit cmdUnit = new LadCmdUnit(net);
            foreach (LadUnit unit in units)
            {
                // Shifts the unit object held in the list itself, so its coordinates stay changed
                // after Redo.
                unit.X += x;
                if(unit.IsOutput)
                {
                    int newunit_x0 = unit.X;
                    int newunit_y0 = unit.Y;
                    GXW3LadCmdCover.OutputAlignRight(this.gxw_parent, unit);
                    int x0 = unit.X;

                    // Fills each column from the shifted position up to the aligned one; for
                    // example, X moved from 5 to 11 adds LadH units at columns 5 through 10 on the
                    // output's row.
                    for (int i = newunit_x0; i < x0; i++)
                    {
                        LadUnit unitH = new LadH(net);
                        unitH.X = i;
                        unitH.Y = newunit_y0;
                        cmdUnit.LadAdds.Add(unitH);
                    }
                }
                cmdUnit.LadAdds.Add(unit);
            }
            cmdN_net.Adds.Add(net);
            cmdN_net.AddIDs.Add(parent.Count);
            group.Cmds.Add(cmdN_net);
            group.Cmds.Add(cmdUnit);
            return group.Redo();
        }
    }
}
