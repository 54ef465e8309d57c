/*
 * Delegate for events raised when a network's actual height changes.
 */
using Enum_ILadViewportReport = Draverio.Common.Programs.Ladders.Enum_ILadViewportReport;


namespace Draverio.Common.Programs.Ladders
{
	public delegate void NetActualHeightChangedEventHandler(object sender, NetActualHeightChangedEventArgs e);
}
