using Draverio.Common.Mains.Monitor;
using Draverio.Common.UI;
using System.Collections.Generic;
using System.ComponentModel;


namespace Draverio.Common.Programs.Values
{
	/// <summary>
	/// One trend line in a path list. It can force notices to the monitor viewport, and Data
	/// carries the drawing data for the UI.
	/// </summary>
	public interface IValPathItem : INotifyPropertyChanged, IMonitorViewportElement_ForceNotice
	{

		/// <summary>
		/// このインスタンスの親の ValPathList インスタンスを取得します。
		/// </summary>
		IValPathList Parent
		{
			get;
		}


		/// <summary>
		/// このインスタンスを含む値への推移変換系を取得します。
		/// </summary>
		IValSystem ValSys
		{
			get;
		}


		/// <summary>
		/// このインスタンスの名前を取得または設定します。
		/// </summary>
		string Name
		{
			get;
			set;
		}


		/// <summary>
		/// このインスタンスの名前での登録エラー情報を取得または設定します。
		/// </summary>
		IValError NameError
		{
			get;
			set;
		}


		/// <summary>
		/// このインスタンスが示す値のデータ型を取得または設定します。
		/// </summary>
		IValDataType DataType
		{
			get;
			set;
		}


		/// <summary>
		/// このインスタンスで利用できるデータ型一覧を取得します。
		/// </summary>
		IEnumerable<IValDataType> DataTypes
		{
			get;
		}
		
		
		/// <summary>
		/// UI 用データを取得します。
		/// </summary>
		MQuickTendencyPath Data
		{
			get;
		}


		/// <summary>
		/// このインスタンスが保有する UiData が現在の設定で更新されているかどうかを示すフラグを取得または設定します。
		/// </summary>
		bool IsActive
		{
			// IsActive marks whether Data is up to date with the current settings. CanActive tells
			// whether the item is usable in the current timeline, which is the one after the run.
			get;
			set;
		}


		/// <summary>
		/// 現在のタイムライン（実行後が対象）で有効かどうかを取得します。
		/// </summary>
		bool CanActive
		{
			get;
		}

	}
}
