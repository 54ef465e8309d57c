/*
 * Parses one operand text into a structured result holding base type, index, access kind, data
 * type, reference-set base and index, constant value and error. The text constructor stores the
 * parent and text, then runs Analyze, which splits the text into fixed-shape segments and
 * dispatches on the leading letters. The helpers _AnalyzeIdx, _AnalyzeK, _AnalyzeH, _AnalyzeVZ and
 * _AnalyzeArray write acc, dat, val, vzb, vzi and error directly, so later steps see what earlier
 * ones set. The other constructors build a result from an existing IValInfo without parsing, or
 * parse a literal against a store's data type through AnalyzeValue. AnalyzeRegisterOnly is a later
 * pass that gives an error to anything other than a plain address without a reference set.
 */
using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using System;
using System.Linq;

namespace Draverio.Core.Programs.Values
{
	/* クラス：値解釈結果を保持するためのクラス */
	public class ValAna : IValAna
	{
		/// <summary>
		/// Set by the constructors or by whichever Analyze branch succeeds. It is left unchanged
		/// when Analyze fails.
		/// </summary>
		private Enum_IValAna e;     // 解釈種類
		/// <summary>
		/// Analyze asks this system for a base by name before falling back to ValBaseType.Parse. A
		/// null parent goes straight to Parse.
		/// </summary>
		private ValSystem parent;   // 親システムの参照
		/// <summary>
		/// A null value means the parse succeeded. Helpers may replace an earlier error, and
		/// _UpdateError stamps the final bas onto it.
		/// </summary>
		private ValError error;     // エラー情報

		/* メンバ：詳細な値解釈結果 */
		private string text;        // 元テキスト
		private ValBaseType bas;    // ベース種別
		/// <summary>
		/// Analyze resets this to ValBaseType.NULL. _AnalyzeVZ sets it to a V or Z base, and
		/// _AnalyzeArray sets it to a D or K base.
		/// </summary>
		private ValBaseType vzb;    // 参照セットベース種別
		private ValDataType dat;    // データ種別
		private ValAccessType acc;  // アクセス種別
		private IValInfo info;      // 対象変数のinterface値
		private int idx;            // ベース種別におけるインデックス
		private int vzi;            // 参照セットベース種別におけるインデックス
		/// <summary>
		/// For BitWord results this holds the group count, e.g. 4 in K4M100. For WordBit results it
		/// holds the bit number, 0 to 15.
		/// </summary>
		private int arg;            // アクセス種別における引数 -> Bitの場合ビット番号
		private bool ishighhalf;    // 上位ワードか？
		/// <summary>
		/// Holds a boxed int, uint or float from _AnalyzeK or _AnalyzeH, 0 for Argument, a
		/// substring for Local, or the AnalyzeValue result.
		/// </summary>
		private object val;         // 定数値

		/* 構築＆破棄 */

