/*
 * Acts as one tab of the value-element editor, backed either by the element system (Base and
 * System tabs) or by one user list, and exposes the items to show according to the tab kind and
 * the current filter object. Changing Filter or ExcelView first calls ApplyBack, then saves the
 * grid's visible rectangle under the old filter, swaps the value, raises PropertyChanged and
 * restores the rectangle remembered for the new filter. The Create overloads pick the list a new
 * item belongs to from the tab kind and filter, store it in the user list or in the system's
 * All.NewItems, and call MC.Pro?.NoticeModify. ShowUsed and ShowCommented also write static flags
 * on ValSystemList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;
using Draverio.Common.Properties;
using static Draverio.Common.App;
using Draverio.Common.Collection;
using Draverio.Common.Maths;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.UI;
using Draverio.Common.Mains;
using Draverio.Common.Mains.ValLists;
using Draverio.Common.Mains.ValLists.ValElems;

using Draverio.Core.Programs.Values;

namespace Draverio.View.Mains.ValLists.ValElems
{
	/// <summary>
	/// クラスのタブアイテム
	/// </summary>
	public class ValElemTabItem : IValElemTabItem , INotifyPropertyChanged , IDisposable , IMVirtualTabItem {

		/// <summary>
		/// Eベース、S標準、U追加
		/// </summary>
		private Enum_ValElemTabItem e;

		/// <summary>
		/// クラスシステム
		/// </summary>
		private IValElemSystem system;
		/// <summary>
		/// クラスの実体となるオブジェクト。
		/// </summary>
		private IValElemList oldlist;

		/// <summary>
		/// Eがベースの時のフィルタ。
		/// null なら全て表示。
		/// </summary>
		private object filter;

		/// <summary>
		/// 使用済みなら表示
		/// </summary>
		private bool showused;
		/// <summary>
		/// コメントがあるものは表示
		/// </summary>
		private bool showcommented;

		/// <summary>
		/// ColumnSetXmlFile に応じた列になったデータグリッド
		/// </summary>
		private ValElemExcel excelview;

		/// <summary>
		/// フィルタをかける前の、前回ビューの位置
		/// </summary>
		private IntRect? lastoffset = null;
		/// <summary>
		/// フィルタをかけた後の、前回ビューの位置
		/// </summary>
		private Dictionary<object ,IntRect> filterlastoffsets = new Dictionary<object ,IntRect >();

		/// <summary>
		/// 生成
		/// </summary>
		public ValElemTabItem(Enum_ValElemTabItem _e , IValElemSystem _system) {
			this.e = _e;
			this.system = _system;
			this.oldlist = null;
			// The filter defaults to the first entry of this kind's filter list, a
			// ValElemAllFilter in each static list below; going through the property runs
			// _SetFilter, so ApplyBack runs with filter still null, and the offset save and load
			// return at once because ExcelView is null.
			this.Filter = this.FilterList.Cast<object>().FirstOrDefault( );
		}
		/// <summary>
		/// 生成
		/// </summary>
		public ValElemTabItem(Enum_ValElemTabItem _e , IValElemList _oldlist) {
			this.e = _e;
			// The system is taken from the list's Parent, so a null list leaves system null as
			// well.
			this.system = _oldlist?.Parent;
			this.oldlist = _oldlist;
			this.Filter = this.FilterList.Cast<object>().FirstOrDefault( );
		}

		#region IValElemTabItem

		/// <summary>
		/// 消去
		/// </summary>
		public void Dispose() {
			// Only the two references are dropped; filter, saved offsets, ExcelView and event
			// subscribers are kept.
			this.system = null;
			this.oldlist = null;
		}
		/// <summary>
		/// 表記
		/// </summary>
		public override string ToString() {
			switch( e ) {
			case Enum_ValElemTabItem.Base:
				return Resources.ValElemTab_Base;
			case Enum_ValElemTabItem.System:
				return Resources.ValElemTab_System;
			case Enum_ValElemTabItem.User:
				// User tabs are captioned with their own list's name, or null when there is no
				// list.
				return oldlist?.Name;
			default:
				return base.ToString( );
			}
		}

		/// <summary>
		/// ベースor標準or追加
		/// </summary>
		public Enum_ValElemTabItem E {
			get {
				return this.e;
			}
		}

		/// <summary>
		/// クラスシステム
		/// </summary>
		public IValElemSystem System {
			get {
				return this.system;
			}
		}
		/// <summary>
		/// クラスの実体
		/// </summary>
		public IValElemList OldList {
			get {
				return this.oldlist;
			}
		}

		/// <summary>
		/// Returns one of three static lists shared by every instance; an unrecognised kind falls
		/// back to the Base list.
		/// </summary>
		public IList FilterList {
			get {
				switch( e ) {
				case Enum_ValElemTabItem.Base:
					return ValElemTabItem._FilterList;
				case Enum_ValElemTabItem.System:
					return ValElemTabItem._FilterList_System;
				case Enum_ValElemTabItem.User:
					return ValElemTabItem._FilterList_User;
					
				default:
					return ValElemTabItem._FilterList;
				}
			}
		}
		/// <summary>
		/// 表示スタイル
		/// </summary>
		public object Filter {
			get {
				return filter;
			}
			set {
				_SetFilter( value );
			}
		}
		/// <summary>
		/// 使用済みなら表示
		/// </summary>
		public bool ShowUsed {
			get {
				return showused;
			}
			set {
				_SetShowUsed( value );
			}
		}
		/// <summary>
		/// コメントがあるものは表示
		/// </summary>
		public bool ShowCommented {
			get {
				return showcommented;
			}
			set {
				_SetShowCommented( value );
			}
		}
		/// <summary>
		/// UIコントロール
		/// </summary>
		public ValElemExcel ExcelView {
			get {
				return excelview;
			}
			set {
				_SetExcelView( value );
			}
		}

		/// <summary>
		/// 表示している実績
		/// </summary>
		public IValElemList RealList {
			get {
				// The filter only changes the result for Base tabs: a base filter selects
				// system.GetBase of its Bas, while any other filter, including null or
				// ValElemAllFilter, selects system.All. User tabs return oldlist and System tabs
				// system.Sys whatever the filter.
				if( filter is ValElemBaseFilter ) {
					IValBaseType basefilter = ( (ValElemBaseFilter)filter ).Bas;
					if( e == Enum_ValElemTabItem.Base ) {
						return system.GetBase( basefilter );
					}
					if( e == Enum_ValElemTabItem.User ) {
						return oldlist;
					}
					if( e == Enum_ValElemTabItem.System ) {
						return system.Sys;
					}
				}
				else {
					if( e == Enum_ValElemTabItem.Base ) {
						return system.All;
					}
					if( e == Enum_ValElemTabItem.User ) {
						return oldlist;
					}
					if( e == Enum_ValElemTabItem.System ) {
						return system.Sys;
					}
				}

				return null;
			}
		}
		/// <summary>
		/// 表示しているリスト
		/// </summary>
		public IList<IValElemItem> List {
			get {
				IValElemList list = RealList;
				if( list == null ) {
					return new IValElemItem[0];
				}
				// On a System tab backed by ValElemList_System, the D and M base filters and the
				// all filter return that list's matching item collection directly; other base
				// types, other tab kinds and other lists fall through to the wrapper at the end.
				if( filter is ValElemBaseFilter ) {
					IValBaseType basefilter = ( (ValElemBaseFilter)filter ).Bas;
					if( e == Enum_ValElemTabItem.System ) {
						if( list is ValElemList_System ) {
							ValElemList_System v = (ValElemList_System)list;

							if( basefilter.E == Enum_IValBaseType.D ) {
								// With showused set, items whose Info is null or whose LadVals is
								// empty are dropped, and the result is a new List, so adding to or
								// removing from it does not change v.ItemsD.
								if( showused ) {
									return v.ItemsD.Where( _item => _item.Info != null && _item.Info.LadVals.Count( ) > 0 ).ToList( );
								}
								return v.ItemsD;
							}
							if( basefilter.E == Enum_IValBaseType.M ) {
								if( showused ) {
									return v.ItemsM.Where( _item => _item.Info != null && _item.Info.LadVals.Count( ) > 0 ).ToList( );
								}
								return v.ItemsM;
							}
						}
					}
				}
				else if( filter is ValElemAllFilter ) {
					if( e == Enum_ValElemTabItem.System ) {
						if( list is ValElemList_System ) {
							ValElemList_System v = (ValElemList_System)list;

							if( showused ) {
								return v.Items.Where( _item => _item.Info != null && _item.Info.LadVals.Count( ) > 0 ).ToList( );
							}
							return v.Items;
						}
					}
				}

				// Every remaining case wraps the real list in a new QListFace, so each read of
				// List builds a fresh wrapper.
				return new QListFace<IValElemItem>( list );
			}
		}

		/// <summary>
		/// 自動改行する？
		/// </summary>
		public bool AutoNewline {
			get {
				// Only the System tab turns off automatic newlines.
				return e != Enum_ValElemTabItem.System;
			}
		}

		/// <summary>
		/// 自身に入る？
		/// </summary>
		public bool Assert( UIElement ue ) {
			// Only ValElemExcel controls are accepted into this tab.
			if( !( ue is ValElemExcel ) ) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 表示スタイルを変更する
		/// </summary>
		protected void _SetFilter( object value ) {
			// ApplyBack and SaveFilterOffset must run while filter still holds the old value, so
			// the rectangle is stored under the filter being left; LoadFilterOffset runs after
			// subscribers have been told that List changed.
			ApplyBack( );
			SaveFilterOffset( );
			filter = value;
			IvProp( nameof( Filter ) );
			IvProp( nameof( List ) );
			LoadFilterOffset( );
		}
		/// <summary>
		/// 使用済みなら表示
		/// </summary>
		protected void _SetShowUsed( bool value ) {
			this.showused = value;
			// The flag is also written to a static property of ValSystemList, so it is shared
			// beyond this tab.
			ValSystemList.ShowUsedOnly = value;
			IvProp( nameof( ShowUsed ) );
			IvProp( nameof( List ) );
		}
		/// <summary>
		/// コメントがあるものは表示
		/// </summary>
		protected void _SetShowCommented( bool value ) {
			this.showcommented = value;
			ValSystemList.ShowCommentedOnly = value;
			IvProp( nameof( ShowCommented ) );
			IvProp( nameof( List ) );
		}
		/// <summary>
		/// UIコントロール
		/// </summary>
		protected void _SetExcelView( ValElemExcel value ) {
			// Same save and restore around the swap: the rectangle is read from the old ExcelView
			// and applied to the new one, if one was saved for the current filter.
			ApplyBack( );
			SaveFilterOffset( );
			excelview = value;
			IvProp( nameof( ExcelView ) );
			LoadFilterOffset( );
		}

		/// <summary>
		/// フィルタをかける前に、オフセットを保存する
		/// </summary>
		protected void SaveFilterOffset() {
			if( ExcelView == null ) {
				return;
			}

			// Each non-null filter object has its own remembered rectangle in filterlastoffsets; a
			// null filter uses the single lastoffset field instead.
			if( filter != null ) {
				IntRect lastoffset = ExcelView.UI_DataGrid.GetVisibleRect( );
				if( filterlastoffsets.ContainsKey( filter ) == false ) {
					filterlastoffsets.Add( filter , lastoffset );
				}
				else {
					filterlastoffsets[ filter ] = lastoffset;
				}
			}
			else {
				IntRect lastoffset = ExcelView.UI_DataGrid.GetVisibleRect( );
				this.lastoffset = lastoffset;
			}
		}
		/// <summary>
		/// フィルタをかけた後に、オフセットを復元する
		/// </summary>
		protected void LoadFilterOffset() {
			if( ExcelView == null ) {
				return;
			}

			if( filter != null ) {
				IntRect offset = new IntRect( );
				// A filter that was never saved leaves the grid where it is.
				if( filterlastoffsets.TryGetValue( filter , out offset ) == false ) {
					return;
				}

				ExcelView.UI_DataGrid.SetLeftTop( offset.X , offset.Y );
			}
			else {
				if( this.lastoffset.HasValue ) {
					IntRect offset = this.lastoffset.Value;
					ExcelView.UI_DataGrid.SetLeftTop( offset.X , offset.Y );
				}
			}
		}
		#endregion


		#region IValElem

		/// <summary>
		/// 作成
		/// </summary>
		public object Create( string propname , string value ) {
			// The new item's parent list is oldlist by default, but a Base tab uses the filtered
			// base list or system.All, matching what RealList picks for Base tabs.
			IValElemList list = oldlist;
			if( e == Enum_ValElemTabItem.Base ) {
				if( filter is ValElemBaseFilter ) {
					list = system.GetBase( ( (ValElemBaseFilter)filter ).Bas );
				}
				else {
					list = system.All;
				}
			}

			ValElemItem item = new ValElemItem( list );
			if( e == Enum_ValElemTabItem.User ) {
				// Items made in a User tab are marked not new; the other tabs keep ValElemItem's
				// default.
				item.IsNew = false;
			}

			// propname is compared with the localised column header resources, and only the
			// matching property is set; for example a header equal to ValElemExcel_Label sets
			// Label, and an unknown name leaves a blank item.
			if( propname.Equals( Resources.ValElemExcel_Address ) ) {
				item.Address = value;
			}
			if( propname.Equals( Resources.ValElemExcel_Label ) ) {
				item.Label = value;
			}
			if( propname.Equals( Resources.ValElemExcel_Comment ) ) {
				item.Comment = value;
			}

			// A user list gets the item appended to Items; a Base tab adds it to the system's
			// All.NewItems even when a base filter chose another list as its parent. On a System
			// tab neither branch runs, so the item is only returned, though NoticeModify still
			// fires.
			if( oldlist is ValElemList_User ) {
				( (ValElemList_User)oldlist ).Items.Add( item );
				IvProp( nameof( List ) );
			}
			else if( e == Enum_ValElemTabItem.Base ) {
				( (ValElemSystem)system ).All.NewItems.Add( item );
				IvProp( nameof( List ) );
			}
			MC.Pro?.NoticeModify( );
			return item;
		}
		/// <summary>
		/// クラスを新規で作成
		/// </summary>
		public object Create( IValStore store ) {
			IValElemList list = oldlist;
			if( e == Enum_ValElemTabItem.Base ) {
				if( filter is ValElemBaseFilter ) {
					list = system.GetBase( ( (ValElemBaseFilter)filter ).Bas );
				}
				else {
					list = system.All;
				}
			}

			ValElemItem item = new ValElemItem( list );
			if( e == Enum_ValElemTabItem.User ) {
				item.IsNew = false;
			}
			// Only the store's address is copied into the new item.
			item.Address = store.Address;

			if( oldlist is ValElemList_User ) {
				( (ValElemList_User)oldlist ).Items.Add( item );
				IvProp( nameof( List ) );
			}
			else if( e == Enum_ValElemTabItem.Base ) {
				( (ValElemSystem)system ).All.NewItems.Add( item );
				IvProp( nameof( List ) );
			}
			MC.Pro?.NoticeModify( );
			return item;
		}
		/// <summary>
		/// クラスを新規で作成
		/// </summary>
		public IList<object> Create( IEnumerable<IValStore> stores ) {
			IValElemList list = oldlist;
			if( e == Enum_ValElemTabItem.Base ) {
				if( filter is ValElemBaseFilter ) {
					list = system.GetBase( ( (ValElemBaseFilter)filter ).Bas );
				}
				else {
					list = system.All;
				}
			}

			// ToList builds every item before any is stored, so one List notification covers the
			// whole batch.
			List<ValElemItem> items = stores.Select( _store => {
				ValElemItem item = new ValElemItem( list );
				if( e == Enum_ValElemTabItem.User ) {
					item.IsNew = false;
				}
				item.Address = _store.Address;
				return item;
			} ).ToList( );

			if( oldlist is ValElemList_User ) {
				ValElemList_User userlist = (ValElemList_User)oldlist;
				foreach( ValElemItem item in items ) {
					userlist.Items.Add( item );
				}
				IvProp( nameof( List ) );
			}
			else if( e == Enum_ValElemTabItem.Base ) {
				ValElemSystem userlist = (ValElemSystem)system;
				foreach( ValElemItem item in items ) {
					userlist.All.NewItems.Add( item );
				}
				IvProp( nameof( List ) );
			}
			MC.Pro?.NoticeModify( );
			return items.Cast<object>( ).ToList( );
		}

		/// <summary>
		/// 挿入
		/// </summary>
		public void InsertAt( int id ) {
			// Only user lists accept an insert, and id must lie in 0 to Count minus one; with 3
			// items, id 3 does nothing. NoticeModify fires even when nothing was inserted.
			if( oldlist is ValElemList_User ) {
				ValElemList_User userlist = (ValElemList_User)oldlist;

				if( id < 0 ) {
					return;
				}
				if( id >= userlist.Items.Count( ) ) {
					return;
				}

				ValElemItem item = new ValElemItem( userlist );
				item.IsNew = false;
				userlist.Items.Insert( id , item );
				IvProp( nameof( List ) );
			}
			MC.Pro?.NoticeModify( );
		}
		/// <summary>
		/// 取り消し
		/// </summary>
		public void Remove( IEnumerable<IValElemItem> items ) {
			// A null sequence returns before NoticeModify; on non-user lists the items are ignored
			// but the change is still announced.
			if( items == null ) {
				return;
			}
			if( oldlist is ValElemList_User ) {
				ValElemList_User userlist = (ValElemList_User)oldlist;

				foreach( IValElemItem item in items ) {
					userlist.Items.Remove( item );
				}
				IvProp( nameof( List ) );
			}

			MC.Pro?.NoticeModify( );
		}
		/// <summary>
		/// 前にあった項目を削除
		/// </summary>
		public void ApplyBack() {
			// Because RealList reads the current filter, this acts on the list of that filter, and
			// only All and Base lists have an ApplyBack to forward to.
			IValElemList list = this.RealList;
			if( list is ValElemList_All ) {
				( (ValElemList_All)list ).ApplyBack( );
			}
			if( list is ValElemList_Base ) {
				( (ValElemList_Base)list ).ApplyBack( );
			}
			MC.Pro?.NoticeModify( );
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update() {
			// Raising List makes bindings read it again, and List is recomputed on every read.
			IvProp( nameof( List ) );
		}

		/// <summary>
		/// 表示位置まで移動
		/// </summary>
		public void ScrollIntoView( object itemobj ) {
			IValElemItem item = itemobj as IValElemItem;
			IList<IValElemItem> list = this.List;
			if( item == null ) {
				return;
			}
			if( list == null ) {
				return;
			}

			// The index is looked up in List as currently filtered, so it matches the grid row; an
			// item hidden by ShowUsed or not in the list gives -1 and nothing scrolls.
			int id = list.IndexOf( item );
			if( id < 0 ) {
				return;
			}
			if( ExcelView == null ) {
				return;
			}
			ExcelView.ScrollIntoView( id );
		}
		/// <summary>
		/// 中心表示位置まで移動
		/// </summary>
		public void ScrollIntoCenter( object itemobj ) {
			IValElemItem item = itemobj as IValElemItem;
			IList<IValElemItem> list = this.List;
			if( item == null ) {
				return;
			}
			if( list == null ) {
				return;
			}

			int id = list.IndexOf( item );
			if( id < 0 ) {
				return;
			}
			if( ExcelView == null ) {
				return;
			}
			// Same lookup as ScrollIntoView, but the grid centres the row instead of just bringing
			// it into view.
			ExcelView.ScrollIntoCenter( id );
		}
		#endregion

		#region INotifyPropertyChanged

		/// <summary>
		/// プロパティ変更通知
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// プロパティ変更通知
		/// </summary>
		protected void IvProp(string name) {
			// Handlers run synchronously on the calling thread, before the setter returns.
			PropertyChanged?.Invoke( this , new PropertyChangedEventArgs( name ) );
		}
		#endregion



		/// <summary>
		/// 表示スタイルリスト
		/// </summary>
		private static IList _FilterList = new object[] { new ValElemAllFilter( ) }.Concat( ValBaseType.ListFilter.Select( b => new ValElemBaseFilter( b ) ) ).ToList( );
		/// <summary>
		/// 表示スタイルリスト
		/// </summary>
		private static IList _FilterList_System = new object[] {
			new ValElemAllFilter( ),
			new ValElemBaseFilter( ValBaseType.Get( Enum_IValBaseType.D ) ),
			new ValElemBaseFilter( ValBaseType.Get( Enum_IValBaseType.M ) ),
		};
		/// <summary>
		/// 表示スタイルリスト
		/// </summary>
		private static IList _FilterList_User = new object[] {
			new ValElemAllFilter( ),
		};
	}
}
