using System;
using System.ComponentModel;
using Draverio.Common.Collection;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// The project's collection of monitor lists. CreateVirtual adds a list without values taken
	/// from a store.
	/// </summary>
	public interface IValMoniSystem : IQObserveList<IValMoniList>, IDisposable, INotifyPropertyChanged
	{

		/// <summary>
		/// このインスタンスの所属プロジェクトを取得します。
		/// </summary>
		IProject Parent
		{
			get;
		}

		#region ● リスト（IValMoniList）

		/// <summary>
		/// 新しいリストを作成して初期リスト一覧に追加します。
		/// </summary>
		IValMoniList Create();


		/// <summary>
		/// 新しいリストを作成して初期リスト一覧に追加します。
		/// その時に、以下の設定を行います。
		/// 
		/// Name  …   name
		/// </summary>
		/// <param name="name">新しいリストの名前を指定します。</param>
		IValMoniList Create(string name);


		/// <summary>
		/// 新しいリスト（仮想リスト）を作成して初期リスト一覧に追加します。
		/// </summary>
		IValMoniList CreateVirtual();


		/// <summary>
		/// 指定したリストを削除します。
		/// </summary>
		/// <param name="list">削除したいリスト</param>
		void Remove(IValMoniList list);


		#endregion


		/// <summary>
		/// このインスタンスを現在の言語でローカライズします。
		/// </summary>
		void IvLang();

	}
}
