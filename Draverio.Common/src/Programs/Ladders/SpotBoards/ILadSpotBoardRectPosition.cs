using System.Windows;

using Draverio.Common.Collection;

namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	/// <summary>回路図エディタの付加設備要素目標位置</summary>
	public interface ILadSpotBoardRectPosition
	{
		/// <summary>目標とする要素の位置ベクトル</summary>
		Point P { get; }
	}
}
