namespace Draverio.Common.Programs.Ladders.SpotBoards
{
	/// <summary>
	/// Kind of hint board.
	/// </summary>
	public enum Enum_LadSpotBoardCore : int
	{
		/// <summary>検索表示</summary>
		Find = 0,
		/// <summary>置換表示</summary>
		Replace = 1,
		/// <summary>異常箇所表示</summary>
		Error = 2,
		/// <summary>一時停止中</summary>
		Pause = 3,
		/// <summary>事故発生中</summary>
		Exception = 4,
		/// <summary>問題点抽出フェーズにあるプロジェクトマネージャー</summary>
		ProjectManager = 5,
		/// <summary>ネット受信情報ポップアップを開く。</summary>
		Interaction = 6,
		// 018: the boards of the grid ladder editor's AI generation and its two direct-ladder
		// input helpers, which close on a click like Replace
		AIGen = 7,
		DlrSimple = 8,
		DlrAdvanced = 9,
	}
}
