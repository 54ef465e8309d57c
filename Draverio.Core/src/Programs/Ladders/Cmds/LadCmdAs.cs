/*
 * Rewrites all argument texts of a ladder unit at once. The constructor snapshots the current
 * texts so that Undo can write them back, and Redo writes the supplied array. Both then refresh
 * the value registration, extension, error state and repair in the same order as the
 * single-argument command.
 */
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class LadCmdAs : LadCmd
    {
        private LadUnit unit;
        private string[] oldvalues;
        private string[] newvalues;
        public LadCmdAs(LadUnit _unit, string[] _newvalues) : base(_unit.Parent.Parent)
        {
            // Null slots are recorded as empty strings, so the snapshot has one entry per slot and
            // its indexes line up with the unit.
            var ol = new List<string>();
            unit = _unit;
            for (int i = 0; i < unit.Count; i++)
            {
                var val = unit[i];
                var str = string.Empty;
                if (val != null) str = val.Text;
                ol.Add(str);
            }
            oldvalues = ol.ToArray();
            newvalues = _newvalues;
        }
        public override ILadCmd Undo()
        {
            if (unit == null) return this;
            LadUnit.ValInfoUnregist(unit);
            for (int i = 0; i < unit.Count; i++)
            {
                var val = unit[i];
                // Null slots are skipped. The loop stops at the first present slot past the end of
                // the array, so a shorter array leaves trailing slots unchanged; for example,
                // three values for five slots change only slots 0 to 2.
                if (val != null)
                {
                    if (i >= oldvalues.Length) break;
                    val.Text = oldvalues[i];
                }
            }
            LadUnit.ValInfoRegist(unit);
            unit.Ex?.Load(unit);
            unit.Error = null;
            unit.AnothorRepair();
            return this;
        }
        public override ILadCmd Redo()
        {
            if (unit == null) return this;
            LadUnit.ValInfoUnregist(unit);
            for (int i = 0; i < unit.Count; i++)
            {
                var val = unit[i];
                if (val != null)
                {
                    if (i >= newvalues.Length) break;
                    val.Text = newvalues[i];
                }
            }
            LadUnit.ValInfoRegist(unit);
            unit.Ex?.Load(unit);
            unit.Error = null;
            unit.AnothorRepair();
            return this;
        }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Valueable;
            rep.E |= Enum_ILadCmdReport.Specialability;
            rep.E |= Enum_ILadCmdReport.Repairability;
            rep.Add(unit.Parent);
        }
    }
}
