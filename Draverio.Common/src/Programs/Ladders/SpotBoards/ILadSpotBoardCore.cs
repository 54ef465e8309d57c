using System.Windows;

using Draverio.Common.Collection;
using Draverio.Common.Programs.STs;

namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	/// <summary>回路図エディタの付加設備要素実現図形</summary>
	public interface ILadSpotBoardCore
	{
		/// <summary>この図形の種類</summary>
		Enum_LadSpotBoardCore E { get; set; }
		/// <summary>構造化テキスト等で問題箇所を発見したときは、元になった回路図が閉じられていても開く。</summary>
		ILad Lad { get; set; }
		/// <summary>表示対象のネット</summary>
		ILadNet Net { get; set; }
		/// <summary>表示対象の位置</summary>
		int X { get; set; }
		/// <summary>表示対象の位置</summary>
		int Y { get; set; }
		/// <summary>メッセージ</summary>
		string Message { get; set; }
		/// <summary>表題</summary>
		string Title { get; set; }
		/// <summary>構造化テキスト</summary>
		ISTB TargetSTB { get; set; }
		/// <summary>テキスト先頭オフセット</summary>
		int TargetSTB_TextStart { get; set; }
		/// <summary>テキスト文字数</summary>
		int TargetSTB_TextCount { get; set; }
	}
}
