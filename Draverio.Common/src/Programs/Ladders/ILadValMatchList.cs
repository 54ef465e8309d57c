using System;

using Draverio.Common.Collection;
using Draverio.Common.Programs.Values;

namespace Draverio.Common.Programs.Ladders
{
	/// <summary>文字列照合リスト</summary>
	public interface ILadValMatchList
		: IQList<IValInputKey>, IDisposable
	{
		/// <summary>機械語情報世界</summary>
		IValSystem ValSys { get; }
		/// <summary>取扱説明書</summary>
		ILadValType ValType { get; }
		/// <summary>入力された文字列を指定する。引数変分の入力書類のcell要素以外ではおそらく登録されない。</summary>
		string InputText { get; set; }
	}
}
