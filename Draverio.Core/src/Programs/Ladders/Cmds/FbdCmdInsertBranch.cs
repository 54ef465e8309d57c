/*
 * Inserts a parallel branch into a function-block net. Starting at the cursor cell, it searches
 * down for the first row where a new rung fits, then runs a row insertion, a column insertion when
 * the way down is blocked, and a run of vertical links as one LadCmdGroup. The group runs its
 * commands in the order they were added, so the grid is enlarged before the links are placed. The
 * cursor then moves to the start of the new branch row.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class FbdCmdInsertBranch : LadCmd
    {
        FbdNet net = null;
        int x = 0;
        int y = 0;

        public FbdCmdInsertBranch(FbdNet _net, int _x, int _y) : base(_net.Parent.Lad)
        {
            net = _net;
            x = _x;
            y = _y;
        }

        public FbdNet Net { get { return net; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }

        public override ILadCmd Redo()
        {
            // With no parent program there is no selection or view, so nothing changes and null is
            // returned.
            if (parent == null)
            {
                return null;
            }

            // A single-cell selection replaces the constructor coordinates, so the branch starts
            // at the cursor.
            if (parent.Select.E == Enum_ILadSelect.Single)
            {
                x = parent.Select.X;
                y = parent.Select.Y;
            }

            LadCmdGroup cmdgroup = new LadCmdGroup(parent);
            int ybelow = -1;
            int overlap = -1;
            
            // Row i ends the scan as overlap when (x, i+1) or (x+1, i+1) holds a block rectangle,
            // or when both hold a unit. It ends as ybelow when no unit from column x to the right
            // edge of row i is a vertical link or reaches below row i. Example: if row 2 right of
            // x holds only horizontal lines, y=2 gives ybelow=2.
            for (int i = y; i < net.Height; i++)
            {
                var below = net.GetU(x, i + 1);
                var belowright = net.GetU(x + 1, i + 1);
                if (below != null && below.IsRect)
                {
                    overlap = i;
                    break;
                } else if (belowright != null && belowright.IsRect)
                {
                    overlap = i;
                    break;
                } else if (below != null && belowright != null)
                {
                    overlap = i;
                    break;
                } else if (net.GetR(x, net.Width - 1, i, i).FirstOrDefault((_unit) =>
                  {
                      if (_unit.IsVLine) { return true; }
                      if (i + 1 < _unit.Y+_unit.Height) { return true; }
                      return false;
                  }) == null)
                {
                    ybelow = i;
                    break;
                }
            }

            // Finding neither case means the scan passed the last row, so the branch opens below
            // the bottom row.
            if (ybelow < 0 && overlap < 0)
            {
                ybelow = net.Height - 1;
            }
            if (ybelow >= 0)
            {
                // A new row at ybelow+1 becomes the rung, and links in column x cover rows y to
                // ybelow. For example, y=2 and ybelow=2 give one link at (x,2) and put the cursor
                // at (x+1,3).
                FbdCmdRow cmdrow = new FbdCmdRow(net, ybelow + 1, 1);
                FbdCmdUnit cmdunit = new FbdCmdUnit(net);
                for (int i = y; i <= ybelow; i++)
                {
                    cmdunit.FbdAdds.Add(new FbdV
                    {
                        X = x,
                        Y = i
                    });
                }
                cmdgroup.Cmds.Add(cmdrow);
                cmdgroup.Cmds.Add(cmdunit);
                App.MW.DispatcherInvoke(() =>
                {
                    parent.Select.Enter(net.LadNet, x + 1, ybelow + 1);
                    parent.View?.SelectIntoView();
                });
            }
            else if (overlap >= 0)
            {
                // When blocked, a row goes in under the overlap row and a column goes in at x+1,
                // leaving room for the links beside the obstacle.
                FbdCmdRow cmdrow = new FbdCmdRow(net, overlap + 1, 1);
                FbdCmdColumn cmdxy = new FbdCmdColumn(net, x + 1, 1);
                FbdCmdUnit cmdunit = new FbdCmdUnit(net);
                for (int i = y; i <= overlap; i++)
                {
                    cmdunit.FbdAdds.Add(new FbdV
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
                    parent.Select.Enter(net.LadNet, x + 1, overlap + 1);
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
            rep.E |= Enum_ILadCmdReport.Fbd;
            rep.Add(net.LadNet);
        }
    }
}
