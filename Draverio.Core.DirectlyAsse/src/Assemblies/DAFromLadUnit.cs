/*
 * An instruction placeholder standing for one ladder unit, whose generated Thumb code lives in
 * ArmThumbs and is handed out through IDAThumbCollection.GetThumbs. The constructors record the
 * unit and its apparent type, taken from the unit or passed in. They also pad Operands with "any"
 * until it has as many entries as the unit's Count. The remaining properties are settable slots
 * with no logic here: the execution task, the build mode (starting at General) and Spi.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Core.DirectlyAsse;
using Draverio.Core.DirectlyAsse.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.DirectlyAsse.Assemblies
{
	/// <summary>
	/// 有基础的阶梯单元到ASM代码
	/// </summary>
	public class DAFromLadUnit : DAThumb , IDAThumbCollection
	{
		public DAFromLadUnit(ILadUnit _unit, Enum_DAThumb _e = Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None) :
			base(_e, _enumsize, _enumcond)
		{
			unit = _unit;
			// unit.Type.E is read at once, so passing a null unit throws here.
			seemtype = unit.Type.E;
			while (Operands.Count < unit.Count) Operands.Add("any");
		}
		public DAFromLadUnit(ILadUnit _unit, Enum_ILadUnitType _seemtype, Enum_DAThumb _e = Enum_DAThumb.UNDEFINED, Enum_DAThumb_Size _enumsize = Enum_DAThumb_Size.Default, Enum_DAThumb_Condition _enumcond = Enum_DAThumb_Condition.None) :
			base(_e, _enumsize, _enumcond)
		{
			unit = _unit;
			seemtype = _seemtype;
			while (Operands.Count < unit.Count) Operands.Add("any");
		}
		public override string ToString()
		{
			// Whenever a unit is present its own text replaces the instruction text.
			if (unit != null) return unit.ToString();
			return base.ToString();
		}
		private ILadUnit unit;
		public ILadUnit Unit { get { return unit; } }
		private Enum_ILadUnitType seemtype;
		public Enum_ILadUnitType SeemType { get { return seemtype; } set { seemtype = value; } }
		private DALadExeTask exetask;
		public DALadExeTask ExeTask { get { return exetask; } set { exetask = value; } }
		private OtherASM_BuildThumb buildmode = OtherASM_BuildThumb.General;
		public OtherASM_BuildThumb BuildMode { get { return buildmode; } set { buildmode = value; } }
		/// <summary>
		/// Starts empty; GetThumbs returns this same list, so entries added later are seen by
		/// callers.
		/// </summary>
		private List<DAThumb> armthumbs = new List<DAThumb>();
		public List<DAThumb> ArmThumbs { get { return armthumbs; } }
		private int spi;
		public int Spi { get { return spi; } set { spi = value; } }

		IEnumerable<DAThumb> IDAThumbCollection.GetThumbs()
		{
			return ArmThumbs;
		}
	}
}
