/*
 * Delegate for events that report a change in a ladder cell's boolean flow.
 */
using Enum_ILadViewportReport = Draverio.Common.Programs.Ladders.Enum_ILadViewportReport;


namespace Draverio.Common.Programs.Ladders
{
	public delegate void LadNetCellBoolFlowChangedEventHandler(object sender, LadNetCellBoolFlowChangedEventArgs e);
}
