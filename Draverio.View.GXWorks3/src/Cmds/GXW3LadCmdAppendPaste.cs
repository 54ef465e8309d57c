/*
 * Pastes a list of units onto a new net appended at the end of the ladder, shifting each unit
 * right by X. Output units are then pushed right by OutputAlignRight, and the columns they leave
 * behind are filled with horizontal line pieces on the same row. Redo groups the net insertion and
 * all unit additions, so they run as one step.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdAppendPaste : LadCmd
    {
        private GXW3LadCore gxw_parent;
        private int x;
        private List<LadUnit> units;
        public GXW3LadCmdAppendPaste(GXW3LadCore _gxw_parent, int _x) : base(_gxw_parent?.Lad as Lad) { gxw_parent = _gxw_parent; x = _x; units = new List<LadUnit>(); }
        public GXW3LadCore GXW_Parent { get { return gxw_parent; } }
        public int X { get { return x; } }
        public IList<LadUnit> Units { get { return units; } }

        public override ILadCmd Redo()
        {
            var group = new LadCmdGroup(this.parent);
            var net = new LadNet(this.parent);
            var cmd_n = new LadCmdN(this.parent);
            var cmd_u = new LadCmdUnit(net);
            foreach (var unit in this.units)
            {
                // The offset is added to the unit objects held in the list themselves, not to
                // copies.
                unit.X += x;
                if (unit.IsOutput)
                {
                    var old_x = unit.X;
                    var y = unit.Y;
                    GXW3LadCmdCover.OutputAlignRight(this.gxw_parent, unit);
                    var new_x = unit.X;
                    // Fills the columns from old_x up to new_x - 1 on the output's row. For
                    // example, moving from 3 to 7 adds lines at 3, 4, 5 and 6. No lines are added
                    // if the unit did not move right.
                    for (int i = old_x; i < new_x; i++)
                    {
                        var h = new LadH(net);
                        h.X = i; h.Y = y;
                        cmd_u.LadAdds.Add(h);
                    }
                }
                // The unit is added after its filler lines, at its final position.
                cmd_u.LadAdds.Add(unit);
            }
            cmd_n.Adds.Add(net);
            cmd_n.AddIDs.Add(this.parent.Count);
            group.Cmds.Add(cmd_n);
            group.Cmds.Add(cmd_u);
            return group.Redo();
        }
    }
}
