using System.Collections.Generic;
using Draverio.Common.Collection;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// The project-level series of initial lists. It also holds the program load entries, which
	/// CreatePlcLoad adds to PlcLoads.
	/// </summary>
	public interface IValInitSystem : IQObserveList<IValInitList>
	{

		/// <summary>
		/// このインスタンスの所属プロジェクトを取得します。
		/// </summary>
		IProject Parent
		{
			get;
		}


		#region ● リスト（IValInitList）

		/// <summary>
		/// 系列内の回路プログラムロードの一覧を取得します。
		/// </summary>
		IList<IValInitPlcLoad> PlcLoads
		{
			get;
		}


		/// <summary>
		/// 新しいリストを作成して初期リスト一覧に追加します。
		/// </summary>
		IValInitList Create();


		/// <summary>
		/// 新しいリストを作成して初期リスト一覧に追加します。
		/// その時に、以下の設定を行います。
		/// 
		/// Name  …   name
		/// </summary>
		/// <param name="name">新しいリストの名前を指定します。</param>
		IValInitList Create(string name);


		/// <summary>
		/// 新しい回路プログラムロードを作成して追加します。
		/// </summary>
		IValInitPlcLoad CreatePlcLoad();


		/// <summary>
		/// 指定したリストを削除します。
		/// </summary>
		/// <param name="list">削除したいリスト</param>
		void Remove(IValInitList list);


		#endregion


		/// <summary>
		/// このインスタンスを現在の言語でローカライズします。
		/// </summary>
		void IvLang();

	}
}
