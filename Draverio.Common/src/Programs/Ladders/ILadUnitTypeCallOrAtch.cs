/*
 * Ladder part type that calls or attaches another ladder. Called gives the target ILad, and
 * AtchEntry is the attach id that callers can set.
 */
using Enum_ILadUnitType = Draverio.Common.Programs.Ladders.Enum_ILadUnitType;

using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.Compile;

using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.Common.Programs.Ladders
{
	public interface ILadUnitTypeCallOrAtch
		: ILadUnitType
	{
		/// <summary>呼出先の回路</summary>
		ILad Called { get; }
		/// <summary>結びつけＩＤ</summary>
		string AtchEntry { get; set; }
	}
}
