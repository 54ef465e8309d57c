/*
 * Animation kinds for a spot board: show, hide, or move near another target.
 */
namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	public enum Enum_LadSpotBoardAnim : int
	{
		/// <summary>表示する。</summary>
		Show = 0,
		/// <summary>隠蔽する。</summary>
		Hide = 1,
		/// <summary>別対象の近傍に移動する。</summary>
		Move = 2,
	}
}
