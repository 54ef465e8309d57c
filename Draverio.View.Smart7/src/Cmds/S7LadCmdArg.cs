/*
 * Undo/redo command that changes one operand text of a ladder unit. Redo passes any operand other
 * than the unit type's key slot to LadCmdA. A change to the key slot instead clones the unit,
 * writes the new text into the clone and asks the type's GetReal for a type matching the new key.
 * It then replaces the unit through S7LadCmdUnit, because a new key can change what kind of unit
 * it is.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Ladders.Cmds;

namespace Draverio.View.Smart7.Cmds
{
	public class S7LadCmdArg : LadCmd
	{
		#region [.ctor block.]

		public S7LadCmdArg( S7LadCore _s7_parent, Core.Programs.Ladders.LadUnit _unit, int _id, string _oldvalue, string _newvalue )
			: base(_unit.Parent.Parent) // _unit.Parent必定是LadNet
		{
			s7_parent = _s7_parent;
			unit = _unit;
			id = _id;
			oldvalue = _oldvalue;
			newvalue = _newvalue;
		}

		#endregion

		#region [.prop.]

		public S7LadCore S7_Parent { get { return s7_parent; } }
		public LadUnit Unit { get { return unit; } }
		public int ID { get { return id; } }
		public string OldValue { get { return oldvalue; } }
		public string NewValue { get { return newvalue; } }

		#endregion

		#region [.override methods.]

		public override ILadCmd Redo()
		{
			// With no unit to edit, the command falls back to the base LadCmd result.
			if ( unit == null )
			{
				return base.Redo();
			}

			if ( id != unit.Type.KeyId )
			{
				return (new LadCmdA( unit, id, oldvalue, newvalue )).Redo();
			}
			else
			{
				LadUnit real_unit = ( unit.Clone( null ) as LadUnit );
				real_unit[id].Text = newvalue;

				// 当修改Key类型时就要尝试重新计算type类型
				real_unit.Type = real_unit.Type.GetReal( newvalue ) as LadUnitType;

				return ( new S7LadCmdUnit( s7_parent, unit.Parent, real_unit ) ).Redo();
			}
		}

		#endregion

		#region [.field & property.]

		private S7LadCore s7_parent;
		private LadUnit unit;
		private int id;
		private string oldvalue;
		private string newvalue;

		#endregion
	}
}
