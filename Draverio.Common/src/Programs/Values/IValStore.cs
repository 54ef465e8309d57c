using System;
using System.ComponentModel;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// One resolved register reference with its value. It raises changing and changed notices and
	/// is comparable, so stores can be ordered.
	/// </summary>
	public interface IValStore : INotifyPropertyChanging, INotifyPropertyChanged, IDisposable, IComparable
	{

		/// <summary>
		/// この情報の親のインスタンスを取得します。
		/// </summary>
		IValInfo Parent
		{
			get;
		}


		/// <summary>
		/// 基本アドレスの種類を取得します。
		/// </summary>
		IValBaseType Bas
		{
			get;
		}


		/// <summary>
		/// インデックスの値を取得します。
		/// </summary>
		int Idx
		{
			get;
		}


		/// <summary>
		/// カレントアドレス（ファイルレジスタ系のアクセプター）
		/// </summary>
		IValBaseType Vzb
		{
			get;
		}


		/// <summary>
		/// カレントアドレスのインデックス
		/// </summary>
		int Vzi
		{
			get;
		}


		/// <summary>
		/// 値のデータ型を取得します。
		/// </summary>
		IValDataType Dat
		{
			get;
		}


		/// <summary>
		/// アクセスの種類を取得します。
		/// </summary>
		IValAccessType Acc
		{
			get;
		}


		/// <summary>
		/// Ｚ修飾子（添え字Ａ・添え字Ｂ）のインデックスの値を取得します。
		/// </summary>
		int Arg
		{
			get;
		}


		/// <summary>
		/// ビット値までワード値情報である場合、値がワードの上下16bitのうち、上位を参照していることを示すフラグを取得します。
		/// </summary>
		bool IsHighHalf
		{
			get;
		}


		/// <summary>
		/// この情報の先頭アドレス文章を取得します。このメソッドはイミュータブルです。
		/// </summary>
		string Address
		{
			get;
		}


		/// <summary>
		/// 表示名である文章を取得します。
		/// </summary>
		string ShowName
		{
			get;
		}


		/// <summary>
		/// 設定値を取得または設定します。
		/// </summary>
		object Value
		{
			get;
			set;
		}


		/// <summary>
		/// 設定値に対応する文章を取得または設定します。
		/// 非同期になりますので、呼び出したあと Database ロック。
		/// </summary>
		string ShowValue
		{
			get;
			set;
		}


		/// <summary>
		/// 補足情報（コメント項目）を取得または設定します。
		/// </summary>
		string Comment
		{
			get;
			set;
		}


		/// <summary>
		/// 任意の番地扱い用の刻数を取得または設定します。
		/// </summary>
		int Tick
		{
			get;
			set;
		}


		/// <summary>
		/// 常時値扱いである K, H を表す場合に true を返します。
		/// </summary>
		bool IsConst
		{
			get;
		}


		/// <summary>
		/// 文字列扱いである$を使用しています。
		/// </summary>
		bool IsConstString
		{
			get;
		}


		/// <summary>
		/// この登録情報がワード値をビット値に変換したものであること（K4M0, D0.0, Y$B10 など）を
		/// 示すフラグを取得します。
		/// </summary>
		bool IsWordBit
		{
			get;
		}


		/// <summary>
		/// この登録情報がビット値をワード値に変換したものであること（KnM0 などの一部）を示すフラグを
		/// 取得します。
		/// </summary>
		bool IsBitWord
		{
			get;
		}


		/// <summary>
		/// 局所サイズを表す M8240 ～ M8255 のうちのいずれか局所設定値情報を含む場合に true を返します。
		/// </summary>
		bool IsLocal
		{
			get;
		}


		/// <summary>
		/// V0, Z1 のような修飾子が含まれている場合に true を返します。
		/// </summary>
		bool IsArgument
		{
			get;
		}


		/// <summary>
		/// "\" で置き換えられる文章に含まれるかどうかを示すフラグを取得します。
		/// </summary>
		bool IsEx
		{
			get;
		}


		/// <summary>
		/// "@" で置き換えられる文章に含まれるかどうかを示すフラグを取得します。
		/// </summary>
		bool IsVz
		{
			get;
		}


		/// <summary>
		/// 添え字でこの値が利用されるかどうかを示すフラグを取得します。
		/// </summary>
		bool IsArrayIndex
		{
			get;
		}


		/// <summary>
		/// 上位カウンタかどうかを示すフラグを取得します。
		/// </summary>
		bool IsHighCount
		{
			get;
		}


		/// <summary>
		/// ステップシーケンス命令を使う場合によく使われる、状態遷移の駆動を担うフラグ。これが生成コードに含まれている
		/// かどうかを判定します。
		/// </summary>
		bool IsPulseCount
		{
			get;
		}


		/// <summary>
		/// uart の FULL フラグのことです。送受信中 かつ バッファ上限に引っかかっているかもしれないフラグです。下記も同様。
		/// </summary>
		bool IsUartIsRevingFlag
		{
			get;
		}


		/// <summary>
		/// 設定値情報をワード値符号付き整数型の値に変換して返します。
		/// </summary>
		int GetInt();


		/// <summary>
		/// 設定値情報をワード値符号無し整数型の値に変換して返します。
		/// </summary>
		uint GetUInt();


		/// <summary>
		/// 設定値情報を単精度浮動小数点数型の値に変換して返します。
		/// </summary>
		float GetFloat();


		/// <summary>
		/// 設定値情報を文章型の値に変換して返します。
		/// </summary>
		string GetText();


		/// <summary>
		/// 設定値情報をビットワード２進数型の値に変換して返します。
		/// </summary>
		uint GetBinary();


		/// <summary>
		/// ハードウェアでのカレントアドレスを除いた部分でのＣ言語プログラムソースを返します。
		/// この結果自身をテキストで表示する（ShowName）
		/// </summary>
		string ToCBase();


		/// <summary>
		/// インデックス値までの部分でのＣ言語プログラムソースを返します。
		/// この結果自身をテキストで表示する
		/// </summary>
		string ToCIndex();


		/// <summary>
		/// #Start
		/// #Monitor
		/// インデックス値までの部分でのＣ言語プログラムソースを返します。
		/// ToCIndex メソッドと全く同じ結果を表示しますが、このメソッドはデータ型が float である
		/// 場合に、名前の頭に $ をつけてよいかどうかを区別します。
		/// 
		/// この結果自身をテキストで表示する
		/// </summary>
		string ToCIndexFromBase();


		/// <summary>
		/// #Start
		/// #MultiSimulate
		/// ToCBase を発展させて、WX0, SM8000 のように表示されていても WX0$IsEnabled, M8000$IsEnabled を返します。
		/// 
		/// この情報がデータ型がビット値の値の場合はビットレジスタでの有効扱い値情報を返します。
		/// この値がデータ型がワード値の値の場合はワードレジスタでの有効扱い値情報を返します。
		/// </summary>
		string ToCSimuEnableBase();


		/// <summary>
		/// 情報と情報の差分を表すインスタンスを返します。
		/// 負の数値を表すときは that - this であり、term() に転化します。
		/// 正の数値を表すときは this - that であり、offset() に転化します。
		/// </summary>
		IValStoreDelta GetDelta(IValStore that);

	}
}
