namespace Draverio.Common.Programs.Ladders.ImageBooster
{
	/// <summary>
	/// Bit flags, so values are combined with OR. It is unsigned so that TrueRight can use bit 31 (1u
	/// &lt;&lt; 31); a signed base would make that bit negative. It is ulong since 034's renderer
	/// and ladder cells name more marks than 32 bits hold.
	/// </summary>
	public enum Enum_LadViewFrameworkImage : ulong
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

		// 034: the marks of the ladder view's frame images and cells that no bit above means
		Contact_Inv = 1ul << 32,
		Change_P = 1ul << 33,
		Change_N = 1ul << 34,
		Connect = 1ul << 35,
		Connect_Rising = 1ul << 36,
		Connect_Falling = 1ul << 37,
		Copy = 1ul << 38,
		Line_R_U = 1ul << 39,
		Line_R_D = 1ul << 40,
		Line_Value = 1ul << 41,
		Routing_Cont_A_N = 1ul << 42,
		Value_On_L_U = 1ul << 43,
		Value_On_R_U = 1ul << 44,
		Value_On_L_fig66 = 1ul << 45,
		Value_On_R_fig66 = 1ul << 46,
		Value_On_L_fig8a_UP = 1ul << 47,
		Value_On_R_fig8a_UP = 1ul << 48,
		Value_On_L_fig8a_DOWN = 1ul << 49,
		Value_On_R_fig8a_DOWN = 1ul << 50,
		RECT_MIDDLE = 1ul << 51,
		EX_UNIT_NORMAL = 1ul << 52,
		PLOT_START = 1ul << 53,
		PLOT_START_TOP = 1ul << 54,
		/// <summary>矩形表示があることを示す識別範囲</summary>
		ExistRectangle = 1024 + 256 + 16384,
		/// <summary>側面表示あることを示す識別範囲</summary>
		Side = 16 + 32 + 64 + 128,
	}
}
