using Draverio.Common.Collection;
using Draverio.Common.Mains.Monitor;
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// The project's trend recorder, which is also a monitor viewport. Recording is bracketed by
	/// Start and End, and StartTime gives the beginning.
	/// </summary>
	public interface IValPathSystem : IQObserveList<IValPathList>, IDisposable, INotifyPropertyChanged, IMonitorViewport
	{

		/// <summary>
		/// このインスタンスの親のプロジェクトインスタンスを取得します。
		/// </summary>
		IProject Parent
		{
			get;
		}

		
		#region ● リスト（IValPathList）

		/// <summary>
		/// 新しいリストを作成してこの一覧の末尾に追加します。
		/// </summary>
		IValPathList Create();


		/// <summary>
		/// 新しいリストを作成してこの一覧の末尾に追加します。
		/// その時に、以下の設定を行います。
		/// 
		/// IValPathList.Name  …  name
		/// </summary>
		/// <param name="name">新しいリストの名前を指定します。</param>
		IValPathList Create(string name);


		/// <summary>
		/// 指定したリストを削除します。
		/// </summary>
		/// <param name="list">削除したいリスト</param>
		void Remove(IValPathList list);


		#endregion


		/// <summary>
		/// このインスタンスを現在の言語でローカライズします。
		/// </summary>
		void IvLang();


		/// <summary>
		/// 開始日時を取得します。
		/// </summary>
		DateTime StartTime
		{
			get;
		}


		/// <summary>
		/// 開始を行います。
		/// </summary>
		void Start();


		/// <summary>
		/// 終了を行います。
		/// </summary>
		void End();


		/// <summary>
		/// 時刻情報項目一覧を取得します。
		/// </summary>
		IEnumerable<IValPathTimeline> Timelines
		{
			get;
		}
		
	}
}
