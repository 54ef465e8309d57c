using Draverio.Common.Collection;
using System;
using System.ComponentModel;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// A named, disposable list of initial-value items for one series. Items are reached through
	/// the list interface; Create both builds and appends, so callers should not Add the result
	/// again.
	/// </summary>
	public interface IValInitList : IDisposable, INotifyPropertyChanged, IQList<IValInitItem>
	{

		/// <summary>
		/// このインスタンスの所属系列を取得します。
		/// </summary>
		IValInitSystem Parent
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
		/// 使用中フラグを取得または設定します。
		/// </summary>
		bool IsUsed
		{
			get;
			set;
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
		/// 新しいリスト項目を作成してこのリストに追加します。
		/// </summary>
		IValInitItem Create(IValStore vs);


		/// <summary>
		/// リストが保持するすべての項目を消去します。
		/// </summary>
		void Clear();

	}
}
