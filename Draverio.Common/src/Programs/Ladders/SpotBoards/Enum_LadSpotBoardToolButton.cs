namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	/// <summary>
	/// Tool buttons on a hint board. None means no button.
	/// </summary>
	public enum Enum_LadSpotBoardToolButton : int
	{
		/// <summary>無適切</summary>
		None = 0,
		/// <summary>前方検索ボタン</summary>
		FindPrevious = 1,
		/// <summary>後方検索ボタン</summary>
		FindNext = 2,
		/// <summary>置換ボタン</summary>
		Replace = 3,
		/// <summary>置換ボタン　全部</summary>
		ReplaceAll = 4,
		/// <summary>一時停止の解除ボタン</summary>
		Resume = 5,
		/// <summary>前面ＳＴを１周期</summary>
		StepFace = 6,
		/// <summary>実行ボタン</summary>
		StepOne = 7,
		/// <summary>停止ボタン</summary>
		Stop = 8,
	}
}
