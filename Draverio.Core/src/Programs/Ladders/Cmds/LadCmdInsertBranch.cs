/*
 * Inserts a parallel branch into a ladder net. It first slides the start column left over empty
 * cells and horizontal lines to the nearest element. It then searches down for the first row that
 * can take the new rung. A row insertion, a column insertion when the cell below is occupied, and
 * the vertical links run in that order as one LadCmdGroup. Finally the cursor moves to the start
 * of the new rung.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders.LadUnits;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdInsertBranch : LadCmd
    {
        LadNet net = null;
        int x = 0;
        int y = 0;

        public LadCmdInsertBranch(LadNet _net, int _x, int _y) : base(_net?.Parent)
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
            // Without a parent program there is no selection or view, so null is returned.
            if (parent == null)
            {
                return null;
            }

            // When App.MC.GXW3Pro is null and one cell is selected, the selection replaces the
            // constructor coordinates.
            if (App.MC.GXW3Pro == null && parent.Select.E == Enum_ILadSelect.Single)
            {
                x = parent.Select.X;
                y = parent.Select.Y;
            }

            LadCmdGroup cmdgroup = new LadCmdGroup(parent);
            int ybelow = -1;
            int yupper = -1;


            // Example: x=4 with (4,y) empty, (3,y) a horizontal line and (2,y) a contact stops at
            // x=2. Reaching an output unit ends the command at once, returning itself with no
            // edits queued. Reaching column 0 ends the walk there.
            while (x > 0)
            {
                ILadUnit unit = net.GetU(x, y);
                if (unit == null)
                {
                    x--;
                } else if (unit.IsHLine)
                {
                    x--;
                } else if (unit.IsOutput)
                {
                    return this;
                } else
                {
                    break;
                }
            }

            // Row i ends the search as yupper when cell (x, i+1) is occupied. It ends as ybelow
            // when row i has no vertical link from column x to the right edge.
            for (int i = y; i < net.Height; i++)
            {
                if (net.GetU(x, i + 1) != null)
                {
                    yupper = i;
                    break;
                } else if (net.GetR(x, net.Width - 1, i, i).FirstOrDefault((_unit) => { return _unit.IsVLine; }) == null)
                {
                    ybelow = i;
                    break;
                }
            }

            // Finding neither case means every row was passed, so the rung opens below the bottom
            // row.
            if (ybelow<0 && yupper < 0)
            {
                ybelow = net.Height - 1;
            }
            if (ybelow >= 0)
            {
                LadCmdRow cmdrow = new LadCmdRow(net, ybelow + 1, 1);
                LadCmdUnit cmdunit = new LadCmdUnit(net);
                for (int i = y; i <= ybelow; i++)
                {
                    cmdunit.LadAdds.Add(new LadV
                    {
                        X = x,
                        Y = i
                    });
                }
                cmdgroup.Cmds.Add(cmdrow);
                cmdgroup.Cmds.Add(cmdunit);
                App.MW.DispatcherInvoke(() =>
                {
                    parent.Select.Enter(net, x + 1, ybelow + 1);
                    parent.View?.SelectIntoView();
                });
            }
            else if(yupper>=0)
            {
                LadCmdRow cmdrow = new LadCmdRow(net, yupper + 1, 1);
                // LadCmdColumnXY gets x+1, y and width 1, making space right of the link column
                // before the links down to yupper are added.
                LadCmdColumnXY cmdxy = new LadCmdColumnXY(net,x + 1, y, 1);
                LadCmdUnit cmdunit = new LadCmdUnit(net);
                for (int i = y; i <= yupper; i++)
                {
                    cmdunit.LadAdds.Add(new LadV
                    {
                        X = x,
                        Y = i
                    });
                }
                cmdgroup.Cmds.Add(cmdrow);
                cmdgroup.Cmds.Add(cmdxy);
                cmdgroup.Cmds.Add(cmdunit);
                App.MW.DispatcherInvoke(() =>
                {
                    parent.Select.Enter(net, x + 1, yupper + 1);
                    parent.View?.SelectIntoView();
                });
            }
            return cmdgroup.Redo();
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
