/*
 * Declares a ladder part type as a list of value types, one ILadValType per argument slot. It also
 * carries what is needed to draw, name, document and compile the part: outline and shape, separate
 * C variable descriptions for simulation (CTypeSimu) and final builds (CTypeFinal), range rules
 * and default-argument rules. Its Get methods each return an ILadUnitType. GetReal resolves a key
 * string, GetAnnounce works from an argument count and GetAnothor from an argument id and a
 * variant id. GetEx builds the element for a given parent ILadUnit.
 */
using Enum_ILadUnitType = Draverio.Common.Programs.Ladders.Enum_ILadUnitType;

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;
using Draverio.Common.Compile;

using Draverio.Common.Programs.FBDs;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>梯形回路部品の生成規範</summary>
	public interface ILadUnitType
		: IQList<ILadValType>

	{
		/// <summary>
		/// Unlike the read-only flags below, this flag has a setter, and the interface sets no rule
		/// on when it changes.
		/// </summary>
		bool IsUsed{ get; set; }
		/// <summary>列挙子である。</summary>
		Enum_ILadUnitType E { get; }
		/// <summary>外形説明書</summary>
		ILadUnitOutline Outline { get; set; }
		/// <summary>外形図形状説明書</summary>
		ILadUnitShape Shape { get; set; }
		/// <summary>パラメータフォーマット列挙</summary>
		Enum_ILadUnitParamsLayout ParamsLayout { get; }
		/// <summary>シミュレート用Ｃ変数情報</summary>
		ILadUnitCType CTypeSimu { get; set; }
		/// <summary>実機コンパイル用Ｃ変数情報</summary>
		ILadUnitCType CTypeFinal { get; set; }
		/// <summary>正式名称</summary>
		string Name{ get; set; }
		/// <summary>旧型名</summary>
		string OName{ get; set; }
		/// <summary>簡易説明</summary>
		string Description { get; set; }
		/// <summary>詳細説明</summary>
		string Detail{ get; set; }
		/// <summary>既定幅</summary>
		int DefaultWidth{ get; set; }
		/// <summary>既定高さ</summary>
		int DefaultHeight{ get; set; }
		/// <summary>給電元である。</summary>
		bool IsLabel{ get; }
		/// <summary>MODBUS抽象機器である。</summary>
		bool IsModbusVirtual{ get; }
		/// <summary>立ち上がりエッジ相当処理が定義されているか否か</summary>
		bool CanRisingEdge{ get; }
		/// <summary>キーＩＤ</summary>
		int KeyId{ get; }
		/// <summary>ＥＡ数</summary>
		int CountEA{ get; }
		/// <summary>ＥＡアクセス</summary>
		ILadEAType GetEA(int id);
		/// <summary>ＳＴＬワンライナー説明書基底型</summary>
		Programs.STLs.IStlUnitType StlType { get; }
		/// <summary>ＦＢＤ字環説明書基底型</summary>
		IFbdUnitType FbdType { get; }
		/// <summary>
		/// Read-only and held on the type itself, whereas GetEx produces a separate element for
		/// each parent unit.
		/// </summary>
		ILadExView ExView{ get; }
		/// <summary>ヘルプドキュメントＵＲＬ</summary>
		string HelpUrl { get; }
		/// <summary>引数値域導出測量条件のイテレータ探知子に合致するもののイテレータを得る。</summary>
		IEnumerable<ILadValRangeInfo> Ranges { get; }
		/// <summary>引数既定値生成規則のリスト</summary>
		IList<ILadUnitDefaultArgument> DefArgs { get; }
		/// <summary>文字を受け付けるか否か</summary>
		/// <param name="name">列挙指定結合文字列又はエイリアス</param>
		bool AcceptName(string name);
		/// <summary>列挙指定結合文字列から実働変分を得る。</summary>
		ILadUnitType GetReal(string keyarg);
		/// <summary>有限可変引数領域のサイズから汎引数変分を得る。</summary>
		ILadUnitType GetAnnounce(int argcount);
		/// <summary>同型変分を取得する。</summary>
		ILadUnitType GetAnothor(int argid, int anoid);
		/// <summary>引数の組と付加情報から対応回路素子を生成する。</summary>
		ILadEx GetEx(ILadUnit parent);
		/// <summary>関数群の自由引数変数を使用できるか否か</summary>
		bool CanUseParamsFunc();
		/// <summary>構造化テキスト回路言語に現れ得るか否か</summary>
		bool CanUseInST();
	}
}
