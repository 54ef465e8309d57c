/*
 * Animation state of a spot board: its kind, two directions, a boundary and two spot rectangles,
 * all settable.
 */
using System.Windows;

namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	public interface ILadSpotBoardAnim
	{
		Enum_LadSpotBoardAnim E { get; set; }
		Enum_LadSpotDirection Dir0 { get; set; }
		Enum_LadSpotDirection Dir1 { get; set; }
		Rect Boundary { get; set; }
		Rect Spot0 { get; set; }
		Rect Spot1 { get; set; }
	}
}
