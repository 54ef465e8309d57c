/*
 * Wraps a row insert or delete with unit edits and, like the column variant, runs and returns a
 * group. On insert the rows are added before the vertical lines that bridge them. On delete the
 * units are removed before the rows go.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.SFCs.Analyses;
using Draverio.Core.Programs.Ladders;

namespace Draverio.Core.Programs.SFCs.Cmds
{
    public class SfcCmdRow : SfcCmdR
    {
        public SfcCmdRow(Sfc _sfc, int _y, int _count) : base(_sfc, _y, _count) { }

        public override ISfcCmd Redo()
        {
            if (Count > 0)
            {
                SfcCmdGroup group = new SfcCmdGroup(parent);
                SfcCmdU cmdu = new SfcCmdU(parent);
                SfcCmdR cmdc = new SfcCmdR(parent, Y, Count);
                // Each column whose unit at Y reports an upward link gets a vertical line in every
                // new row.
                for (int i = 0; i < parent.Width; i++)
                {
                    ISfcUnit unit = parent[i, Y];
                    if (unit != null && unit.IsLinkTo(Enum_ISfcDirect.Up))
                    {
                        for (int j = Y; j < Y + Count; j++)
                        {
                            SfcUnit newunit = new SfcUnit(parent, SfcType.VLine) { X = i, Y = j };
                            cmdu.Add(newunit);
                        }
                    }
                }
                group.Cmds.Add(cmdc);
                group.Cmds.Add(cmdu);
                return group.Redo();
            }
            else if (Count < 0)
            {
                SfcCmdGroup group = new SfcCmdGroup(parent);
                SfcCmdU cmdu = new SfcCmdU(parent);
                // A delete of every row is cut by one so that one row remains. GetR below still
                // covers all -Count rows, so with Height 4 and Count -4 the units in all four rows
                // are removed but only three rows are deleted.
                SfcCmdR cmdc = new SfcCmdR(parent, Y, (-Count == parent.Height ? Count + 1 : Count));
                // The deleted rows run from Y to Y-Count-1; for Y 2 and Count -2 these are rows 2
                // and 3.
                foreach (SfcUnit u in parent.GetR(0, parent.Width - 1, Y, Y - Count - 1)) cmdu.Remove(u);
                group.Cmds.Add(cmdu);
                group.Cmds.Add(cmdc);
                return group.Redo();
            }
            return base.Redo();
        }
    }
}
