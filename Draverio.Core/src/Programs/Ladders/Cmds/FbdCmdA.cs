/*
 * Defines edit commands that act on one function block or ladder unit: a base that holds an FBD
 * unit and a value index, a command that swaps a value's conversion setting, and a command that
 * rewrites a unit argument. Each command records the old and new state when it is built. Redo
 * applies the new state and Undo restores the old, and each returns the command that now
 * represents the change. Rewriting the key argument replaces the whole unit with a retyped clone
 * instead of editing it in place.
 */
using Draverio.Common.Programs.Ladders;

namespace Draverio.Core.Programs.Ladders.Cmds
{
    public class FbdCmdA : LadCmd
    {
        protected FBDs.FbdUnit unit;
        protected int id;
        /// <summary>
        /// The owning Lad is reached through null-conditional steps, so a missing unit or parent
        /// gives a command with a null Parent here rather than an exception.
        /// </summary>
        public FbdCmdA(FBDs.FbdUnit _unit, int _id) : base(_unit?.Parent?.Parent?.Lad)
        {
            unit = _unit;
            id = _id;
        }
        public FBDs.FbdUnit Unit { get { return unit; } }
        public int ID { get { return id; } }
        protected override void _GatherReport(LadCmdReport rep)
        {
            base._GatherReport(rep);
            rep.E |= Enum_ILadCmdReport.Valueable;
            rep.E |= Enum_ILadCmdReport.Specialability;
            rep.E |= Enum_ILadCmdReport.Repairability;
            rep.Add(unit.Parent.LadNet);
        }
    }

    public class FbdCmdConvert : FbdCmdA
    {
        protected Common.Programs.FBDs.Enum_FbdValConv oldconv;
        protected Common.Programs.FBDs.Enum_FbdValConv newconv;
        /// <summary>
        /// The old conversion is captured from the value at build time, so Undo restores the
        /// setting in effect then, not the one in effect at Undo time.
        /// </summary>
        public FbdCmdConvert(Core.Programs.FBDs.FbdVal _val, Common.Programs.FBDs.Enum_FbdValConv _conv) : base(_val.Parent, _val.ID)
        {
            oldconv = _val.Conv;
            newconv = _conv;
        }
        public Common.Programs.FBDs.Enum_FbdValConv OldConv => oldconv;
        public Common.Programs.FBDs.Enum_FbdValConv NewConv => newconv;
        public override ILadCmd Redo()
        {
            // The value is looked up again by index on each call; if that slot is gone, the
            // command changes nothing and still returns itself.
            var val = unit[id];
            if (val == null) return this;
            val.Conv = newconv;
            val.LadUnit.Error = null;
            return this;
        }
        public override ILadCmd Undo()
        {
            var val = unit[id];
            if (val == null) return this;
            val.Conv = oldconv;
            val.LadUnit.Error = null;
            return this;
        }
    }

    public class LadCmdArg : LadCmd
    {
        private LadUnit unit;
        private int id;
        private string oldvalue;
        private string newvalue;
        public LadCmdArg(LadUnit _unit, int _id, string _oldvalue, string _newvalue) : base(_unit.Parent.Parent)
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
        public override ILadCmd Redo()
        {
            if (unit == null) return base.Redo();
            // Only the key argument changes the unit's type; any other argument is handed to a
            // plain attribute command, and that command's Redo result is returned.
            if (id != unit.Type.KeyId) return new LadCmdA(unit, id, oldvalue, newvalue).Redo();
            // The clone gets the new text and the type resolved from it, then replaces the
            // original through a unit command, FBD or ladder depending on the program type. That
            // command, not this one, is returned, so a containing group keeps it for Undo.
            var lu = unit.Clone(null) as LadUnit;
            lu[id].Text = newvalue;
            lu.Type = lu.Type.GetReal(newvalue) as LadUnitType;
            if (unit.Parent.ProgType == Enum_ProgramType.FBD) return new FbdCmdUnit(unit.Parent.FbdNet) { FbdRemoves = { unit.FbdUnit }, FbdAdds = { lu.FbdUnit } }.Redo();
            return new LadCmdUnit(unit.Parent) { LadRemoves = { unit }, LadAdds = { lu } }.Redo();
        }
    }
}