		/* 新規構築 */
		public ValAna(ValSystem _parent, string _text)
		{
			// 引数の憶測
			parent = _parent;
			// Analyze reads the text field rather than a parameter, so text must be assigned
			// before the call.
			text = _text;

			// 解釈
			Analyze();

			// Runs after Analyze so the error carries the base that was found.
			_UpdateError();
		}
		/// <summary>
		/// Uses no reference set, with the NULL base and index 0.
		/// </summary>
		public ValAna(IValInfo vi, Enum_IValAna _e) : this(vi, _e, ValBaseType.NULL, 0) { }
		/// <summary>
		/// Uses Normal access, argument 0 and the base's default data type.
		/// </summary>
		public ValAna(IValInfo vi, Enum_IValAna _e, ValBaseType _vzb, int _vzi) : this(vi, _e, _vzb, _vzi, ValAccessType.Normal, 0, (ValDataType)vi.Bas.DefaultDataType) { }
		public ValAna(IValInfo vi, Enum_IValAna _e, ValBaseType _vzb, int _vzi, ValAccessType _acc, int _arg, ValDataType _dat)
		{
			e = _e;
			// Variable-value and argument kinds show the label, and all others show the address.
			if (e == Enum_IValAna.Label || e == Enum_IValAna.Argument)
			{
				text = vi.Label;
			}
			else
			{
				text = vi.Address;
			}
			info = vi;
			parent = (ValSystem)vi.Parent;
			bas = (ValBaseType)vi.Bas;
			// A null _vzb becomes the NULL base, the same value Analyze uses for no reference set.
			vzb = _vzb ?? ValBaseType.NULL;
			idx = vi.Idx;
			vzi = _vzi;
			arg = _arg;
			acc = _acc;
			dat = _dat;
			// No text is parsed on this path, so there is no constant and no error.
			val = null;
			error = null;
			// Argument BIT accesses are exposed against a 16-bit word, with bits 0-15.
			if (e == Enum_IValAna.Argument)
			{
				// 引数BIT系の個別変数はWORDで管理するのでBIT系は16bit領域に対する引数(0-15)で公開する前提に修正
				if (acc != null && (acc.E & Enum_IValAccessType.IsBitWord) != 0)
				{
					acc = ValAccessType.ArgumentBitWord;
				}
				else
				{
					// Any other access, including a null one, becomes plain Argument. The caller's
					// _acc therefore only picks between the two argument kinds.
					acc = ValAccessType.Argument;
				}
			}
			// A local value's own data type replaces _dat.
			if (vi is ILadLocalVal)
			{
				ILadLocalVal c = vi as ILadLocalVal;
				// If c.Dat is not a ValDataType, the as cast leaves dat null.
				dat = c.Dat as ValDataType;
			}
		}
		/// <summary>
		/// Text is replaced by the value, and val is computed only for the 定数単体値 kind.
		/// </summary>
		public ValAna(IValStore vs, string value, Enum_IValAna _e) : this(vs.Parent, Enum_IValAna.Address)
		{
			// The chained constructor set e to Address from vs.Parent's info. Only e and text are
			// replaced here; bas, idx and dat keep what that info supplied.
			e = _e;
			text = value;
			if (e == Enum_IValAna.Value)
			{
				// AnalyzeValue reads the text assigned just above and sets error itself, leaving
				// it null on success.
				val = AnalyzeValue(vs);
			}
			// Copies the base taken from vs.Parent onto any parse error.
			_UpdateError();
		}
		/// <summary>
		/// Drops the parse references. parent, info, dat and the integer fields keep their values.
		/// </summary>
		public void Dispose()
		{
			error = null;
			text = null;
			bas = null;
			vzb = null;
			acc = null;
			val = null;
		}

		/* プロパティ：解釈種類 */
		public Enum_IValAna E { get { return e; } }

		/* プロパティ：親システムの参照 */
		public ValSystem Parent { get { return parent; } }

		/* プロパティ：エラー情報、ただし割り当ては解釈後推奨 */
		public ValError Error { get { return error; } set { error = value; } }
		/// <summary>
		/// The explicit interface members expose the same fields read-only through the interface
		/// types.
		/// </summary>
		IValError IValAna.Error { get { return error; } }

		/* プロパティ：詳細な値解釈結果 */
		public string Text { get { return text; } set { text = value; } }
		public ValBaseType Bas { get { return bas; } set { bas = value; } }
		IValBaseType IValAna.Bas { get { return bas; } }
		public ValBaseType Vzb { get { return vzb; } set { vzb = value; } }
		IValBaseType IValAna.Vzb { get { return vzb; } }
		public ValDataType Dat { get { return dat; } set { dat = value; } }
		IValDataType IValAna.Dat { get { return dat; } }
		public ValAccessType Acc { get { return acc; } set { acc = value; } }
		IValAccessType IValAna.Acc { get { return acc; } }
		public IValInfo Info { get { return info; } set { info = value; } }
		public int Idx { get { return idx; } set { idx = value; } }
		public int Vzi { get { return vzi; } set { vzi = value; } }
		public int Arg { get { return arg; } set { arg = value; } }
		public bool IsHighHalf { get { return ishighhalf; } set { ishighhalf = value; } }
		public object Val { get { return val; } set { val = value; } }

		/* 解釈使用処理 */

