/*
 * Shape descriptor of a ladder part type that exposes only its enum kind.
 */
using Enum_ILadUnitShape = Draverio.Common.Programs.Ladders.Enum_ILadUnitShape;

using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	public interface ILadUnitShape
	{
		Enum_ILadUnitShape E { get; }
	}
}
