/*
 * Wraps each Enum_ILadUnitOutline value in a shared LadUnitOutline object. The objects are built
 * once into List in enum declaration order, and each gives a localized display name and a help
 * page key.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders
{
	public class LadUnitOutline : ILadUnitOutline
	{
		private Enum_ILadUnitOutline e;
		public static LadUnitOutline Get(Enum_ILadUnitOutline _e)
		{
			// Indexes List by the enum's integer value, so the enum values must run 0, 1, 2…
			// without gaps for the right entry to be returned.
			return LadUnitOutline.List[(int)_e];
		}
		public LadUnitOutline(Enum_ILadUnitOutline _e)
		{
			this.e = _e;
		}
		public static readonly List<LadUnitOutline> List = Enumerable.Cast<Enum_ILadUnitOutline>(System.Enum.GetValues(typeof(Enum_ILadUnitOutline)))
			.Select(e => new LadUnitOutline(e)).ToList();
		public override string ToString()
		{
			// The display text is looked up in the localized string table under "Lad." plus the
			// enum name, for example Lad.BitOperation.
			return App.LS[$"Lad.{e}"].ToString();
		}
		public Enum_ILadUnitOutline E => e;
		public string HelpUrl
		{
			get
			{
				// Five categories map to help names that differ from their enum names; every other
				// value uses its enum name unchanged.
				switch (e)
				{
					case Enum_ILadUnitOutline.BitOperation: return "BitLogic";
					case Enum_ILadUnitOutline.LogicOperation: return "LogicCalc";
					case Enum_ILadUnitOutline.FloatCalculation: return "FloatCalc";
					case Enum_ILadUnitOutline.IntegerCalculation: return "IntCalc";
					case Enum_ILadUnitOutline.ProgramControl: return "Program";
				}
				return e.ToString();
			}
		}
	}
}