		public void Analyze() // 変数名string text、をメンバ値として保持している前提、関数内でUT.Trimを禁止
		{
			// ILadErrorTalkerの呼び出しを用意
			var talker = App.VS?.ErrorTalker;

			// 初期化
			vzb = ValBaseType.NULL;
			// Only the reference set is reset here. bas, idx, acc, dat, val, e and error keep
			// values from any earlier run unless a branch overwrites them.
			vzi = 0;

			// △：変数正規表現が成立していない
			if (string.IsNullOrEmpty(text))
			{
				// Empty or null text leaves e and the other fields unchanged.
				error = new ValError(Enum_IValError.Empty,
					talker?.GetMessage(Enum_IValError.Empty, this, text, new string[0], new int[0]));
				return;
			}

			// ◎：特殊バグ変数
			if (text.Equals("NULL", StringComparison.CurrentCultureIgnoreCase))
			{
				bas = ValBaseType.Get(Enum_IValBaseType.NULL);
				acc = ValAccessType.NullPtr;
				e = Enum_IValAna.NullPtr;
				return;
			}

			// ◎：文字列変数
			if (text.StartsWith("\"") && text.EndsWith("\"") && text.Length >= 2)
			{
				bas = ValBaseType.Get(Enum_IValBaseType.NULL);
				acc = ValAccessType.Const;
				e = Enum_IValAna.String;
				return;
			}

			// ◎：DNS参照変数
			if (text.StartsWith("DNS:\"") && text.EndsWith("\"") && text.Length >= 6)
			{
				// The prefix DNS:" is five characters, so length 6 requires a closing quote after
				// it. DNS:" alone ends with a quote but has length 5 and falls through.
				bas = ValBaseType.Get(Enum_IValBaseType.NULL);
				acc = ValAccessType.Const;
				e = Enum_IValAna.DNS;
				return;
			}

			// 変数の正規化開始
			if (_AnalyzeK(text))
			{
				// Reached when the whole text is a number. For example, "100" gives UDWord 100 and
				// "-3.5" gives Float, and both take the K base.
				bas = ValBaseType.Get(Enum_IValBaseType.K);
				acc = ValAccessType.Const;
				e = Enum_IValAna.Const;
				return;
			}
			int k = 0;
			// Takes the leading letters. An LB/LW/LD/LF prefix cuts them to two letters and K/H to
			// one, and k is reset so the digits that follow are read from there.
			string s0 = text.SafeSubC(ref k, c => { return char.IsLower(c) || char.IsUpper(c); });
			bool b0 = s0.StartsWith("LB", StringComparison.CurrentCultureIgnoreCase);
			bool b1 = s0.StartsWith("K", StringComparison.CurrentCultureIgnoreCase);
			b0 |= s0.StartsWith("LW", StringComparison.CurrentCultureIgnoreCase);
			b0 |= s0.StartsWith("LD", StringComparison.CurrentCultureIgnoreCase);
			b0 |= s0.StartsWith("LF", StringComparison.CurrentCultureIgnoreCase);
			b1 |= s0.StartsWith("H", StringComparison.CurrentCultureIgnoreCase);
			if (b0)
			{
				s0 = s0.SafeSub(0, 2);
				k = 2;
			}
			else if (b1)
			{
				// For example, "HFF" reads letters "HFF", which are cut to "H". k becomes 1, so s1
				// finds no digits, and the H case later parses "FF" as 255.
				s0 = s0.SafeSub(0, 1);
				k = 1;
			}
			// The end position of each segment is kept only so the error message can point at it.
			int n0 = k;
			string s1 = text.SafeSubC(ref k, c => { return char.IsDigit(c); });
			int n1 = k;
			// An H right after the index digits marks the upper word and is skipped. Analyze does
			// not reset this flag.
			if (k < text.Length)
			{
				// For example, "D100H" sets ishighhalf after reading s1 "100".
				if (text[k] == 'H' || text[k] == 'h')
				{
					ishighhalf = true;
					k++;
				}
			}
			// s2 accepts letters and dots. In "W10.F" it is ".F", and in "W10.3" it is "." with s3
			// "3".
			string s2 = text.SafeSubC(ref k, c => { return char.IsLower(c) || char.IsUpper(c) || (c == '.'); });
			int n2 = k;
			string s3 = text.SafeSubC(ref k, c => { return char.IsDigit(c); });
			int n3 = k;
			string s4 = text.SafeSubC(ref k, c => { return char.IsLower(c) || char.IsUpper(c) || (c == '.'); });
			int n4 = k;
			string s5 = text.SafeSubC(ref k, c => { return char.IsDigit(c); });
			int n5 = k;
			// sa0 is everything up to a '['. It is empty when '[' directly follows the segments
			// above.
			string sa0 = text.SafeSubC(ref k, c => { return !(c == '['); });
			// na0 records where '[' should be, and k moves past it. With no bracket, k goes beyond
			// the text length.
			int na0 = k++;
			// sa1 is the text between the brackets, e.g. "D5" for "K4M100[D5]".
			string sa1 = text.SafeSubC(ref k, c => { return !(c == ']'); });
			int na1 = k;

			// 例外宣言
			Func<Enum_IValError, string> f = _e =>
			{
				return talker?.GetMessage(Enum_IValError.SyntaxError, this, text,
					new string[8] { s0, s1, s2, s3, s4, s5, sa0, sa1 },
					new int[8] { n0, n1, n2, n3, n4, n5, na0, na1 });
			};

			// Steps k past the closing bracket so the leftover check below looks only at text
			// after it.
			if (sa1.Length > 0 && text.Contains(']'))
			{
				k++; // 1文字分削除する。
			}

			// Only K/H and L-prefixed text may carry leftover characters or a bracket before '['.
			if (!b1 && !b0)
			{
				//トランスファ命令じゃない
				if (k < text.Length && !string.IsNullOrWhiteSpace(text.SafeSub(k)))
				{
					//間違った配列####[]
					error = new ValError(Enum_IValError.SyntaxError, f(Enum_IValError.SyntaxError));
					return;
				}
				else if (!string.IsNullOrWhiteSpace(sa0))
				{
					//とらんすふぁ以外に第二配列があり[]
					error = new ValError(Enum_IValError.SyntaxError, f(Enum_IValError.SyntaxError));
					return;
				}
			}

			// A base known to the parent system takes precedence, and ValBaseType.Parse is the
			// fallback.
			IValBaseType bas0 = this.parent?.GetBase(s0) ??
				ValBaseType.Parse(s0);
			IValBaseType bas2 = this.parent?.GetBase(s2)
				?? ValBaseType.Parse(s2);
			IValBaseType bas4 = this.parent?.GetBase(s4)
				?? ValBaseType.Parse(s4);

			// The match is case-sensitive on s0, which the prefix cut already reduced to a single
			// K or H.
			switch (s0)
			{
			//◎：ビット集合材料確保
			case "k":
			case "K":
				// Bit group such as K4M100: s1 is the group count stored in arg, s2 must name a
				// base whose default type is Bool, and s3 is its index.
				if (bas2 != null && bas2.DefaultDataType?.E == Enum_IValDataType.BOOL &&
					int.TryParse(s1, out n1) && int.TryParse(s3, out n3))
				{
					// On a bad digit _AnalyzeIdx has already stored an error, and the break keeps
					// that error as the final one.
					if (!this._AnalyzeIdx(bas2, s3))
						break;
					n3 = bas2.S2I(s3);
					bas = (ValBaseType)bas2;
					idx = n3;
					arg = n1;
					acc = ValAccessType.BitWord;
					dat = ValDataType.Word;
					e = Enum_IValAna.BitWord;
					// The range check covers the whole group of n1 starting at n3, not just the
					// first index.
					error = bas2.Contain(n3, n1) ? null : new ValError(Enum_IValError.OutOfRange, f(Enum_IValError.OutOfRange));

					// With a bracket, na1 is the position of ']'. "K4M100[D5]" has na1 = 9 and
					// length 10, so it passes, while a trailing character makes the length 11 and
					// the text fails.
					if ((string.IsNullOrEmpty(s4) || this._AnalyzeVZ(bas4, s5)) &&
						(string.IsNullOrEmpty(sa1) || this._AnalyzeArray(sa1)) &&
						na1 + 1 >= text.Length)
						return;
					// The fields stay set as BitWord, and the final check keeps any OutOfRange
					// error or adds a SyntaxError.
					break;
				}

				// ◎：定数値
				if (!this._AnalyzeK(this.text.SafeSub(1)))
					break;
				// dat is forced to DWord here, replacing the type _AnalyzeK chose; val keeps the
				// value _AnalyzeK stored.
				bas = (ValBaseType)bas0;
				acc = ValAccessType.Const;
				dat = ValDataType.DWord;
				e = Enum_IValAna.Const;
				return;

			//◎：16進定数値
			case "h":
			case "H":
				// For example, "H1F" gives 31. On nine or more digits _AnalyzeH returns true with
				// an Overflow error and leaves val unset, and this branch still returns as Const
				// with that error.
				if (!this._AnalyzeH(this.text.SafeSub(1)))
					break;
				bas = (ValBaseType)bas0;
				acc = ValAccessType.Const;
				dat = ValDataType.DWord;
				e = Enum_IValAna.Const;
				return;

			default:
				// An unknown or NULL base ends in a SyntaxError.
				if (bas0 == null || bas0.E == Enum_IValBaseType.NULL)
					break;
				// ◎：ローカル
				else if (bas0.E == Enum_IValBaseType.ARG)
				{
					// The rest of the text is ignored, and val is the boxed int 0.
					bas = (ValBaseType)bas0;
					idx = 0;
					arg = 0;
					acc = ValAccessType.Argument;
					dat = (ValDataType)bas0.DefaultDataType;
					e = Enum_IValAna.Argument;
					error = null;
					vzb = null;
					vzi = 0;
					val = 0;
					return;
				}
				// △：ローカル以外で、t#
				else if (bas0.IsLocal)
				{
					bas = (ValBaseType)bas0;
					idx = 0;
					arg = 0;
					acc = ValAccessType.Local;
					dat = (ValDataType)bas0.DefaultDataType;
					e = Enum_IValAna.Local;
					error = null;
					vzb = null;
					vzi = 0;
					// val keeps the text after its first two characters.
					val = text.SafeSub(2, text.Length - 2);
					return;
				}
				// ◎：Bit材料確保
				if (bas0.DefaultDataType?.E == Enum_IValDataType.WORD &&
					!string.IsNullOrEmpty(s1) && int.TryParse(s1, out n1) &&
					!string.IsNullOrEmpty(s2) && s2.StartsWith(".") &&
					string.IsNullOrWhiteSpace(s4) && string.IsNullOrWhiteSpace(s5))
				{
					// Traces: "W10.3" gives idx 10 and bit 3 from s3, and "W10.B" gives bit 11
					// from the letter. "W10.12" has a two-digit s3 and breaks, and ".G" or ".AB"
					// also breaks.
					if (s2.Length > 2)
						break;
					if (s2.Length == 2)
					{
						if (s2[1] >= 'a' && s2[1] <= 'f')
							n3 = s2[1] - 'a' + 10;
						else if (s2[1] >= 'A' && s2[1] <= 'F')
							n3 = s2[1] - 'A' + 10;
						else
							break;
					}
					else if (s3.Length == 1)
						n3 = s3[0] - '0';
					else
						break;

					// ここに来れば、Wx.yの処理が確定する模様
					bas = (ValBaseType)bas0;
					idx = n1;
					arg = n3;
					acc = ValAccessType.WordBit;
					dat = ValDataType.Bool;
					e = Enum_IValAna.WordBit;
					// Only the word index is range-checked. The bit number is 0 to 15 by
					// construction. If anything follows the bit, the fields stay WordBit and the
					// final check adds a SyntaxError.
					error = bas0.Contain(n1) ? null : new ValError(Enum_IValError.OutOfRange, f(Enum_IValError.OutOfRange));
					vzb = null;
					vzi = 0;

					// ベースの位置が正規
					// [WORD番号.ビット番号]の番号が正規化されていない
					// 退避していたベース付番が正規
					// 退避していた配列文字列が無い
					if (string.IsNullOrEmpty(s4) && n5 >= text.Length)
						return;
				}
				// ◎：通常
				else if (!string.IsNullOrEmpty(s1) && int.TryParse(s1, out n1) && this._AnalyzeIdx(bas0, s1))
				{
					// The digits are first checked against the base's NBase, e.g. "D18" fails with
					// EightOnly on an 8-based base, before S2I converts them.
					n1 = bas0.S2I(s1);
					bas = (ValBaseType)bas0;
					idx = n1;
					acc = ValAccessType.Normal;
					dat = (ValDataType)bas0.DefaultDataType;
					e = Enum_IValAna.Address;
					error = bas0.Contain(n1) ? null : new ValError(Enum_IValError.OutOfRange, f(Enum_IValError.OutOfRange));
					arg = 0;

					// 本流－配列無し
					if ((string.IsNullOrEmpty(s2) || this._AnalyzeVZ(bas2, s3)) &&
						string.IsNullOrEmpty(s4) &&
						(string.IsNullOrEmpty(sa1) || this._AnalyzeArray(sa1)) &&
						na1 + 1 >= text.Length)
						return;
				}
				break;
			}

			// △：エラー確定
			// 左記のいずれかの条件を通過していない
			if (error == null)
			{
				// A more specific error already set by a helper or range check is kept.
				error = new ValError(Enum_IValError.SyntaxError, f(Enum_IValError.SyntaxError));
			}
		}
		/// <summary>
		/// Parses the text three ways at once and returns the parse matching vs.Dat.E, or null with
		/// error set.
		/// </summary>
		public object AnalyzeValue(IValStore vs)  // 定数一致確認専用ILadValueへの照会
		{
			// ILadErrorTalkerの呼び出しを用意
			var talker = App.VS?.ErrorTalker;

