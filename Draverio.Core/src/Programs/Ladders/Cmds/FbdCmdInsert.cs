/*
 * Grid-editing commands for FBD units, each building a LadCmdGroup and running it with one Redo
 * call. FbdCmdInsertU makes room with columns before delegating placement to FbdCmdAddU.
 * FbdCmdInsertA and FbdCmdInsertAE swap a unit for a clone holding one more value, adding a row
 * when it must grow, and FbdCmdRemoveA swaps one for a clone with one fewer value. Each finds its
 * target by cell lookup, and a target that does not qualify yields base.Redo() or the command
 * itself instead of a group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;
using System.Collections;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class FbdCmdInsertU : FbdCmdU
    {
        private FbdUnitType unittype;
        private FbdUnit unitinsert;
        private int x;
        private int y;
        public FbdCmdInsertU(FbdNet _net, FbdUnitType _unittype, int _x, int _y)
            : this(_net, _unittype, _x, _y, null)
        {
        }
        public FbdCmdInsertU(FbdNet _net, FbdUnitType _unittype, int _x, int _y, IList<string> _args)
            : base(_net)
        {
            this.unittype = _unittype;
            this.unitinsert = FbdUnit.Create(net, unittype);
            this.x = _x;
            this.y = _y;
            SetArguments(unitinsert, _args);
        }
        public FbdCmdInsertU(FbdNet _net, FbdUnit _unitinsert, int _x, int _y)
            : base(_net)
        {
            this.unitinsert = _unitinsert;
            this.unittype = unitinsert.Type;
            this.x = _x;
            this.y = _y;
        }
        /// <summary>
        /// Unlike FbdCmdAddU, the sub-commands are added unexecuted and run in order by the group's
        /// Redo, so the column insert happens before FbdCmdAddU inspects the grid.
        /// </summary>
        public override ILadCmd Redo()
        {
            LadCmdGroup cmdg;
            IFbdUnit before;
            before = net.GetU(x, y);
            cmdg = new LadCmdGroup(parent);
            // For a non-line unit on the target cell, x - before.X + 1 columns are inserted at its
            // left edge, e.g. before.X=3 and x=5 insert 3 columns at column 3; a horizontal line
            // there is left for FbdCmdAddU to replace.
            if (before != null && !before.IsHLine)
            {
                FbdCmdColumn cc;
                cc = new FbdCmdColumn(net, before.X, x - before.X + 1);
                cmdg.Cmds.Add(cc);
            }
            {
                FbdCmdAddU cu1;
                cu1 = new FbdCmdAddU(net, unitinsert, x, y);
                cmdg.Cmds.Add(cu1);
            }
            return cmdg.Redo();
        }
    }
    public class FbdCmdInsertA : FbdCmdU
    {
        private int x;
        private int y;
        private bool isbefore;
        public FbdCmdInsertA(FbdNet _net, int _x, int _y, bool _isbefore)
            : base(_net)
        {
            this.x = _x;
            this.y = _y;
            this.isbefore = _isbefore;
        }
        /// <summary>
        /// The unit is looked up one column right of x, and the value at (x, y) picks the slot: its
        /// own ID to insert before it, ID+1 to insert after it.
        /// </summary>
        public override ILadCmd Redo()
        {
            IFbdUnit cur;
            IFbdVal val;
            int ymin, ymax;
            cur = net.GetU(x + 1, y);
            val = cur?.GetValue(x, y);
            ymin = cur == null ? 0 : cur.Y + cur.Height;
            ymax = ymin;
            if (val != null)
            {
                int valid;
                valid = val.ID + (isbefore ? 0 : 1);
                val = ((IQList<IFbdVal>)cur)[valid];
                int maxy;
                // maxy is the row for the new value: the row of the value now in that slot, or the
                // row just below the unit when the slot holds no value.
                maxy = cur.Y + (val?.Y ?? cur.Height);
                #region Knock
                // When appending, ymax is the last row above the obstacle found by the Up knocker;
                // the first row from the unit's bottom to ymax whose left shooter accepts or has X
                // below 0 becomes maxy, and with none maxy stays ymax+1.
                if (val == null)
                {
                    ymax = net.Knocker(cur.X, cur.X + cur.Width - 1, cur.Y, cur.Y + cur.Height - 1, Enum_FbdDirection.Up).Y - 1;
                    maxy = ymax + 1;
                    for (int j = ymin; j <= ymax; j++)
                    {
                        IFbdShooter s = net.Shooter(cur.X - 1, j, Enum_FbdDirection.Left);
                        if (s.IsAccepted || s.X < 0)
                        {
                            maxy = j;
                            break;
                        }
                    }
                }
                #endregion
                LadCmdGroup cmdg;
                FbdCmdRow cr;
                FbdCmdU cu1;
                cmdg = new LadCmdGroup(parent);
                cr = new FbdCmdRow(net, maxy, 1);
                cu1 = new FbdCmdU(net);
                {
                    IFbdUnit obj;
                    IFbdUnit neu;
                    obj = cur;
                    neu = obj.Clone(net);
                    neu.InsertValueAt(valid);
                    cu1.FbdRemoves.Add((FbdUnit)obj);
                    cu1.FbdAdds.Add((FbdUnit)neu);
                    // When appending, a row is inserted only if maxy lies past ymax; the clone is
                    // stretched to maxy and its new last value pinned to its bottom offset, e.g.
                    // Y=2 and maxy=6 give Height 5 and offset 4.
                    if (val == null)
                    {
                        if (maxy > ymax)
                        {
                            cmdg.Cmds.Add(cr);
                        }
                        neu.Height = maxy - neu.Y + 1;
                        ((IQList<IFbdVal>)neu)[neu.Count - 1].Y = neu.Height - 1;
                    }
                    else
                    {
                        cmdg.Cmds.Add(cr);
                    }
                    // The row command is queued before the unit swap, so the clone is added after
                    // the row exists.
                    cmdg.Cmds.Add(cu1);
                }
                return cmdg.Redo();
            }
            else
            {
                // With no value at the cell nothing changes and the base command's Redo result is
                // returned.
                return base.Redo();
            }
        }
    }
    public class FbdCmdInsertAE : FbdCmdU
    {
        private int x;
        private int y;
        public FbdCmdInsertAE(FbdNet _net, int _x, int _y)
            : base(_net)
        {
            this.x = _x;
            this.y = _y;
        }
        /// <summary>
        /// Appends a value after the last one of the unit found at (x, y) itself, using the same
        /// row search and stretch as FbdCmdInsertA's appending case.
        /// </summary>
        public override ILadCmd Redo()
        {
            IFbdUnit cur;
            cur = net.GetU(x, y);
            if (cur != null)
            {
                int valid;
                int maxy;
                int miny;
                int ymax;
                valid = cur.Count;
                miny = cur.Y + cur.Height;
                maxy = miny;
                ymax = net.Knocker(cur.X, cur.X + cur.Width - 1, cur.Y, cur.Y + cur.Height - 1, Enum_FbdDirection.Up).Y - 1;
                maxy = ymax + 1;
                for (int j = miny; j <= ymax; j++)
                {
                    IFbdShooter s = net.Shooter(cur.X - 1, j, Enum_FbdDirection.Left);
                    if (s.IsAccepted || s.X < 0)
                    {
                        maxy = j;
                        break;
                    }
                }
                LadCmdGroup cmdg;
                FbdCmdRow cr;
                FbdCmdU cu1;
                cmdg = new LadCmdGroup(parent);
                cr = new FbdCmdRow(net, maxy, 1);
                cu1 = new FbdCmdU(net);
                {
                    IFbdUnit obj;
                    IFbdUnit neu;
                    obj = cur;
                    neu = obj.Clone(net);
                    neu.InsertValueAt(valid);
                    cu1.FbdRemoves.Add((FbdUnit)obj);
                    cu1.FbdAdds.Add((FbdUnit)neu);
                    if (maxy > ymax)
                    {
                        cmdg.Cmds.Add(cr);
                    }
                    neu.Height = maxy - neu.Y + 1;
                    ((IQList<IFbdVal>)neu)[neu.Count - 1].Y = neu.Height - 1;
                    cmdg.Cmds.Add(cu1);
                }
                return cmdg.Redo();
            }
            else
            {
                return base.Redo();
            }
        }
    }
    public class FbdCmdRemoveA : FbdCmdU
    {
        private int x;
        private int y;
        public FbdCmdRemoveA(FbdNet _net, int _x, int _y)
            : base(_net)
        {
            this.x = _x;
            this.y = _y;
        }
        /// <summary>
        /// Removes the left value at (x, y) from the unit one column right of it. It returns this
        /// command unchanged unless the unit exists, is IsBase and has more than three values, and
        /// the value exists, is a left value and has no route.
        /// </summary>
        public override ILadCmd Redo()
        {
            IFbdUnit un;
            IFbdVal v;
            un = net.GetU(x + 1, y);
            v = un?.GetValue(x, y);
            if (un == null)
                return this;
            if (!un.IsBase)
                return this;
            if (un.Count <= 3)
                return this;
            if (v == null)
                return this;
            if (v.HasRoute)
                return this;
            if (!v.IsLeft)
                return this;
            LadCmdGroup cmd;
            FbdCmdU cr;
            FbdCmdU ca;
            // Removal and addition are separate commands in the group, so the original is removed
            // before the clone is added.
            cmd = new LadCmdGroup(parent);
            cr = new FbdCmdU(net);
            ca = new FbdCmdU(net);
            {
                IFbdUnit obj;
                IFbdUnit neu;
                obj = un;
                neu = obj.Clone(net);
                neu.RemoveValueAt(v.ID);
                cr.FbdRemoves.Add((FbdUnit)obj);
                ca.FbdAdds.Add((FbdUnit)neu);
                cmd.Cmds.Add(cr);
                cmd.Cmds.Add(ca);
            }
            return cmd.Redo();
        }
    }
}
