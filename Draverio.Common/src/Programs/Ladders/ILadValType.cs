/*
 * Declares the type of one argument slot of a ladder part. It is a list of the ILadVal cells that
 * use it, with read and write permissions and its data type Dat. Two GetError overloads check
 * either a described value (IValInfo) or an actual cell. The two sub-interfaces below each add an
 * Arg link.
 */
using Enum_ILadValType = Draverio.Common.Programs.Ladders.Enum_ILadValType;
using Enum_ILadValTypeEx = Draverio.Common.Programs.Ladders.Enum_ILadValTypeEx;

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.UI;
using Draverio.Common.Collection;

using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Values;
using System;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>値変分への取扱説明書</summary>
	public interface ILadValType
		: IQList<ILadVal>, IDisposable

	{
		/// <summary>変分情報の列挙子である。</summary>
		Enum_ILadValType E { get; }
		/// <summary>関連情報の列挙子である。各変分へのMODBUS抽象機器接頭辞を決定する。</summary>
		Enum_ILadValTypeEx Ex { get; set; }
		/// <summary>変分の名称</summary>
		string Name{ get; set; }
		/// <summary>変分の正式名称</summary>
		string FullName{ get; set; }
		/// <summary>説明書項目</summary>
		string Description { get; set; }
		/// <summary>読み取りを許可するか否か</summary>
		bool CanRead{ get; set; }
		/// <summary>書き込みを許可するか否か</summary>
		bool CanWrite{ get; set; }
		/// <summary>連なる変分の個数</summary>
		int AnothorCount { get; }
		/// <summary>対象表展開説明書索引</summary>
		int LadViewIndex{ get; set; }
		/// <summary>回路図頭出し領域に配置するのが適正か否か</summary>
		bool IsPlaceTop { get; }
		/// <summary>空白の存在を許容するか否か</summary>
		bool AllowNull { get; }
		/// <summary>処理型式説明書</summary>
		IValDataType Dat{ get; set; }
		/// <summary>回路素子のイテレータ</summary>
		IEnumerable<ILadVal> Instances { get; }

		/// <summary>見本表示要素を生成して、登録エラーの種類を判定する。</summary>
		Values.IValError GetError(Values.IValInfo vi);
		/// <summary>実体となる回路素子を指定して、登録エラーの種類を判定する。</summary>
		Values.IValError GetError(ILadVal val);
	}
	/// <summary>
	/// Argument slot linked to a ladder's ILadArgVal.
	/// </summary>
	public interface ILadValTypeToLadArg
		: ILadValType , IQList<ILadVal>, IDisposable
	{
		ILadArgVal Arg { get; }
	}
	/// <summary>
	/// Same shape, but Arg points to a library ladder argument.
	/// </summary>
	public interface ILadValTypeToLibLadArg
		: ILadValType, IQList<ILadVal>, IDisposable
	{
		Libraries.Ladders.ILibLadArg Arg { get; }
	}
}
