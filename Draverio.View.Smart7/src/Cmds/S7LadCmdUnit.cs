/*
 * Adds one new ladder unit to a net, builds the extra commands its placement needs and returns the
 * result of running them as one group. A unit that is not coil-shaped may get one column inserted,
 * and S7LadCmdLink follows it at its left cell. A coil-shaped unit replaces any unit at its cell.
 * Rows are inserted when other units lie under its lower rows, and the unit is shifted right or
 * given columns to keep a gap from its neighbours. S7LadCmdLink and S7LadCmdLinkAfter then run at
 * its two sides. The sub-commands are only queued, and g.Redo runs them.
 */
using System;
using System.Linq;
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.Smart7.Cmds
{
    /// <summary>
    /// 在梯形图中加入元件，自动处理加载立即线。
    /// </summary>
    public class S7LadCmdUnit : LadCmd
    {
        protected S7LadCore s7_parent;
        protected LadNet net;
        /// <summary>
        /// 新元件。<para/>
        /// 粘贴后请设置源图形内的X/Y坐标。
        /// </summary>
        protected LadUnit newunit;

        public S7LadCmdUnit(S7LadCore _s7_parent, LadNet _net, LadUnit _newunit) : base(_net.Parent)
        {
            this.s7_parent = _s7_parent;
            this.net = _net;
            this.newunit = _newunit;
        }
        /// <summary>
        /// 父容器。
        /// </summary>
        public S7LadCore S7_Parent { get { return this.s7_parent; } }
        /// <summary>
        /// 梯形图。
        /// </summary>
        public LadNet Net { get { return this.net; } }
        /// <summary>
        /// 新元件。<para/>
        /// 粘贴后请设置源图形内的X/Y坐标。
        /// </summary>
        public LadUnit NewUnit { get { return this.newunit; } }

        public override ILadCmd Redo()
        {
            // Any shape other than a coil takes one cell. It is moved or given a column when a unit
            // to its left or right comes from a higher row, so the two do not share the same
            // vertical join.
            if (newunit?.Type?.Shape?.E != Enum_ILadUnitShape.Output)
            {
                var Ul = net.GetU(newunit.X - 1, newunit.Y);
                var Ur = net.GetU(newunit.X + 1, newunit.Y);

                // Example: newunit at (5,3) beside a unit that starts in row 2 and ends at column
                // 4. A column is inserted at 6 and the unit moves to 6, while the link, built
                // before the move, still targets column 4.
                if (Ul != null && Ul.X + Ul.Width == newunit.X && Ul.Y < newunit.Y)
                {
                    LadCmdGroup g = new LadCmdGroup(parent);
                    LadCmdColumn c1 = new LadCmdColumn(net, newunit.X + 1, 1);
                    LadCmdUnit c2 = new LadCmdUnit(net);
                    S7LadCmdLink c3 = new S7LadCmdLink(s7_parent, net, newunit.X - 1, newunit.Y);

                    newunit.X++;
                    c2.LadAdds.Add(newunit);
                    g.Cmds.Add(c1);
                    g.Cmds.Add(c2);
                    g.Cmds.Add(c3);
                    return g.Redo();
                }
                else if (Ur != null && Ur.X - 1 == newunit.X && Ur.Y < newunit.Y)
                {
                    LadCmdGroup g = new LadCmdGroup(parent);
                    LadCmdColumn c1 = new LadCmdColumn(net, newunit.X, 1);
                    LadCmdUnit c2 = new LadCmdUnit(net);
                    S7LadCmdLink c3 = new S7LadCmdLink(s7_parent, net, newunit.X - 1, newunit.Y);

                    c2.LadAdds.Add(newunit);
                    g.Cmds.Add(c1);
                    g.Cmds.Add(c2);
                    g.Cmds.Add(c3);
                    return g.Redo();
                }
                else
                {
                    LadCmdGroup g = new LadCmdGroup(parent);
                    LadCmdUnit c2 = new LadCmdUnit(net);
                    S7LadCmdLink c3 = new S7LadCmdLink(s7_parent, net, newunit.X - 1, newunit.Y);

                    c2.LadAdds.Add(newunit);
                    g.Cmds.Add(c2);
                    g.Cmds.Add(c3);
                    return g.Redo();
                }
            }
            else
            {
                // The unit already at the target cell is skipped by the scans below and is removed
                // when the new unit is added.
                ILadUnit Umm = net.GetU(newunit.X, newunit.Y);
                int offy = 0;

                #region 应对LD/加载立即线，对上面的情况
                // Checks every row below the first. Example: Y=2, Height=3 and another unit at row
                // 3 give offy=2, so 2 rows are inserted at row 3.
                for (int y = newunit.Y + 1; y < newunit.Y + newunit.Height; y++)
                {
                    for (int x = newunit.X; x < newunit.X + newunit.Width; x++)
                    {
                        var Ump = net.GetU(x, y);

                        if (Ump != null && Ump != Umm)
                        {
                            offy = Math.Max(offy, newunit.Y + newunit.Height - y);
                        }
                        // Once offy is set, the rest of the row is skipped; later rows can only
                        // give smaller values, since offy counts from the hit down to the bottom.
                        if (offy > 0)
                            break;
                    }
                }
                #endregion
                #region 应对LD/加载立即线，对左右的情况
                int offx_r = 0;
                // offx_l counts columns needed on the right, and a negative value is spare room
                // that a shift to the right can use; -2 means nothing on the right limits it.
                int offx_l = -2;

                // A coil at column 0 is moved one column off the left rail.
                if (newunit.X == 0)
                    offx_r = 1;
                // Scans the two columns left of the unit, from the row above its top down to its
                // bottom row; units are read only from its own rows, vertical lines from all of
                // them.
                for (int x = newunit.X - 1; x > newunit.X - 3; x--)
                {
                    for (int y = newunit.Y - 1; y < newunit.Y + newunit.Height; y++)
                    {
                        var Ump = (y >= newunit.Y) ? net.GetU(x, y) : null;
                        var Vmp = net.GetV(x, y);

                        if (Ump != null && Ump != Umm)
                        {
                            if (Ump.Type.Shape.E == Enum_ILadUnitShape.Output)
                            {
                                // Keeps two free columns from a coil-shaped unit on the left.
                                // Example: a gap of 0 columns gives offx_r=2.
                                offx_r = Math.Max(offx_r, 2 - ((newunit.X) - (Ump.X + Ump.Width)));
                            }
                            else if (Ump.X + Ump.Width == newunit.X && Ump.Y > newunit.Y)
                            {
                                // A non-coil unit that ends right at the left edge and starts
                                // below the top row needs one column.
                                offx_r = Math.Max(offx_r, 1);
                            }
                        }
                        if (Vmp != null && Vmp.X == newunit.X - 1)
                        {
                            // A vertical line in the column just left of the unit also needs one
                            // column.
                            offx_r = Math.Max(offx_r, 1);
                        }
                    }
                }
                // Scans four columns to the right in the same way; a coil there sets offx_l to 2
                // minus the gap, so a gap of 3 gives -1.
                for (int x = newunit.X + newunit.Width; x < newunit.X + newunit.Width + 4; x++)
                {
                    for (int y = newunit.Y - 1; y < newunit.Y + newunit.Height; y++)
                    {
                        var Ump = (y >= newunit.Y) ? net.GetU(x, y) : null;
                        var Vmp = net.GetV(x, y);

                        if (Ump != null && Ump != Umm)
                        {
                            if (Ump.Type.Shape.E == Enum_ILadUnitShape.Output)
                            {
                                offx_l = Math.Max(offx_l, 2 - (Ump.X - (newunit.X + newunit.Width)));
                            }
                            else if (Ump.X == newunit.X + newunit.Width && Ump.Y > newunit.Y)
                            {
                                offx_l = Math.Max(offx_l, 1);
                            }
                        }
                        if (Vmp != null && Vmp.X == newunit.X + newunit.Width)
                        {
                            offx_l = Math.Max(offx_l, 1);
                        }
                    }
                }
                #endregion
                // When nothing needs room, the else branch adds the unit and the two links
                // unchanged.
                if (offx_r > 0 || offx_l > 0 || offy > 0)
                {
                    LadCmdGroup g = new LadCmdGroup(parent);

                    if (offy > 0)
                    {
                        LadCmdRow c1 = new LadCmdRow(net, newunit.Y + newunit.Height - offy, offy);
                        g.Cmds.Add(c1);
                    }
                    if (offx_r > 0)
                    {
                        // A shift right uses up the spare room on the right. Example: offx_r=2
                        // with offx_l=-2 inserts no column and the unit moves by 2; offx_r=2 with
                        // offx_l=0 inserts 2 columns at X+1 first.
                        if (-offx_l < offx_r)
                        {
                            LadCmdColumn c2 = new LadCmdColumn(net, newunit.X + 1, offx_r + offx_l);
                            g.Cmds.Add(c2);
                            offx_l = 0;
                        }
                        else
                        {
                            // Here offx_l ends at 0 or below, so the column insert below is
                            // skipped.
                            offx_l += offx_r;
                        }
                        newunit.X += offx_r;
                    }
                    if (offx_l > 0)
                    {
                        // Inserted at the unit's new column, after any shift right.
                        LadCmdColumn c2 = new LadCmdColumn(net, newunit.X, offx_l);
                        g.Cmds.Add(c2);
                    }

                    LadCmdUnit c1x = new LadCmdUnit(net);
                    c1x.LadAdds.Add(newunit);
                    // Umm is null when the target cell is empty, and then nothing is removed.
                    if (Umm != null)
                        c1x.LadRemoves.Add(Umm as LadUnit);
                    g.Cmds.Add(c1x);

                    // The links are built from the final X, so they sit next to the moved unit.
                    var c2tx = new S7LadCmdLink(s7_parent, net, newunit.X - 1, newunit.Y);
                    g.Cmds.Add(c2tx);
                    var c3 = new S7LadCmdLinkAfter(s7_parent, net, newunit.X + newunit.Width - 1, newunit.Y);
                    g.Cmds.Add(c3);

                    return g.Redo();
                }
                else
                {
                    LadCmdGroup g = new LadCmdGroup(parent);

                    LadCmdUnit c1x = new LadCmdUnit(net);
                    c1x.LadAdds.Add(newunit);
                    if (Umm != null)
                        c1x.LadRemoves.Add(Umm as LadUnit);
                    g.Cmds.Add(c1x);
                    var c2 = new S7LadCmdLink(s7_parent, net, newunit.X - 1, newunit.Y);
                    g.Cmds.Add(c2);
                    var c3 = new S7LadCmdLinkAfter(s7_parent, net, newunit.X + newunit.Width - 1, newunit.Y);
                    g.Cmds.Add(c3);

                    return g.Redo();
                }
            }
        }
    }
}
