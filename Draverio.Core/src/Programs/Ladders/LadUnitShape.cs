/*
 * Builds one LadUnitShape per Enum_ILadUnitShape value into List when the type initializes. Get
 * returns the entry at the value's integer index, so callers share instances, and the values must
 * be numbered from zero without gaps.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders
{
	public class LadUnitShape : ILadUnitShape
	{
		private Enum_ILadUnitShape e;
		public static LadUnitShape Get(Enum_ILadUnitShape _e)
		{
			return LadUnitShape.List[(int)_e];
		}

		public LadUnitShape(Enum_ILadUnitShape _e)
		{
			this.e = _e;
		}

		public static readonly List<LadUnitShape> List = Enumerable.Cast<Enum_ILadUnitShape>(System.Enum.GetValues(typeof(Enum_ILadUnitShape)))
			.Select(e => new LadUnitShape(e)).ToList();
		public Enum_ILadUnitShape E => e;
	}
}
