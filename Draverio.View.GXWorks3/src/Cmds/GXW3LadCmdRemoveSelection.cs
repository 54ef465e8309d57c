/*
 * Builds the edit that deletes the current selection in the ladder view. Redo makes three passes
 * over the selected range. The first gathers selected units into one unit-removal command per net.
 * The second removes vertical lines whose cell and whose right, lower and lower-right neighbours
 * are all selected. The third collects whole nets to delete from selected column-0 items whose X
 * is -2. The per-net commands and then one net-removal command run together as a group. A shared
 * tick stamp keeps any unit from being listed twice across the first two passes.
 */
using Draverio.Common;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Core.Programs.Ladders.LadUnits;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdRemoveSelection : LadCmd
    {
        protected GXW3LadCore gxw_parent;

        public GXW3LadCmdRemoveSelection(GXW3LadCore _gxw_parent)
            : base(_gxw_parent.Lad as Lad)
        {
            gxw_parent = _gxw_parent;
        }

        public GXW3LadCore GXW_Parent { get { return gxw_parent; } }

        /// <summary>
        /// [ Constructor ]
        /// with { @Group @Remove @LadUnit, @Remove @Net }
        /// </summary>
        public override ILadCmd Redo()
        {
            var cmdg = new LadCmdGroup(parent);
            // Holds one unit command per net, created on first use, so all removals in the same
            // net go into a single command.
            var cmd_us = new Dictionary<ILadNet, LadCmdU>();
            // The set is ordered by ID through LadNetIdComparer. Nets are therefore removed in
            // ascending ID order, and two nets with the same ID count as one.
            var n_rem = new SortedSet<ILadNet>(new LadNetIdComparer());
            // gather
            var tick = App.MC.CreateTick();
            for (int x = gxw_parent.SelectedRange.X0; x <= gxw_parent.SelectedRange.X1; x++)
                for (int y = gxw_parent.SelectedRange.Y0; y <= gxw_parent.SelectedRange.Y1; y++)
                {
                    var it = gxw_parent.GetItem(x, y); if (it == null || !it.IsSelected) continue;
                    var unit = it.Unit;
                    // A Tick0 equal to the current tick means an earlier cell of the same
                    // multi-cell unit already added it.
                    if (unit == null || unit.Tick0 == tick) continue;
                    unit.Tick0 = tick;
                    var net = unit.Parent; if (net == null) continue;
                    LadCmdU cmd = null;
                    if (!cmd_us.TryGetValue(net, out cmd))
                    {
                        cmd = new LadCmdU(net as LadNet);
                        cmd_us.Add(net, cmd);
                    }
                    cmd.LadRemoves.Add(unit as LadUnit);
                }
            for (int x = gxw_parent.SelectedRange.X0; x <= gxw_parent.SelectedRange.X1; x++)
                for (int y = gxw_parent.SelectedRange.Y0; y <= gxw_parent.SelectedRange.Y1; y++)
                {
                    var item = gxw_parent.GetItem(x, y); if (item == null || !item.IsSelected) continue;
                    // A vertical line is removed only when the selection covers a full 2x2 block
                    // with this cell at its top left. For the line at (3,1), cells (3,1), (4,1),
                    // (3,2) and (4,2) must all be selected.
                    var item_r = gxw_parent.GetItem(x + 1, y); if (item_r == null || !item_r.IsSelected) continue;
                    var item_b = gxw_parent.GetItem(x, y + 1); if (item_b == null || !item_b.IsSelected) continue;
                    var item_rb = gxw_parent.GetItem(x + 1, y + 1); if (item_rb == null || !item_rb.IsSelected) continue;
                    var net = item.Net; if (net == null) continue;
                    // The vertical line is looked up by the item's own X and Y within its net, not
                    // by the view coordinates.
                    var unit = net.GetV(item.X, item.Y);
                    if (unit == null || unit.Tick0 == tick) continue;
                    unit.Tick0 = tick;
                    LadCmdU cmd = null;
                    if (!cmd_us.TryGetValue(net, out cmd))
                    {
                        cmd = new LadCmdU(net as LadNet);
                        cmd_us.Add(net, cmd);
                    }
                    cmd.LadRemoves.Add(unit as LadUnit);
                }
            // Whole-net removal applies only when the selected range includes view column 0.
            if (gxw_parent.SelectedRange.X0 <= 0 && gxw_parent.SelectedRange.X1 >= 0)
                for (int y = gxw_parent.SelectedRange.Y0; y <= gxw_parent.SelectedRange.Y1; y++)
            {
                var item = gxw_parent.GetItem(0, y);  if (item == null || !item.IsSelected || item.X != -2) continue;
                var gxw_net = item.Parent; ILadNet net = null;
                // An item in the end row maps to the ladder's last net. This is null when the
                // ladder has no nets.
                if (item.Row is GXW3LadEndRow) net = parent.Nets.LastOrDefault();
                else
                {
                    // Any other row maps to parent[ID - 1], where ID belongs to the item's net.
                    // The row is skipped when that net has no Pointer text or its ID is 0. For
                    // example, an item in the net with ID 3 selects parent[2].
                    if (gxw_net == null || String.IsNullOrEmpty(gxw_net.Pointer) || gxw_net.Net.ID - 1 < 0) continue;
                    net = parent[gxw_net.Net.ID - 1];
                }
                if (net == null || n_rem.Contains(net)) continue;
                n_rem.Add(net);
            }
            // add cmds
            foreach (var pair in cmd_us.Values.ToArray())
                cmdg.Cmds.Add(pair);
            // The net command comes after all unit commands and is added only when at least one
            // net was collected.
            if (n_rem.Count() > 0)
            {
                var cmd_n = new LadCmdN(parent);
                foreach (LadNet net in n_rem)
                {
                    // Removes and RemoveIDs are filled in the same ascending-ID order, so their
                    // entries match by position.
                    cmd_n.Removes.Add(net); cmd_n.RemoveIDs.Add(net.ID);
                }
                cmdg.Cmds.Add(cmd_n);
            }
            return cmdg.Redo();
        }
    }
    /// <summary>
    /// Compares nets by ID alone. A null argument throws NullReferenceException.
    /// </summary>
    public class LadNetIdComparer : IComparer<ILadNet>
    {
        public int Compare(ILadNet x, ILadNet y) { return x.ID.CompareTo(y.ID); }
    }
}
