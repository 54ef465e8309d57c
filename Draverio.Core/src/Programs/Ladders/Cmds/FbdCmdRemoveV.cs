/*
 * Removes a vertical run of connection lines from a function-block network, taking the line in
 * column x-1 on each row from y down through length rows. Redo lists those lines in an FbdCmdUnit
 * and runs it. If a rectangular unit sits in column x or x-1 on any of those rows, Redo wraps it
 * in a LadCmdGroup that first runs an FbdCmdColumn at column x. After the change, the selection is
 * moved on the UI dispatcher to the cell just below the run. Redo returns the inner command's
 * result, not this object.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class FbdCmdRemoveV : LadCmd
    {
        protected FbdNet net;

        protected int x;

        protected int y;

        protected int length;

        public FbdCmdRemoveV(FbdNet _net, int _x, int _y, int _length) : base(_net.Parent.Lad)
        {
            this.net = _net;
            this.x = _x;
            this.y = _y;
            this.length = _length;
        }

        public FbdNet Net => this.net;

        public int X => this.x;

        public int Y => this.y;

        public int Length => this.length;

        public override ILadCmd Redo()
        {
            IFbdUnit rem = null;
            FbdCmdUnit subcmd = new FbdCmdUnit(this.net);
            ILadCmd cmd = subcmd;

            bool rectleft = false;

            bool hasRect = false;

            // A single-cell selection in the editor overrides the coordinates given to the
            // constructor, and the fields are overwritten so the selection update below uses the
            // same values.
            if (this.parent.Select.E == Enum_ILadSelect.Single)
            {
                this.x = this.parent.Select.X;
                this.y = this.parent.Select.Y;
            }

            // Visits rows y through y+length-1; for example x=3, y=2, length=2 checks rows 2 and 3
            // in columns 2 and 3, and collects any vertical line found in column 2.
            for (int y = this.y; y < this.y + this.length; y++)
            {
                var leftunit = this.net.GetU(this.x - 1, y);
                var curunit = this.net.GetU(this.x, y);
                if (leftunit?.IsRect ?? false) rectleft = true;
                if (curunit?.IsRect ?? false) hasRect = true;

                rem = this.net.GetV(this.x - 1, y);
                if (rem != null) subcmd.FbdRemoves.Add((FbdUnit)rem);
            }
            // The column count grows by one for each flag that is set, so a rectangle on both
            // sides gives 2; the column command runs before the removals because it is added to
            // the group first.
            if (rectleft || hasRect)
            {
                LadCmdGroup cmdGroup = new LadCmdGroup(this.parent);
                int cmd3RemoveCount = 0;
                if (rectleft)
                {
                    cmd3RemoveCount++;
                    foreach (var unit in subcmd.FbdAdds) unit.X++;
                }
                if (hasRect) cmd3RemoveCount++;
                FbdCmdColumn cmd3 = new FbdCmdColumn(this.net, this.x, cmd3RemoveCount);
                cmdGroup.Cmds.Add(cmd3);
                cmdGroup.Cmds.Add(subcmd);
                cmd = cmdGroup;
            }

            cmd = cmd.Redo();

            // Enters the cell below the last removed row and steps one column left when a
            // rectangle was found in column x-1.
            MW.DispatcherInvoke(delegate
            {
                this.parent.Select.Enter(this.net.LadNet, this.x, this.y + this.length);
                if (rectleft) this.parent.Select.Move(Enum_ILadDirect.Left);
                this.parent.View?.SelectIntoView();
            });

            return cmd;
        }

        /// <summary>
        /// Marks the change as function-block and records the owning ladder network as modified.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Fbd;
            rep.Add(net.LadNet);
        }
    }
}
