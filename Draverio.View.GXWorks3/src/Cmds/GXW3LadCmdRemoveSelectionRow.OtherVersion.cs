/*
 * Builds the edit that deletes the selected rows of the ladder view. Redo records each net the
 * selection touches and the net-relative rows selected in it. It then walks each net's rows from
 * top to bottom and turns every unbroken run of selected rows into a row command with a negative
 * count. A net whose rows are all selected, from row 0 to its last row, is removed whole instead.
 * All commands run as one group, with the net command last.
 */
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdRemoveSelectionRow : LadCmd
    {
        protected GXW3LadCore gxw_parent;

        public GXW3LadCmdRemoveSelectionRow(GXW3LadCore _gxw_parent)
            : base(_gxw_parent.Lad as Lad)
        {
            gxw_parent = _gxw_parent;
        }

        public GXW3LadCore GXW_Parent { get { return gxw_parent; } }

        /// <summary>
        /// [ Constructor ]
        /// with { @Group @Cmd @Row, @Cmd @Net }
        /// </summary>
        public override ILadCmd Redo()
        {
            var cmdg = new LadCmdGroup(parent);
            var cmd_nets = new LadCmdN(parent);
            // gather
            var net_rem = new HashSet<ILadNet>();
            // Stores pairs of net and net-relative row. KeyValuePair compares by value, so a row
            // selected in several columns is stored once.
            var net_rows = new HashSet<KeyValuePair<ILadNet, int>>();
            for (int x = gxw_parent.SelectedRange.X0; x <= gxw_parent.SelectedRange.X1; x++)
                for (int y = gxw_parent.SelectedRange.Y0; y <= gxw_parent.SelectedRange.Y1; y++)
                {
                    var item = gxw_parent.GetItem(x, y);
                    if (item == null || !item.IsSelected || item.Net == null) continue;
                    var net_row = new KeyValuePair<ILadNet, int>(item.Net, item.Y);
                    if (!net_rem.Contains(item.Net)) net_rem.Add(item.Net);
                    if (!net_rows.Contains(net_row)) net_rows.Add(net_row);
                }
            foreach (var net in net_rem)
            {
                int r0 = -1;
                for (int y = 0; y < net.Height; y++)
                {
                    var row = new KeyValuePair<ILadNet, int>(net, y);
                    if (!net_rows.Contains(row))
                    {
                        if (r0 >= 0)
                        {
                            // The count is negative. Selected rows 2 to 4 end when y reaches 5,
                            // which gives LadCmdRow(net, 2, -3). Resetting r0 lets the next run
                            // start fresh.
                            var cmd_r = new LadCmdRow(net as LadNet, r0, r0 - y);
                            cmdg.Cmds.Add(cmd_r);
                            r0 = -1;
                        }
                        continue;
                    }
                    if (r0 < 0) r0 = y;
                }
                // If r0 is still set after the loop, the last run reached the final row. An r0 of
                // 0 there means every row of the net was selected.
                if (r0 == 0)
                {
                    cmd_nets.Removes.Add(net as LadNet);
                    cmd_nets.RemoveIDs.Add(net.ID);
                }
                else if (r0 > 0)
                {
                    // A run that reaches the bottom, such as rows 3 to 5 of a six-row net, gives
                    // LadCmdRow(net, 3, -3).
                    var cmd_r = new LadCmdRow(net as LadNet, r0, r0 - net.Height);
                    cmdg.Cmds.Add(cmd_r);
                }
            }
            // The net command is added even when it holds no nets.
            cmdg.Cmds.Add(cmd_nets);
            return cmdg.Redo();
        }
    }
}
