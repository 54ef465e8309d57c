/*
 * Adds one vertical link on a ladder net, in the column left of cell (x, y), then moves the cursor
 * one row down. With no parent, or when (x-1, y) already holds a link, it returns null and changes
 * nothing.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdInsertV : LadCmd
    {
        LadNet net = null;
        int x = 0;
        int y = 0;

        public LadCmdInsertV(LadNet _net, int _x, int _y) : base(_net?.Parent)
        {
            net = _net;
            x = _x;
            y = _y;
        }

        public LadNet Net { get { return net; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }

        public override ILadCmd Redo()
        {
            if (parent == null)
            {
                return null;
            }

            LadCmdUnit cmdunit = new LadCmdUnit(net);
            // When App.MC.GXW3Pro is null and one cell is selected, the selection replaces the
            // constructor coordinates.
            if (App.MC.GXW3Pro == null && parent.Select.E == Enum_ILadSelect.Single)
            {
                x = parent.Select.X;
                y = parent.Select.Y;
            }

            if (net.GetV(x-1, y)!=null)
            {
                return null;
            }

            cmdunit.LadAdds.Add(new LadV(net)
            {
                X = x-1,
                Y = y
            });
            App.MW.DispatcherInvoke(() =>
            {
                parent.Select.Enter(net, x, y + 1);
                parent.View?.SelectIntoView();
            });
            return cmdunit.Redo();
        }

        public override ILadCmd Undo()
        {
            return this;
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(net);
        }
    }
}
