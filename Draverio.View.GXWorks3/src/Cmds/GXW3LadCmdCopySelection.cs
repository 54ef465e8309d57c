/*
 * Copies the selected part of a ladder view to the clipboard, leaving the units' positions as they
 * were. Redo gathers units from three sources in the selected range: the units of selected cells,
 * vertical links whose surrounding 2x2 block is fully selected, and all units of the net tied to a
 * selected item with text at X -2. It then finds the leftmost column and the topmost net and row
 * among them. Each unit is rewritten into one flat coordinate space spanning the covered nets and
 * serialized with Save, and the bytes go to the clipboard as GXW3_ProgramData.
 */
using Draverio.View.GXWorks3;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Maths;

namespace Draverio.View.GXWorks3.Cmds
{
    public class GXW3LadCmdCopySelection : LadCmd
    {
        protected GXW3LadCore gxw_parent;
        public GXW3LadCmdCopySelection(GXW3LadCore _gxw_parent)
            : base(_gxw_parent.Lad as Lad)
        {
            this.gxw_parent = _gxw_parent;
        }

        public GXW3LadCore GXW_Parent { get { return this.gxw_parent; } }

        public override ILadCmd Redo()
        {
            // A fresh tick is stamped into Tick0 of each collected unit; a unit whose Tick0
            // already equals it was added before, so a unit covering several cells, or met by
            // several passes, is added once.
            int tick = App.MC.CreateTick();
            List<LadUnit> units = new List<LadUnit>();
            for (int x = this.gxw_parent.SelectedRange.X0; x <= this.gxw_parent.SelectedRange.X1; x++)
            {
                for (int y = this.gxw_parent.SelectedRange.Y0; y <= this.gxw_parent.SelectedRange.Y1; y++)
                {
                    GXW3LadItem item = this.gxw_parent.GetItem(x, y);
                    if (item != null && item.IsSelected)
                    {
                        LadUnit unit = item.Unit as LadUnit;
                        if (unit != null && unit.Tick0 != tick)
                        {
                            unit.Tick0 = tick;
                            units.Add(unit);
                        }
                    }
                }
            }
            for (int x = this.gxw_parent.SelectedRange.X0; x <= this.gxw_parent.SelectedRange.X1; x++)
            {
                // Stops one row short of Y1 so the cell below, at y + 1, is still inside the
                // selected rows.
                for (int y = this.gxw_parent.SelectedRange.Y0; y < this.gxw_parent.SelectedRange.Y1; y++)
                {
                    GXW3LadItem item0 = this.gxw_parent.GetItem(x, y);
                    if (item0 != null && item0.IsSelected)
                    {
                        GXW3LadItem item1 = this.gxw_parent.GetItem(x + 1, y);
                        if (item1 != null && item1.IsSelected)
                        {
                            GXW3LadItem item2 = this.gxw_parent.GetItem(x, y + 1);
                            if (item2 != null && item2.IsSelected)
                            {
                                GXW3LadItem item3 = this.gxw_parent.GetItem(x + 1, y + 1);
                                if (item3 != null && item3.IsSelected)
                                {
                                    //  2x2
                                    ILadNet net = item0.Net;
                                    if (net != null)
                                    {
                                        // Takes the vertical unit at item0's own position in its
                                        // net, copied only when all four cells around it are
                                        // selected.
                                        LadUnit unit = net.GetV(item0.X, item0.Y) as LadUnit;
                                        if (unit != null && unit.Tick0 != tick)
                                        {
                                            unit.Tick0 = tick;
                                            units.Add(unit);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            for (int x = this.gxw_parent.SelectedRange.X0; x <= this.gxw_parent.SelectedRange.X1; x++)
            {
                for (int y = this.gxw_parent.SelectedRange.Y0; y <= this.gxw_parent.SelectedRange.Y1; y++)
                {
                    GXW3LadItem item = this.gxw_parent.GetItem(x, y);
                    if (item != null && item.IsSelected)
                    {
                        // Items at X -2 with text bring in a whole net: the last net for the end
                        // row, otherwise the net just before this item's net, and only when that
                        // item's net has a Pointer and is not the first.
                        if (item.X == -2 && !string.IsNullOrEmpty(item.Text))
                        {
                            GXW3LadNet gxw_net = item.Parent;
                            ILadNet net = null;
                            if (item.Row is GXW3LadEndRow)
                            {
                                net = this.parent.Nets.LastOrDefault();
                            }
                            else
                            {
                                if (gxw_net == null || string.IsNullOrEmpty(gxw_net.Pointer) || gxw_net.Net.ID - 1 < 0)
                                {
                                    continue;
                                }
                                net = this.parent[gxw_net.Net.ID - 1];
                            }
                            if (net != null)
                            {
                                // Scans every cell of that net and takes both its U and V units.
                                for (int i = 0; i < net.Width; i++)
                                {
                                    for (int j = 0; j < net.Height; j++)
                                    {
                                        ILadUnit u = net.GetU(i, j);
                                        ILadUnit v = net.GetV(i, j);
                                        if (u != null && u.Tick0 != tick)
                                        {
                                            u.Tick0 = tick;
                                            units.Add(u as LadUnit);
                                        }
                                        if (v != null && v.Tick0 != tick)
                                        {
                                            v.Tick0 = tick;
                                            units.Add(v as LadUnit);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Nothing found: ends as the empty command without touching the clipboard.
            if (units.Count() == 0)     //  没有查询到元件
            {
                return new GXW3LadCmdEmpty(this.gxw_parent).Redo();
            }

            LadNet parent1 = null;
            LadNet parent2 = null;
            int x0 = int.MaxValue;
            int y0 = int.MaxValue;
            // parent1 is the net with the lowest ID and y0 the top row of the copied units in that
            // net; parent2 is the net with the highest ID; x0 is the leftmost column over all
            // nets.
            foreach (LadUnit unit in units)
            {
                x0 = Math.Min(x0, unit.X);
                // Moving to a lower net resets y0 to this unit's row, since rows in later nets no
                // longer decide the top.
                if (parent1 == null || parent1.ID > unit.Parent.ID)
                {
                    parent1 = unit.Parent;
                    y0 = unit.Y;
                }
                else if (parent1 == unit.Parent)
                {
                    y0 = Math.Min(y0, unit.Y);
                }
                if (parent2 == null || parent2.ID < unit.Parent.ID)
                {
                    parent2 = unit.Parent;
                }
            }
            // deltas[k] is the offset added to rows of net parent1.ID + k, so the nets stack one
            // under another from row 0. Example: y0 2, parent1 height 4 and next net height 3 give
            // deltas -2, 2, 5; a unit at row 1 of the second net is saved at row 3.
            List<int> deltas = new List<int>();
            int delta = -y0;
            for (int i = parent1.ID; i <= parent2.ID; i++)
            {
                deltas.Add(delta);
                if (i == parent1.ID)
                {
                    delta += parent1.Height;
                }
                else
                {
                    delta += this.parent[i].Height;
                }
            }
            MemoryStream ms_save = new MemoryStream();
            BinaryWriter sw_save = new BinaryWriter(ms_save);
            // The unit count is written first, then each unit's own Save data.
            sw_save.Write(units.Count());
            foreach (LadUnit unit in units)
            {
                // Coordinates are shifted only for Save and restored right after, so the ladder
                // keeps its layout.
                unit.X -= x0;
                unit.Y += deltas[unit.Parent.ID - parent1.ID];
                unit.Save(sw_save);
                unit.X += x0;
                unit.Y -= deltas[unit.Parent.ID - parent1.ID];
            }
            byte[] datas_Save = ms_save.ToArray();
            ClipboardHelper.SetData(Enum_ClipboardDataType.GXW3_ProgramData, datas_Save);
            return new GXW3LadCmdEmpty(this.gxw_parent).Redo();
        }
    }

}
