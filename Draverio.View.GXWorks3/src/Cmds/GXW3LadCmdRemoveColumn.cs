/*
 * Builds the edit that deletes one column from a ladder net. Redo scans every row from that column
 * rightwards and sorts each unit it finds into one of three cases: removal, a replacement line, or
 * a shift left. Units covering the column are removed. Output units to its right stay in place and
 * get a horizontal line one cell to their left. All other units move left by one. Each unit is
 * stamped with a new tick, so a unit spanning several cells is handled only once.
 */
using Draverio.Common;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdRemoveColumn : LadCmd
    {
        GXW3LadCore gxw_parent;
        LadNet net;
        /// <summary>
        /// Holds the zero-based column to delete. Columns to its left are never scanned.
        /// </summary>
        int x;

        public GXW3LadCmdRemoveColumn(GXW3LadCore _gxw_parent, LadNet _net, int _x)
            : base(_net?.Parent)
        {
            gxw_parent = _gxw_parent;
            net = _net;
            x = _x;
        }

        public GXW3LadCore GXW_Parent { get { return gxw_parent; } }
        public LadNet Net { get { return net; } }
        public int X { get { return x; } }

        /// <summary>
        /// [ Constructor ]
        /// with { @Group @Remove @LadUnit, @Move }
        /// </summary>
        public override ILadCmd Redo()
        {
            var cmdg = new LadCmdGroup(parent);
            var cmd_move = new LadCmdM(net);
            var cmd_unit = new LadCmdU(net);
            // find and gather
            var tick = App.MC.CreateTick();
            // Every unit added to Moves shifts one column to the left.
            cmd_move.DX = -1;
            for (int y = 0; y < net.Height; y++)
            {
                for (int _x = x; _x < net.Width; _x++)
                {
                    var u = net.GetU(_x, y) as LadUnit;
                    var v = net.GetV(_x, y) as LadUnit;
                    // A Tick0 equal to the current tick means this unit was already classified
                    // from an earlier cell.
                    if (u != null && u.Tick0 != tick)
                    {
                        u.Tick0 = tick;
                        // Example: a unit at X 2 with Width 3 covers columns 2 to 4, so deleting
                        // column 3 removes it.
                        if (x >= u.X && x < u.X + u.Width) cmd_unit.LadRemoves.Add(u);
                        else if (u.IsOutput) cmd_unit.LadAdds.Add(new LadH(net) { X = u.X - 1, Y = u.Y });
                        else cmd_move.Moves.Add(u);
                    }
                    if (v != null && v.Tick0 != tick)
                    {
                        v.Tick0 = tick;
                        // A vertical line in the deleted column is dropped when it sits in the
                        // first column, or when the cell to its left in the same row already holds
                        // a vertical line. Otherwise it moves left into column x - 1.
                        if (_x == x)
                        {
                            if (_x == 0 || net.GetV(_x - 1, y) != null)
                            {
                                cmd_unit.LadRemoves.Add(v);
                                continue;
                            }
                        }
                        cmd_move.Moves.Add(v);
                    }
                }
            }
            // The removal and addition command goes into the group ahead of the move command.
            cmdg.Cmds.Add(cmd_unit);
            cmdg.Cmds.Add(cmd_move);
            return cmdg.Redo();
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            // Reported as a change of this network's ladder.
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(net);
        }
    }
}
