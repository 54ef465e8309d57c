/*
 * Inserts rows (positive count) or deletes rows (negative count) at row y of a ladder or
 * function-block network. Each case is built as a LadCmdGroup whose members run in the order they
 * were added, and the group's Redo result is returned. The ladder case removes the affected units,
 * shifts rows with LadCmdR, then adds adjusted clones and filler vertical lines. The
 * function-block case shifts rows with FbdCmdR and adds filler lines when inserting, or removes
 * units before shifting when deleting. A count of zero falls through to the base Redo.
 */
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.FBDs;
using Draverio.Core.Programs.FBDs.FbdUnits;
using Draverio.Core.Programs.Ladders.LadExs;
using Draverio.Core.Programs.Ladders.LadUnits;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdRow : LadCmdR
    {
        public LadCmdRow(LadNet _net, int _y, int _count) : base(_net, _y, _count) { }

        public override ILadCmd Redo()
        {
            if (this.count > 0)
            {
                LadCmdGroup array = new LadCmdGroup(this.parent);
                LadCmdU cmd1 = new LadCmdU(this.net);
                LadCmdU cmd3 = new LadCmdU(this.net);
                LadCmdR cmd2 = new LadCmdR(this.net, this.y, this.count);

                // For each column, a unit that starts above y and has an anchor point at or below
                // y is stretched. For example, a unit at Y=1 with an anchor at offset 2, with y=3
                // and count=2: 1+2>=3, so that offset becomes 4 and Height grows by 2.
                for (int x = 0; x < this.parent.Width; x++)
                {
                    LadUnit left = this.net.GetU(x, this.y) as LadUnit;
                    LadUnit top = this.net.GetV(x, this.y - 1) as LadUnit;
                    if (left != null
                        && left.CountEA > 0
                        && left.Y < this.y)
                    {
                        bool flag = false;
                        LadUnit clo1 = left.Clone(this.net) as LadUnit;
                        for (int i = 0; i < clo1.CountEA; i++)
                        {
                            var ea = clo1.GetEA(i);
                            if (clo1.Y + ea.Y >= this.y)
                            {
                                ea.Y += this.count;
                                flag = true;
                            }
                        }

                        // Only units that actually had an anchor moved are replaced; the original
                        // is removed and the stretched clone is added.
                        if (flag)
                        {
                            clo1.Height += this.count;
                            cmd1.LadRemoves.Add(left);
                            cmd3.LadAdds.Add(clo1);
                        }
                    }
                    // A vertical line in the row above y continues through the new rows with one
                    // LadV per inserted row.
                    if (top != null)
                    {
                        for (int i = 0; i < this.count; i++)
                        {
                            cmd3.LadAdds.Add(new LadV(this.net) { X = x, Y = this.y + i });
                        }
                    }
                }

                // The originals leave before LadCmdR shifts rows, and the clones and filler lines
                // join after it.
                array.Cmds.Add(cmd1);
                array.Cmds.Add(cmd2);
                array.Cmds.Add(cmd3);

                return array.Redo();
            }
            else if (this.count < 0)
            {
                LadCmdGroup array = new LadCmdGroup(this.parent);
                LadCmdU cmd1 = new LadCmdU(this.net);
                LadCmdU cmd3 = new LadCmdU(this.net);
                // When the whole network would be deleted (-count equals Count), one fewer row is
                // requested. For example, Count 3 with count -3 passes -2, so one row remains.
                LadCmdR cmd2 = new LadCmdR(this.net, this.y, -this.count == this.net.Count ? this.count + 1 : this.count);

                // Takes the units in the deleted band; for example y=2 with count=-2 covers rows 2
                // and 3. All of them are removed, and some come back as clones.
                foreach (LadUnit unit in this.net.GetR(0, this.net.Width, this.y, this.y - this.count - 1))
                {
                    bool glueUp = false;
                    if (unit.CountEA > 0)
                    {
                        ILadEA topea = null, centerea = null, downea = null;
                        // Anchors above y count as top, anchors at or below y-count (the first row
                        // after the band) count as center, and anchors inside the band count as
                        // down. The scan stops at the first down anchor.
                        for (int i = 0; i < unit.CountEA; i++)
                        {
                            var ea = unit.GetEA(i);
                            if (unit.Y + ea.Y < this.y) topea = ea;
                            else if (unit.Y + ea.Y >= this.y - this.count) centerea = ea;
                            else downea = ea;
                            if (downea != null) break;
                        }

                        // A unit is kept only if no anchor lies in the band, at least one lies
                        // above it, and either one lies below it or the unit reaches down to
                        // y-count. For example, with y=2 and count=-2, a unit at Y=1 with Height 4
                        // and anchors at offsets 0 and 3 qualifies.
                        glueUp = downea == null && topea != null && (centerea != null || !(unit.Y + unit.Height < this.y - this.count));
                    }

                    cmd1.LadRemoves.Add(unit);
                    if (glueUp)
                    {
                        // unit keeps the height and anchor rows from before this change; the
                        // changes below apply to clo.
                        LadUnit clo = unit.Clone(this.net) as LadUnit;

                        // The clone shrinks by the deleted row count, and anchors strictly below y
                        // move up; in the example, offset 3 becomes 1.
                        clo.Height += this.count;
                        for (int i = 0; i < clo.CountEA; i++)
                        {
                            var ea = clo.GetEA(i);
                            if (clo.Y + ea.Y > this.y) ea.Y += this.count;
                        }

                        cmd3.LadAdds.Add(clo);
                    }
                }

                array.Cmds.Add(cmd1);
                array.Cmds.Add(cmd2);
                array.Cmds.Add(cmd3);

                return array.Redo();
            }
            return base.Redo();
        }

        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Lad;
            rep.Add(net);
        }
    }

    public class FbdCmdRow : FbdCmdR
    {
        public FbdCmdRow(FbdNet _net, int _y, int _count) : base(_net, _y, _count) { }

        public override ILadCmd Redo()
        {
            if (this.count > 0)
            {
                LadCmdGroup array = new LadCmdGroup(this.parent);
                FbdCmdU cmd2 = new FbdCmdU(this.net);
                FbdCmdR cmd1 = new FbdCmdR(this.net, this.y, this.count);
                // Vertical lines in the row above y get one filler FbdV per inserted row. The
                // shift is added to the group first, so the lines are placed after it.
                for (int x = 0; x < this.net.Width; x++)
                {
                    if (this.net.GetV(x, this.y - 1) != null)
                    {
                        for (int i = 0; i < this.count; i++)
                        {
                            cmd2.FbdAdds.Add(new FbdV(this.net) { X = x, Y = this.y + i });
                        }
                    }
                }

                array.Cmds.Add(cmd1);
                array.Cmds.Add(cmd2);

                return array.Redo();
            }
            else if (this.count < 0)
            {
                LadCmdGroup array = new LadCmdGroup(this.parent);
                FbdCmdU cmd2 = new FbdCmdU(this.net);
                // This uses net.Height rather than Count, with the same rule as the ladder case of
                // keeping one row.
                FbdCmdR cmd1 = new FbdCmdR(this.net, this.y, -this.count == this.net.Height ? this.count + 1 : this.count);
                var rgtu = this.net.GetR(0, this.net.Width, this.y, this.y - this.count - 1);
                // Removes units in the band for which CanRemoveR returns false. This removal runs
                // before the row shift, because it is added to the group first.
                cmd2.FbdRemoves.AddRange(rgtu.Cast<FbdUnit>().Where(unit => !unit.CanRemoveR(this.y, this.count)));

                array.Cmds.Add(cmd2);
                array.Cmds.Add(cmd1);

                return array.Redo();
            }
            return base.Redo();
        }


        /// <summary>
        /// Flags a function-block change and records the owning ladder network.
        /// </summary>
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Fbd;
            rep.Add(net.LadNet);
        }
    }
}
