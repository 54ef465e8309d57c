/*
 * Defines the numeric IDs of the docking panes and builds the default docking layout for each
 * screen mode. DockStatus holds a mode and, on request, builds a fresh MDockTree in which each
 * pane's visibility and the root's inner width depend on that mode. ExtensionDockStatus fixes the
 * mode to Extension and computes its layout file path from the extension's data instead of storing
 * it.
 */
using System.Windows;

using Draverio.Dock;

using Draverio.Extensions.Interfaces;

namespace Draverio.View.Mains.Windows {
	/// <summary>番号定義クラス</summary>
	public abstract class DockDefines {

		/// <summary>
		/// Pane IDs used as DockId on MDockTree nodes; the built-in panes use 0 to 17 and 20 to 24,
		/// and ID_CAPACITY is set to 64.
		/// </summary>
		public const int ID_CENTER = 0;
		public const int ID_PROJTREE = 1;
		public const int ID_ELEMLIST = 2;
		public const int ID_INITLIST = 3;
		public const int ID_MONILIST = 4;
		public const int ID_ERRORLIST = 5;
		public const int ID_BREAKPOINT = 6;
		public const int ID_ARGUMENTS = 7;
		public const int ID_FIND = 8;
		public const int ID_REPLACE = 9;
		public const int ID_CHART = 10;
		public const int ID_OUTPUT = 11;
		public const int ID_SFC = 12;
		public const int ID_HELPTREE = 13;
		public const int ID_COMPARE = 14;
		public const int ID_INTERACTION = 15;
		public const int ID_UDV_TOOLBOX = 16;
		public const int ID_COM_DEBUGGER = 17;
		public const int ID_CODESYS_POUS = 20;
		public const int ID_CODESYS_DEVICES = 21;
		public const int ID_CODESYS_VISUALIZES = 22;
		public const int ID_CODESYS_RESOURCES = 23;
		public const int ID_CODESYS_TOOLBOX = 24;
		// 拡張機能用のウィンドウIDはこれ以降 IExtensionDockUI.DockIDの仕様を見よ

		public const int ID_CAPACITY = 64;

		//--------------------------------------------------------------------------------

	}

	/// <summary>情報の種類、デフォルト画面配置やレイアウトファイルなどの決定簿として引き続き</summary>
	public class DockStatus {
		/// <summary>クラスを初期化する</summary>
		public DockStatus( Enum_DockStatus _e ) {
			// Only the mode is stored; docfile stays null until DocFile is set.
			e = _e;
		}

		private Enum_DockStatus e;
		private string docfile;

		/// <summary>画面の配置を取得する</summary>
		public Enum_DockStatus E { get { return e; } }

		/// <summary>画面の配置を取得する、Extensionのとき使用。</summary>
		virtual public string DocFile { get { return docfile; } set { docfile = value; } }

		//--------------------------------------------------------------------------------

