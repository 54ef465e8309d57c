/*
 * Declares a display project that is either being edited or running, according to Status, and is
 * shown either locally or full screen at FullScreenSize. It owns lists of screens, windows,
 * histories and alerts, each with its own collection-changed event. It also exposes image, text
 * and XAML resources, previous templates, a virtual ladder network and an execution core. The
 * project and its templates load and save through file names, the icon loads from a directory
 * string, and ForEachObject and ForEachValue visit objects and values across the project or for a
 * given screen.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UDVs.Alerts;
using Draverio.Common.UDVs.Commands;
using Draverio.Common.UDVs.Executes;
using Draverio.Common.UDVs.Histories;
using Draverio.Common.UDVs.Objects;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media.Imaging;


namespace Draverio.Common.UDVs
{
	/// <summary>
	/// Editing is zero, so an unset status means editing.
	/// </summary>
	public enum Enum_UDVProjectStatus
    {
		Editing = 0,
		Running,
    }

	/// <summary>
	/// Local is zero, so a default show status is the local view rather than full screen.
	/// </summary>
	public enum Enum_UDVShowStatus
    {
		Local = 0,
		FullScreen,
    }

	public interface IUDVProject : IDisposable, INotifyPropertyChanged
	{

		/// <summary>
		/// テキスト参照時に表示される名前を取得または設定します。
		/// </summary>
		string Name
		{
			get;
			set;
		}


		/// <summary>
		/// テキスト参照時に表示されるコメントを取得または設定します。
		/// </summary>
		string Comment
		{
			get;
			set;
		}


		/// <summary>
		/// 画像参照時に表示されるアイコンを取得または設定します。
		/// </summary>
		BitmapSource Icon
		{
			get;
			set;
		}


		/// <summary>
		/// アイコンに付与するソース文章を取得または設定します。
		/// </summary>
		string IconUrl
		{
			get;
			set;
		}


		/// <summary>
		/// 構築ファイルが独立ファイルであり、入力先の GX_IO.net から見て書出し入力禁止。
		/// 規定文章変換も禁止。
		/// </summary>
		bool Independent
		{
			get;
			set;
		}


		Enum_UDVProjectStatus Status
		{
			get;
			set;
		}


		Enum_UDVShowStatus ShowStatus
        {
			get;
			set;
        }


		Size FullScreenSize
		{
			get;
			set;
		}


		IList<IUDVScreen> Screens
		{
			get;
		}


		IList<IUDVWindow> Windows
		{
			get;
		}


		IList<IUDVHistory> Histories
		{
			get;
		}


		IList<IUDVAlertBase> Alerts
		{
			get;
		}


		IUDVImageResources ImageResources
		{
			get;
		}


		IUDVTextResources TextResources
		{
			get;
		}


		IUDVXamlResources XamlResources
		{
			get;
		}


		IDictionary<string, IUDVObject> PreviousTemplates
		{
			get;
		}


		ILadNet VirtualNetwork
		{
			get;
		}


		IUDVExecutionCore Execution
		{
			get;
		}


		void LoadTemplates(string filename);


		void SaveTemplates(string filename);


		void Load(string filename);


		void Save(string filename);


		/// <summary>
		/// SaveIcon reports its outcome as a bool, while the other load and save calls return
		/// nothing.
		/// </summary>
		bool SaveIcon(string iconfile);


		void LoadIconFromUrl(string sr3dir);


		void ForEachObject(Action<IUDVObject> action);


		void ForEachValue(Action<IUDVValue> value);


		/// <summary>
		/// These overloads add a screen argument to the same object and value callbacks.
		/// </summary>
		void ForEachObject(IUDVScreen screen, Action<IUDVObject> action);


		void ForEachValue(IUDVScreen screen, Action<IUDVValue> value);


		event NotifyCollectionChangedEventHandler ScreensChanged;


		event NotifyCollectionChangedEventHandler WindowsChanged;


		event NotifyCollectionChangedEventHandler HistoriesChanged;


		event NotifyCollectionChangedEventHandler AlertsChanged;


	}
}
