/*
 * Appends a new ladder net and places one unit on it as a single grouped command. Redo builds an
 * insert command for the net and a cover command for the unit, then runs the group so the net
 * exists before the unit is placed on it.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdAppend : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected LadUnit unit;
        protected ISfcUnit sfcunit;
        public GXW3LadCmdAppend(GXW3LadCore _gxw_parent, LadUnit _unit) : base(_gxw_parent.Lad as Lad) { gxw_parent = _gxw_parent; unit = _unit; }
        public GXW3LadCore GXW_Parent { get { return gxw_parent; } }
        public LadUnit Unit { get { return unit; } }
        public ISfcUnit SfcUnit { get { return sfcunit; } set { sfcunit = value; } }

        public override ILadCmd Redo()
        {
            var group = new LadCmdGroup(this.parent);
            var net = new LadNet(this.parent);

            var cmdN = new LadCmdN(this.parent);
            var cmdCover = new GXW3LadCmdCover(gxw_parent, net, null, this.unit);

            cmdN.Adds.Add(net);

            // With an SFC unit set, the net goes just past that unit's nets, so NetStart 10 and
            // NetCount 3 give index 13; otherwise it goes at the end of the ladder.
            cmdN.AddIDs.Add(sfcunit != null ? sfcunit.NetStart + sfcunit.NetCount : this.parent.Count);

            group.Cmds.Add(cmdN);
            group.Cmds.Add(cmdCover);

            return group.Redo();
        }
    }
}