			float valF;
			long valI;
			uint valU;
			bool b0 = float.TryParse(text, out valF);
			bool b1 = long.TryParse(text, out valI);
			// Text is always read as hex, with or without a 0x prefix, so "10" for CC or CTR gives
			// 16.
			bool b2 = text.StartsWith("0x", StringComparison.CurrentCultureIgnoreCase) ? uint.TryParse(text.Substring(2), System.Globalization.NumberStyles.HexNumber, null, out valU) : uint.TryParse(text, System.Globalization.NumberStyles.HexNumber, null, out valU);
			// Cleared up front so that a successful return leaves no error.
			error = null;
			switch (vs.Dat.E)
			{
			case Enum_IValDataType.BOOL:
				// Accepts "1" and "0", or ON/OFF/TRUE/FALSE in any case. Another integer such as
				// "2" is an Overflow.
				if (b1 && valI == 1) return 1;
				if (b1 && valI == 0) return 0;
				if (b1)
				{
					error = new ValError(Enum_IValError.Overflow,   // Bitエラーだから値域範囲外で計上する
						talker?.GetMessage(Enum_IValError.Overflow, this, text, vs));
				}
				else
				{
					if (text.Equals("ON", StringComparison.CurrentCultureIgnoreCase)) return 1;
					if (text.Equals("OFF", StringComparison.CurrentCultureIgnoreCase)) return 0;
					if (text.Equals("TRUE", StringComparison.CurrentCultureIgnoreCase)) return 1;
					if (text.Equals("FALSE", StringComparison.CurrentCultureIgnoreCase)) return 0;
					error = new ValError(Enum_IValError.SyntaxError);
				}
				break;
			case Enum_IValDataType.BYTE:
				if (!b1)
				{
					error = new ValError(Enum_IValError.SyntaxError,
						talker?.GetMessage(Enum_IValError.SyntaxError, this, text, vs));
				}
				else if (valI < byte.MinValue || valI > byte.MaxValue)
				{
					error = new ValError(Enum_IValError.Overflow,
						talker?.GetMessage(Enum_IValError.Overflow, this, text, vs));
				}
				else return (int)valI;
				break;

			case Enum_IValDataType.WORD:
			case Enum_IValDataType.UWORD:
				if (!b1)
				{
					error = new ValError(Enum_IValError.SyntaxError,
						talker?.GetMessage(Enum_IValError.SyntaxError, this, text, vs));
				}
				else if (valI < short.MinValue || valI > ushort.MaxValue)
				{
					error = new ValError(Enum_IValError.Overflow,
						talker?.GetMessage(Enum_IValError.Overflow, this, text, vs));
				}
				else return vs.Dat.E == Enum_IValDataType.WORD ? (int)(short)valI : (ushort)valI;
				break;

			case Enum_IValDataType.DWORD:
			case Enum_IValDataType.UDWORD:
				if (!b1)
				{
					error = new ValError(Enum_IValError.SyntaxError,
						talker?.GetMessage(Enum_IValError.SyntaxError, this, text, vs));
				}
				else if (valI < int.MinValue || valI > uint.MaxValue)
				{
					error = new ValError(Enum_IValError.Overflow,
						talker?.GetMessage(Enum_IValError.Overflow, this, text, vs));
				}
				else return vs.Dat.E == Enum_IValDataType.UDWORD ? (uint)valI : (int)valI;
				break;

			case Enum_IValDataType.FLOAT:
				if (!b0)
				{
					error = new ValError(Enum_IValError.SyntaxError,
						talker?.GetMessage(Enum_IValError.SyntaxError, this, text, vs));
				}
				else return valF;
				break;

			case Enum_IValDataType.HEX:
				if (!b2)
				{
					error = new ValError(Enum_IValError.SyntaxError,
						talker?.GetMessage(Enum_IValError.SyntaxError, this, text, vs));
				}
				else if ((valU & 0xffff0000) != 0)
				{
					error = new ValError(Enum_IValError.Overflow,
						talker?.GetMessage(Enum_IValError.Overflow, this, text, vs));
				}
				else return (int)(ushort)valU;
				break;

			case Enum_IValDataType.DHEX:
				if (!b2)
				{
					error = new ValError(Enum_IValError.SyntaxError,
						talker?.GetMessage(Enum_IValError.SyntaxError, this, text, vs));
				}
				else return (int)valU;
				break;

			case Enum_IValDataType.BCD:
				if (!b1)
				{
					error = new ValError(Enum_IValError.SyntaxError,
						talker?.GetMessage(Enum_IValError.SyntaxError, this, text, vs));
				}
				else return (int)(( valI % 10) | ((valI/10) % 10) << 4 | ((valI / 100) % 10) << 8 | ((valI / 1000) % 10) << 12);
				break;

			case Enum_IValDataType.DBCD:
				if (!b1)
				{
					error = new ValError(Enum_IValError.SyntaxError,
						talker?.GetMessage(Enum_IValError.SyntaxError, this, text, vs));
				}
				else return (int)((valI % 10) | ((valI/10) % 10) << 4 | ((valI / 100) % 10) << 8 | ((valI / 1000) % 10) << 12 | ((valI / 10000) % 10) << 16 | ((valI / 100000) % 10) << 20 | ((valI / 1000000) % 10) << 24 | ((valI / 10000000) % 10) << 28);
				break;
			}
			// Reached after any error, and also for a data type with no case, where error stays
			// null.
			return null;
		}
		/// <summary>
		/// Meant to run on a result Analyze has already filled, since it only inspects e and vzb.
		/// </summary>
		public void AnalyzeRegisterOnly()
		{
			// ILadErrorTalkerの呼び出しを用意
			var talker = App.VS?.ErrorTalker;

			// Only 通常 without a reference set keeps its current error; every other kind gets an
			// error.
			switch (e)
			{
			case Enum_IValAna.Address:
				// An address with a V, Z, D or K reference set is rejected. With no reference set,
				// the existing error, possibly null, is kept.
				if (vzb != null && vzb.E != Enum_IValBaseType.NULL)
					error = new ValError(Enum_IValError.UnsupportedVZ,
						talker?.GetMessage_AnalyzeRegisterOnly(Enum_IValError.UnsupportedVZ, this, text));
				break;
			case Enum_IValAna.WordBit:
				error = new ValError(Enum_IValError.UnsupportedWordBit,
					talker?.GetMessage_AnalyzeRegisterOnly(Enum_IValError.UnsupportedWordBit, this, text));
				break;
			case Enum_IValAna.BitWord:
				error = new ValError(Enum_IValError.UnsupportedBitWord,
					talker?.GetMessage_AnalyzeRegisterOnly(Enum_IValError.UnsupportedBitWord, this, text));
				break;
			default:
				error = new ValError(Enum_IValError.SyntaxError,
					talker?.GetMessage_AnalyzeRegisterOnly(Enum_IValError.SyntaxError, this, text));
				break;
			}
			// Stamps the current bas onto whichever error was just set.
			_UpdateError();
		}
		/// <summary>
		/// The parameter text shadows the field, so the error messages quote only the index digits.
		/// For example, with NBase 8, "17" passes and "18" fails on '8' with EightOnly.
		/// </summary>
		protected bool _AnalyzeIdx(IValBaseType bas, string text)
		{
			// ILadErrorTalkerの呼び出しを用意
			var talker = App.VS?.ErrorTalker;

			// Local bases take any index text.
			if (bas.IsLocal)
			{
				return true;
			}
			foreach (char c in text)
			{
				// Only the upper bound is checked, so 8 or 9 fail when NBase is 8. Callers pass
				// digit-only strings.
				if (c >= ('0' + bas.NBase))
				{
					if (bas.NBase == 8)
						error = new ValError(Enum_IValError.EightOnly,
							talker?.GetMessage_AnalyzeIdx(Enum_IValError.EightOnly, this, text, bas, text));
					else
						error = new ValError(Enum_IValError.IllegalUsage,
							talker?.GetMessage_AnalyzeIdx(Enum_IValError.IllegalUsage, this, text, bas, text));
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// The parameter shadows the field. On success it sets acc, dat and val and clears error.
		/// "-5" gives DWord -5, and "3.5" fails the long parse but gives Float 3.5.
		/// </summary>
		protected bool _AnalyzeK(string text)
		{
			double valF;
			long valI;
			if (long.TryParse(text, out valI))
			{
				// Values outside int.MinValue to uint.MaxValue become Float, so 5000000000 is
				// stored as a float. Negative values give DWord and others UDWord.
				if (valI < int.MinValue || valI > uint.MaxValue)
				{
					acc = ValAccessType.Const;
					dat = ValDataType.Float;
					val = (float)valI;
					error = null;
					return true;
				}
				else if (valI < 0)
				{
					acc = ValAccessType.Const;
					dat = ValDataType.DWord;
					val = (int)valI;
					error = null;
					return true;
				}
				else
				{
					acc = ValAccessType.Const;
					dat = ValDataType.UDWord;
					val = (uint)valI;
					error = null;
					return true;
				}
			}
			else if (double.TryParse(text, out valF))
			{
				acc = ValAccessType.Const;
				dat = ValDataType.Float;
				val = (float)valF;
				error = null;
				return true;
			}
			// Fields are left untouched when the text is not a number.
			return false;
		}
		protected bool _AnalyzeH(string text)
		{
			// ILadErrorTalkerの呼び出しを用意
			var talker = App.VS?.ErrorTalker;

			if (string.IsNullOrEmpty(text))
			{
				// An empty string makes a bare "H" fall through to a SyntaxError.
				return false;
			}
			long valL = 0;
			foreach (char c in text)
			{
				if (char.IsDigit(c))
				{
					// Each digit shifts the value left by one hex place, e.g. "1F" gives 1 and
					// then 16 + 15 = 31.
					valL = (valL << 4) + (c - '0');
				}
				else if (c >= 'a' && c <= 'f')
				{
					valL = (valL << 4) + (c - 'a' + 10);
				}
				else if (c >= 'A' && c <= 'F')
				{
					valL = (valL << 4) + (c - 'A' + 10);
				}
				else
				{
					return false;
				}

				// Checked after each digit so the shift cannot overflow long. Nine hex digits stop
				// here, and the method returns true with a range error.
				if (valL < int.MinValue || valL > uint.MaxValue)
				{
					error = new ValError(Enum_IValError.Overflow,
						talker?.GetMessage_AnalyzeH(Enum_IValError.Overflow, this, text));
					return true;
				}
			}
			if (valL < 0)
			{
				acc = ValAccessType.Const;
				dat = ValDataType.DWord;
				val = (int)valL;
				error = null;
				return true;
			}
			else
			{
				acc = ValAccessType.Const;
				dat = ValDataType.UDWord;
				val = (uint)valL;
				error = null;
				return true;
			}
		}
		/// <summary>
		/// Returns false without changing fields when b is not a V or Z base or s is not an
		/// integer, e.g. an empty s3. An out-of-range index still returns true with OutOfVZRange
		/// set.
		/// </summary>
		protected bool _AnalyzeVZ(IValBaseType b, string s)
		{
			// ILadErrorTalkerの呼び出しを用意
			var talker = App.VS?.ErrorTalker;

			// Only CC and CTC bases are accepted as a reference set. An in-range index keeps any
			// earlier error.
			if (b != null && (b.E == Enum_IValBaseType.V || b.E == Enum_IValBaseType.Z))
			{
				int valI;
				if (int.TryParse(s, out valI))
				{
					vzb = (ValBaseType)b;
					vzi = valI;
					error = b.Contain(valI) ? error : new ValError(Enum_IValError.OutOfVZRange,
						talker?.GetMessage_AnalyzeVZ(Enum_IValError.OutOfVZRange, this, text, b, s));
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The caller must pass a non-empty string, because idx[0] is read directly. Both callers
		/// check sa1 for emptiness first.
		/// </summary>
		protected bool _AnalyzeArray(string idx)  // TCC専用
		{
			// ILadErrorTalkerの呼び出しを用意
			var talker = App.VS?.ErrorTalker;

			// △：参照セットが既に入っている場合はスキップさせる
			if (vzb != null && vzb.E != Enum_IValBaseType.NULL)
			{
				error = new ValError(Enum_IValError.AlreadyVZ,
					talker?.GetMessage_AnalyzeArray(Enum_IValError.AlreadyVZ, this, text, idx));
				return false;
			}

			// ◎：配列D参照簡略#n[Dn] 又は #n[n]に対して呼び出される可能性がある
			if (idx[0] == 'd' || idx[0] == 'D')
			{
				// For example, "[D5]" sets vzb to the D base and vzi to 5 when 5 is inside that
				// base's range.
				ValBaseType bas = ValBaseType.Get(Enum_IValBaseType.D);
				int valI = 0;
				if (!int.TryParse(idx.SafeSub(1), out valI))
				{
					// Dの整数部を解釈できない場合はError
					error = new ValError(Enum_IValError.NotIntegerAsArrayValueIndex,
						talker?.GetMessage_AnalyzeArray(Enum_IValError.NotIntegerAsArrayValueIndex, this, text, idx));
					return false;
				}
				else
				{
					if (!bas.Contain(valI))
					{
						error = new ValError(Enum_IValError.OutOfRange,
							talker?.GetMessage_AnalyzeArray(Enum_IValError.OutOfRange, this, text, idx));
						return false;
					}
					else
					{
						vzb = bas;
						vzi = valI;
						return true;
					}
				}
			}
			// ◎：（配列定数値専用）参照セットが入っていないtの配列変数
			else
			{
				int valI = 0;
				// For example, "[7]" sets the K base with vzi 7. Text that is neither form, such
				// as "[X]", returns false without an error, leaving Analyze to report a
				// SyntaxError.
				if (int.TryParse(idx, out valI))
				{
					ValBaseType bas = ValBaseType.Get(Enum_IValBaseType.K);
					vzb = bas;
					vzi = valI;
					return true;
				}
				return false;
			}
		}
		/// <summary>
		/// Does nothing without an error. Otherwise it records the current bas, so call it after
		/// bas has its final value.
		/// </summary>
		protected void _UpdateError()
		{
			if (error == null)
				return;
			error.Bas = bas;
		}
	}
}
