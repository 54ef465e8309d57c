/*
 * Library form of ILadUnitTypeCallOrAtch, where Called gives an ILibLad and no AtchEntry exists.
 */
using Enum_ILadUnitType = Draverio.Common.Programs.Ladders.Enum_ILadUnitType;

using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.Compile;

using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Libraries.Ladders;

namespace Draverio.Common.Programs.Ladders
{
	public interface ILadUnitTypeCallOrAtchLib
		: ILadUnitType
	{
		/// <summary>呼出先の回路</summary>
		ILibLad Called { get; }
	}
}