		/// <summary>デフォルトの配置を生成する</summary>
		public MDockTree CreateDefaultTree() {
			// Inner width shrinks by 0.20 per extra side pane: Startup gives 1.00, any other mode
			// 0.80, and Monitor 0.60, because its right-hand monitor list is also shown.
			double m = 1.00d;
			if( e != Enum_DockStatus.Startup ) m -= 0.20d;
			if( e == Enum_DockStatus.Monitor ) m -= 0.20d;
			MDockTree root = new MDockTree( null ) {
				Rect = new Rect( 0d, 0d, 1d, 1d ),
				RectIn = new Rect( 0d, 0d, m, 0.6 ),
				IsVisible = false,
			};

			// The center pane is the only one visible in every mode, and its adorner is collapsed.
			MDockTree item = root.Add( Enum_MDock.Center );
			item.DockId = DockDefines.ID_CENTER;
			item.Rect = new Rect( 0d, 0d, 0.6d, 0.6d );
			item.RectIn = item.Rect;
			item.IsVisible = true;
			item.IsAdornatorCollapsed = true;

			// The bottom group holds ElemList, with InitList, Arguments, ErrorList and Output
			// added as tabs on it; all of them are hidden in Startup mode.
			MDockTree back = root.Add( Enum_MDock.Bottom );
			back.DockId = DockDefines.ID_ELEMLIST;
			back.Rect = new Rect( 0d, 0d, 1.00d, 0.40d );
			back.RectIn = new Rect( 0d, 0d, 0.50d, 0.40d );
			back.IsVisible = e != Enum_DockStatus.Startup;
			MDockTree returnvalue = back.Add( Enum_MDock.Tabbed );
			returnvalue.DockId = DockDefines.ID_INITLIST;
			returnvalue.Rect = new Rect( 0d, 0d, 0.50d, 0.40d );
			returnvalue.RectIn = returnvalue.Rect;
			returnvalue.IsVisible = e != Enum_DockStatus.Startup;
			MDockTree arguments = back.Add( Enum_MDock.Tabbed );
			arguments.DockId = DockDefines.ID_ARGUMENTS;
			arguments.Rect = new Rect( 0d, 0d, 0.50d, 0.40d );
			arguments.RectIn = arguments.Rect;
			arguments.IsVisible = e != Enum_DockStatus.Startup;
			MDockTree error = back.Add( Enum_MDock.Tabbed );
			error.DockId = DockDefines.ID_ERRORLIST;
			error.Rect = new Rect( 0d, 0d, 0.50d, 0.40d );
			error.RectIn = error.Rect;
			error.IsVisible = e != Enum_DockStatus.Startup;
			MDockTree output = back.Add( Enum_MDock.Tabbed );
			output.DockId = DockDefines.ID_OUTPUT;
			output.Rect = new Rect( 0d, 0d, 0.50d, 0.40d );
			output.RectIn = error.Rect;
			output.IsVisible = e != Enum_DockStatus.Startup;
			// The right-hand monitor list is visible only in Monitor mode, which matches the
			// second 0.20 taken off m.
			MDockTree overlay = root.Add( Enum_MDock.Right );
			overlay.DockId = DockDefines.ID_MONILIST;
			overlay.Rect = new Rect( 0d, 0d, 0.20d, 0.80d );
			overlay.RectIn = overlay.Rect;
			overlay.IsVisible = e == Enum_DockStatus.Monitor;
			// The left pane holds the project tree with the SFC pane tabbed inside it, taking the
			// whole area (1 by 1); both are hidden in Startup mode.
			MDockTree left = root.Add( Enum_MDock.Left );
			left.DockId = DockDefines.ID_PROJTREE;
			left.Rect = new Rect( 0d, 0d, 0.20d, 0.80d );
			left.RectIn = left.Rect;
			left.IsVisible = e != Enum_DockStatus.Startup;
			MDockTree projtreetab = left.Add( Enum_MDock.Tabbed );
			projtreetab.DockId = DockDefines.ID_SFC;
			projtreetab.Rect = new Rect( 0d, 0d, 1d, 1d );
			projtreetab.RectIn = new Rect( 0d, 0d, 1d, 1d );
			projtreetab.IsVisible = e != Enum_DockStatus.Startup;
			// Find and Replace are added as floating panes that start hidden; their rectangles use
			// values above 1, unlike the fractional docked rectangles.
			MDockTree window1 = root.Add( Enum_MDock.Floating );
			window1.DockId = DockDefines.ID_FIND;
			window1.Rect = new Rect( 100d, 100d, 300d, 300d );
			window1.RectIn = window1.Rect;
			window1.IsVisible = false;
			MDockTree window2 = root.Add( Enum_MDock.Floating );
			window2.DockId = DockDefines.ID_REPLACE;
			window2.Rect = new Rect( 100d, 100d, 300d, 300d );
			window2.RectIn = window2.Rect;
			window2.IsVisible = false;

			// A new tree is built on each call, so callers may change it freely.
			return root;
		}

		//--------------------------------------------------------------------------------

	}

	/// <summary>拡張機能の画面配置</summary>
	public class ExtensionDockStatus : DockStatus {
		/// <summary>クラスを初期化する</summary>
		public ExtensionDockStatus( IExtensionPreloadInfo _preloadinfo, IExtensionDockLayout _extdocklayout ) : base( Enum_DockStatus.Extension ) {
			preloadinfo = _preloadinfo;
			extdocklayout = _extdocklayout;
		}

		/// <summary>
		/// DocFile ignores assignment and joins preloadinfo.FilePath with extdocklayout.FileName on
		/// each read, so both must be non-null before it is read.
		/// </summary>
		private IExtensionPreloadInfo preloadinfo;
		private IExtensionDockLayout extdocklayout;

		/// <summary>拡張機能情報を取得する</summary>
		public IExtensionPreloadInfo PreloadInfo { get { return preloadinfo; } }

		/// <summary>フォルダの配置情報取得する</summary>
		public IExtensionDockLayout ExtDockLayout { get { return extdocklayout; } }

		//--------------------------------------------------------------------------------

		/// <summary>画面の配置を取得する、Extensionのとき使用。</summary>
		override public string DocFile { get { return System.IO.Path.Combine( preloadinfo.FilePath, extdocklayout.FileName ); } set { } }

		//--------------------------------------------------------------------------------

	}

}
