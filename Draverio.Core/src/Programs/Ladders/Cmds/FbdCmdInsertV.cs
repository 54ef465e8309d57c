/*
 * Draws a vertical link of a given length on a function-block net, in the column left of cell x,
 * for rows y to y+length-1. When a block rectangle borders that run on either side, a column
 * insertion runs before the links in one LadCmdGroup, so the links land beside the rectangle.
 * Afterwards the cursor is placed just below the drawn run.
 */
using Draverio.Common;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class FbdCmdInsertV : LadCmd
    {
        protected FbdNet net = null;
        protected int x = 0;
        protected int y = 0;
        protected int length = 0;

        public FbdCmdInsertV(FbdNet _net, int _x, int _y, int _length) : base(_net.Parent.Lad)
        {
            net = _net;
            x = _x;
            y = _y;
            length = _length;
        }

        public FbdNet Net { get { return net; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }
        public int Length { get { return length; } }

        public override ILadCmd Redo()
        {
            FbdCmdUnit cmdu = new FbdCmdUnit(net);
            ILadCmd cmd = cmdu;
            bool rectleft = false;
            bool rectright = false;

            // A single-cell selection replaces the constructor coordinates.
            if (parent.Select.E == Enum_ILadSelect.Single)
            {
                x = parent.Select.X;
                y = parent.Select.Y;
            }

            // Each row records whether a rectangle touches the run on the left (x-1) or the right
            // (x). A link is queued only where column x-1 has none yet, so an existing link is
            // kept rather than duplicated.
            for (int i = y; i < y + length; i++)
            {
                IFbdUnit left = net.GetU(x - 1, i);
                IFbdUnit right = net.GetU(x, i);
                if (left != null && left.IsRect) { rectleft = true; }
                if (right != null && right.IsRect) { rectright = true; }

                if (net.GetV(x - 1, i) == null)
                {
                    cmdu.FbdAdds.Add(new FbdV(net)
                    {
                        X = x - 1,
                        Y = i
                    });
                }
            }

            if (rectleft || rectright)
            {
                LadCmdGroup cmdgroup = new LadCmdGroup(parent);
                int columnlength = 0;

                // Each bordering side adds one column to the insertion at x. A left rectangle also
                // moves the queued links from x-1 to x; for example, x=3 puts them in column 3
                // instead of 2.
                if (rectleft)
                {
                    columnlength++;
                    foreach (var v in cmdu.FbdAdds)
                    {
                        v.X++;
                    }
                }
                if (rectright)
                {
                    columnlength++;
                }

                FbdCmdColumn cmdxy = new FbdCmdColumn(net, x, columnlength);

                // The column command comes first so the grid is widened before the links are
                // added.
                cmdgroup.Cmds.Add(cmdxy);
                cmdgroup.Cmds.Add(cmdu);
                cmd = cmdgroup;
            }
            cmd = cmd.Redo();
            // The cursor goes to (x, y+length), and one more step right when a column was added
            // for a left-side rectangle.
            App.MW.DispatcherInvoke(() =>
            {
                parent.Select.Enter(net.LadNet, x, y + length);
                if (rectleft) { parent.Select.Move(Enum_ILadDirect.Right); }
                parent.View?.SelectIntoView();
            });
            return cmd;
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Fbd;
            rep.Add(net.LadNet);
        }
    }
}
