/*
 * Builds an undoable removal of the rows selected in the ladder view. Redo reads the parent's
 * current selection and groups the selected cells by net and row. Each unbroken run of selected
 * rows becomes a LadCmdRow. A net whose rows are all selected goes instead into a single LadCmdN
 * removal. The row commands come first and the net command last in a LadCmdGroup, and the group's
 * Redo result is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draverio.Common;
using Draverio.Common.Maths;
using Draverio.Core;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

using ILadCmd = Draverio.Common.Programs.Ladders.ILadCmd;
using ILadNet = Draverio.Common.Programs.Ladders.ILadNet;
using ILadUnit = Draverio.Common.Programs.Ladders.ILadUnit;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdRemoveSelectionRow : LadCmd
    {
        /// <summary>
        /// This is read when Redo runs, so the selection used is the one current at that time, not
        /// at construction.
        /// </summary>
        protected GXW3LadCore gxw_parent = null;

        public GXW3LadCmdRemoveSelectionRow(GXW3LadCore _gxw_parent)
            : base(_gxw_parent.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
        }

        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }

        public override ILadCmd Redo()
        {
            LadCmdGroup group = new LadCmdGroup(this.parent);
            LadCmdN net = new LadCmdN(this.parent);

            HashSet<ILadNet> nets = new HashSet<ILadNet>();
            // KeyValuePair compares by its fields, so each entry marks one (net, row) pair.
            // Several selected cells in the same row collapse into one entry.
            HashSet<KeyValuePair<ILadNet, int>> counts = new HashSet<KeyValuePair<ILadNet, int>>();

            for (int xi = this.gxw_parent.SelectedRange.X0; xi <= this.gxw_parent.SelectedRange.X1; ++xi)
            {
                for (int yi = this.gxw_parent.SelectedRange.Y0; yi <= this.gxw_parent.SelectedRange.Y1; ++ yi)
                {
                    GXW3LadItem item = this.gxw_parent.GetItem(xi, yi);
                    // Cells outside any net are skipped. item.Y is used as a row index within its
                    // net and is later matched against rows 0..Height-1.
                    if (item != null && item.IsSelected && item.Net != null)
                    {
                        KeyValuePair<ILadNet, int> pair = new KeyValuePair<ILadNet, int>(item.Net, item.Y);
                        if (!nets.Contains(item.Net)) { nets.Add(item.Net); }
                        if (!counts.Contains(pair)) { counts.Add(pair); }
                    }
                }
            }

            foreach (ILadNet item in nets)
            {
                // last holds the first row of the current selected run, or -1 when the scan is not
                // inside a run.
                int last = -1;
                for (int yi = 0; yi < item.Height; ++yi)
                {
                    KeyValuePair<ILadNet, int> pair = new KeyValuePair<ILadNet, int>(item, yi);
                    if (!counts.Contains(pair))
                    {
                        if (last >= 0)
                        {
                            // A run ends at the first unselected row, and the count passed is
                            // minus the run length. Example: with Height 5 and rows 1, 2 and 4
                            // selected, rows 1-2 end at yi 3, giving (1, -2).
                            LadCmdRow row = new LadCmdRow(item as LadNet, last, last - yi);
                            group.Cmds.Add(row);
                            last = -1;
                        }
                    }
                    else
                    {
                        if (last < 0) { last = yi; }
                    }
                }

                // A run still open at the end reaches the last row. If it began at row 0, every
                // row is selected and the whole net is removed. Otherwise the tail gets a row
                // command; for example, row 4 of 5 gives (4, -1).
                if (last == 0)
                {
                    net.Removes.Add(item as LadNet);
                    net.RemoveIDs.Add(item.ID);
                }
                else if (last > 0)
                {
                    LadCmdRow row = new LadCmdRow(item as LadNet, last, last - item.Height);
                    group.Cmds.Add(row);
                }
            }
            // The net command is appended even when it holds no removals.
            group.Cmds.Add(net);

            return group.Redo();
        }
    }
}
