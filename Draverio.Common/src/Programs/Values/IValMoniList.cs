using Draverio.Common.Collection;
using System;
using System.ComponentModel;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// A named monitor list whose items are observable. IsListObserved selects whether the list is
	/// watched and drawn as a waveform.
	/// </summary>
	public interface IValMoniList : IDisposable, INotifyPropertyChanged, IQObserveList<IValMoniItem>
	{

		/// <summary>
		/// このインスタンスの所属系列を取得します。
		/// </summary>
		IValMoniSystem Parent
		{
			get;
		}


		/// <summary>
		/// 値変換系を取得します。
		/// </summary>
		IValSystem ValSys
		{
			get;
		}


		/// <summary>
		/// リストの名前を取得または設定します。
		/// </summary>
		string Name
		{
			get;
			set;
		}


		/// <summary>
		/// リストに対する注釈を取得または設定します。
		/// </summary>
		string Comment
		{
			get;
			set;
		}


		/// <summary>
		/// リストを観測して波形表示するかどうかを示すフラグを取得または設定します。
		/// </summary>
		bool IsListObserved
		{
			get;
			set;
		}


		/// <summary>
		/// 新しいリスト項目を作成してこのリストの末尾に追加します。
		/// 追加された設定値情報は、引数 vs を元に作られます。
		/// </summary>
		IValMoniItem Create(IValStore vs);


		/// <summary>
		/// 新しい仮想リスト項目を作成してこのリストの末尾に追加します。
		/// 追加された設定値情報は、0番地 ワード[D] または 空行 です。
		/// </summary>
		IValMoniItem CreateVirtual();


		/// <summary>
		/// リストが保持するすべての項目を消去します。
		/// </summary>
		void Clear();
		
	}
}
