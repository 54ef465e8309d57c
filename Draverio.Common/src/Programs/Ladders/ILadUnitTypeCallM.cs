/*
 * Ladder part type for a Modbus call source, adding a read-only IFunc to ILadUnitType.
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
	/// <summary>[呼出]MODBUS給電元の生成規範</summary>
	public interface ILadUnitTypeCallM
		: ILadUnitType
	{
		IFunc Func { get; }
	}
}
