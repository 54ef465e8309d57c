using Draverio.Common.Collection;
using System;
using System.Collections.Specialized;
using System.ComponentModel;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// A named list of trend items. Changes to item IsActive flags are reported separately through
	/// ActivesChanged.
	/// </summary>
	public interface IValPathList : IDisposable, INotifyPropertyChanged, IQObserveList<IValPathItem>
	{
		/// <summary>
		/// このインスタンスの親の ValPathSystem インスタンスを取得します。
		/// </summary>
		IValPathSystem Parent
		{
			get;
		}


		/// <summary>
		/// 値への推移変換系を取得します。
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
		/// 起動時刻を空フラグとして、新しいリスト項目を追加します。
		/// </summary>
		void Create(IValStore vs);


		/// <summary>
		/// アイテムをこのインスタンスの末尾に加えます。
		/// </summary>
		void Add(IValPathItem item);


		/// <summary>
		/// アイテムをこのインスタンスの指定した位置に挿入します。
		/// </summary>
		/// <param name="item">加えたいアイテム</param>
		/// <param name="id">挿入したい場所の添字を示す整数</param>
		void Insert(int id, IValPathItem item);


		/// <summary>
		/// アイテムをこのインスタンスから取り出します。
		/// Clear を呼ぶのでとっても重いです！
		/// </summary>
		bool Remove(IValPathItem item);


		/// <summary>
		/// リストが保持するすべての項目を消去します。
		/// </summary>
		void Clear();


		/// <summary>
		/// IsActive フラグを立てた ValPathItem 要素に対して Uix の塗り直しを要求します。
		/// </summary>
		void RebrushActiveItems();


		/// <summary>
		/// IsActive フラグを立てた ValPathItem 要素に対して Uix の塗り直しを要求します。
		/// Timeline が UICore にセットされて描画が行われているタイミングで実行することもできます。
		/// </summary>
		void RebrushActiveItems(IValPathTimeline timeline);


		/// <summary>
		/// ValPathItem.IsActive の変更が行われました。
		/// </summary>
		event NotifyCollectionChangedEventHandler ActivesChanged;
	}
}
