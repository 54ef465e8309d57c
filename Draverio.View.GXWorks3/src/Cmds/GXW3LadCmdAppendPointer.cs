/*
 * Appends a new net that carries a pointer label. Redo groups the net insertion with a pointer
 * command on that same net, so both run as one step.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdAppendPointer : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        protected string newpointer;
        protected ISfcUnit sfcunit;
        public GXW3LadCmdAppendPointer(GXW3LadCore _gxw_parent, string _newpointer) : base(_gxw_parent?.Lad as Lad) { gxw_parent = _gxw_parent; newpointer = _newpointer; sfcunit = null; }
        public GXW3LadCore GXW_Parent { get { return gxw_parent; } }
        public string NewPointer { get { return newpointer; } }
        public ISfcUnit SfcUnit { get { return sfcunit; } set { sfcunit = value; } }

        public override ILadCmd Redo()
        {
            var group = new LadCmdGroup(this.parent);
            var net = new LadNet(this.parent);

            var cmdN = new LadCmdN(this.parent);
            var cmd = new GXW3LadCmdPointer(gxw_parent, net, newpointer);

            cmdN.Adds.Add(net);

            // Uses the same placement rule as appending a unit: the net goes after the SFC unit's
            // nets when an SFC unit is set, else at the end of the ladder.
            cmdN.AddIDs.Add(sfcunit != null ? sfcunit.NetStart + sfcunit.NetCount : this.parent.Count);

            group.Cmds.Add(cmdN);
            group.Cmds.Add(cmd);

            return group.Redo();
        }
    }
}
