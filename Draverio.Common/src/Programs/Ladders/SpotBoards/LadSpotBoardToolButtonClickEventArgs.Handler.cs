/*
 * Delegate for spot board tool button clicks, the type of ILadSpotBoardView.ToolClick.
 */
namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	public delegate void LadSpotBoardToolButtonClickEventHandler(object sender, LadSpotBoardToolButtonClickEventArgs e);
}
