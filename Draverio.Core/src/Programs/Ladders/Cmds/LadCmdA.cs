/*
 * Sets one argument text of a ladder unit, with Undo writing the old text and Redo the new one
 * through the same sequence of steps. After the text changes, the unit's value registration is
 * refreshed and its type is re-resolved if the key argument changed. Its extension is then
 * reloaded, its error cleared and a repair run.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    /// <summary>
    /// 属性を書き換えるコマンドです。
    /// </summary>
    public class LadCmdA : LadCmd
    {
        private LadUnit unit;
        private int id;
        private string oldvalue;
        private string newvalue;
        public LadCmdA(LadUnit _unit, int _id, string _oldvalue, string _newvalue) : base(_unit.Parent.Parent)
        {
            unit = _unit;
            id = _id;
            oldvalue = _oldvalue;
            newvalue = _newvalue;
        }
        public LadUnit Unit { get { return unit; } }
        public int ID { get { return id; } }
        public string OldValue { get { return oldvalue; } }
        public string NewValue { get { return newvalue; } }
        public override ILadCmd Undo()
        {
            var val = unit[id];
            if (val == null) return this;
            // Unregistering before the text changes and registering again afterwards keeps the
            // registration in step with the text actually stored.
            LadUnit.ValInfoUnregist(unit);
            val.Text = oldvalue;
            // Only the key argument drives the type: GetReal resolves the concrete type from the
            // new text.
            if (id == unit.Type.KeyId) unit.Type = (LadUnitType)unit.Type.GetReal(val.Text);
            LadUnit.ValInfoRegist(unit);
            unit.Ex?.Load(unit);
            unit.Error = null;
            unit.AnothorRepair();
            return this;
        }
        public override ILadCmd Redo()
        {
            var val = unit[id];
            if (val == null) return this;
            LadUnit.ValInfoUnregist(unit);
            val.Text = newvalue;
            if (id == unit.Type.KeyId) unit.Type = (LadUnitType)unit.Type.GetReal(val.Text);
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
