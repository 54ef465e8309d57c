/*
 * Removes the one vertical line found at column x-1, row y of a ladder network, by handing it to a
 * LadCmdUnit and returning that command's Redo result. Redo returns null and changes nothing when
 * there is no parent or no line at that spot. On success, the selection moves to the row below.
 */
using static Draverio.Common.App;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Core.Programs.STLs;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdRemoveV : LadCmd
    {
        private LadNet net;

        private int x;

        private int y;

        public LadCmdRemoveV(LadNet _net, int _x, int _y) : base(_net?.Parent)
        {
            this.net = _net;
            this.x = _x;
            this.y = _y;
        }

        public LadNet Net => this.net;

        public int X => this.x;

        public int Y => this.y;

        public override ILadCmd Redo()
        {
            if (this.parent == null) return null;
            ILadUnit rem = null;
            LadCmdUnit cmd = new LadCmdUnit(this.net);

            // The single selection overrides the stored coordinates only while MC.GXW3Pro is null.
            if (MC.GXW3Pro == null
                && this.parent.Select.E == Enum_ILadSelect.Single)
            {
                this.x = this.parent.Select.X;
                this.y = this.parent.Select.Y;
            }

            if ((rem = this.net.GetV(this.x - 1, this.y)) == null) return null;

            cmd.LadRemoves.Add((LadUnit)rem);

            // The selection update is posted through MW.DispatcherInvoke and lands one row below
            // the removed line.
            MW.DispatcherInvoke(delegate
            {
                this.parent.Select.Enter(this.net, this.x, this.y + 1);
                this.parent.View?.SelectIntoView();
            });

            return cmd.Redo();
        }

        public override ILadCmd Undo()
        {
            return this;
        }

        /// <summary>
        /// Flags a ladder change and records this network.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(this.net);
        }

    }
}
