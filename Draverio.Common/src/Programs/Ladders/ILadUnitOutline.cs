/*
 * Outline descriptor of a ladder part type, holding its enum kind and a help URL.
 */
using Enum_ILadUnitOutline = Draverio.Common.Programs.Ladders.Enum_ILadUnitOutline;

using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	public interface ILadUnitOutline
	{
		Enum_ILadUnitOutline E { get; }
		string HelpUrl { get; }
	}
}
