using Draverio.Common.Collection;

namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	/// <summary>回路図エディタの付加設備ツールボタン実現図形</summary>
	public interface ILadSpotBoardToolButton
	{
		/// <summary>ボタンの種類列挙子</summary>
		Enum_LadSpotBoardToolButton E { get; }
	}
}
