namespace Draverio.Common.Programs.Ladders.ImageBooster
{
	/// <summary>
	/// Bit flags, so values are combined with OR. It is uint so that TrueRight can use bit 31 (1u
	/// &lt;&lt; 31); a signed base would make that bit negative.
	/// </summary>
	public enum Enum_LadViewFrameworkImage : uint
	{
		/// <summary>未定義</summary>
		None = 0x0000,

		/// <summary>左導線</summary>
		LineLeft = 1 << 0,
		/// <summary>右導線</summary>
		LineRight = 1 << 1,
		/// <summary>上導線</summary>
		LineUp = 1 << 2,
		/// <summary>下導線</summary>
		LineDown = 1 << 3,

		/// <summary>左面</summary>
		Leftside = 1 << 4,
		/// <summary>右面</summary>
		Rightside = 1 << 5,
		/// <summary>上面</summary>
		Upside = 1 << 6,
		/// <summary>下面</summary>
		Downside = 1 << 7,

		/// <summary>単一選択状態を示す。</summary>
		SingleSelected = 1 << 8,
		/// <summary>複数選択状態を示す。</summary>
		MultipleSelected = 1 << 9,
		/// <summary>複数選択状態を示す。導線が引かれる予定の領域である。</summary>
		MultipleSelectedAndPlot = 1 << 10,
		/// <summary>値表示などのために、マウスポインタが対象の上に乗っている。</summary>
		MouseOverValue = 1 << 11,

		/// <summary>入力状態表示。縦向きはオフセット調整を考慮に入れないので注意</summary>
		Input = 1 << 12,
		/// <summary>出力状態表示。縦向きはオフセット調整を考慮に入れないので注意</summary>
		Output = 1 << 13,
		/// <summary>出力状態表示の矩形線。縦向きはオフセット調整を考慮に入れないので注意</summary>
		OutputRectangle = 1 << 14,
		/// <summary>未定義。実用化なし</summary>
		Unused = 1 << 15,
		/// <summary>入力出力（非ＦＢＤ）問わず、状態が論理正である領域に係る表示</summary>
		On = 1 << 16,
		/// <summary>入力出力（非ＦＢＤ）問わず、状態が論理偽である領域に係る表示</summary>
		Off = 1 << 17,
		/// <summary>ＦＢＤ左側の灰色○</summary>
		Fbd_LeftNot = 1 << 18,
		/// <summary>ＦＢＤ右側の灰色○</summary>
		Fbd_RightNot = 1 << 19,
		/// <summary>ＦＢＤ左側の黒色○</summary>
		Fbd_LeftImme = 1 << 20,
		/// <summary>ＦＢＤ右側の黒色○</summary>
		Fbd_RightImme = 1 << 21,
		/// <summary>ＦＢＤ左側の↑ボタン</summary>
		Fbd_LeftArrowUp = 1 << 22,
		/// <summary>ＦＢＤ右側の↑ボタン</summary>
		Fbd_RightArrowUp = 1 << 23,
		/// <summary>ＦＢＤ左側の↓ボタン</summary>
		Fbd_LeftArrowDown = 1 << 24,
		/// <summary>ＦＢＤ右側の↓ボタン</summary>
		Fbd_RightArrowDown = 1 << 25,
		/// <summary>ブレークポイント</summary>
		Breakpoint = 1 << 26,
		/// <summary>変化があった場合</summary>
		Changed = 1 << 27,
		/// <summary>状態がエノで伝搬したことの色付け</summary>
		EnoFlowing = 1 << 28,
		/// <summary>状態が導線で伝搬したことの色付け</summary>
		LineFlowing = 1 << 29,
		/// <summary>左側出力接点</summary>
		TrueLeft = 1 << 30,
		/// <summary>右側出力接点</summary>
		TrueRight = 1u << 31,

		/// <summary>矩形表示があることを示す識別範囲</summary>
		ExistRectangle = 1024 + 256 + 16384,
		/// <summary>側面表示あることを示す識別範囲</summary>
		Side = 16 + 32 + 64 + 128,
	}
}
