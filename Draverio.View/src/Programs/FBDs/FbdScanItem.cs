/*
 * Describes one position reached while scanning an FBD view: its kind, its FBD, its network, and a
 * grid cell (x, y), plus yi, which selects a comment line on network title rows. Lookups such as
 * Unit, VLine and Val resolve the cell through the network's GetU, GetV and GetVal. GetSize turns
 * the kind into a layout size using the LadViewItem constants. The text methods choose what to
 * draw at the left, right or center of the cell, and switch between names and live values when the
 * program status is Monitor. The Zip variants ignore their level argument and return the plain
 * results.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

using Draverio.Common;


using Draverio.Common.Collection;








using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;





using Draverio.View.Programs.Ladders;

namespace Draverio.View.Programs.FBDs {
	/// <summary>スキャンアイテムクラス</summary>
	public class FbdScanItem : IFbdScanItem {
		/// <summary>
		/// yi is not set by any constructor, so it stays 0 unless assigned or copied by Clone.
		/// </summary>
		private Enum_IFbdScanItem e;
		private IFbd fbd;
		private IFbdNet fbdnet;
		private int x;
		private int y;
		private int yi;

		//--------------------------------------------------------------------------------

		/// <summary>クラスを初期化する</summary>
		public FbdScanItem( Enum_IFbdScanItem _e, IFbd _fbd ) {
			// Used for items without a network; with fbdnet null, Unit, VLine, VLineUp, Val,
			// GetFbdVal, GetLadEx and GetError all return null.
			e = _e;
			fbd = _fbd;
			fbdnet = null;
			x = 0;
			y = 0;
		}

		/// <summary>クラスを初期化する</summary>
		public FbdScanItem( Enum_IFbdScanItem _e, IFbdNet _fbdnet ) {
			e = _e;
			fbdnet = _fbdnet;
			// The FBD is taken from the network's Parent, so _fbdnet must be non-null.
			fbd = _fbdnet.Parent;
			x = 0;
			y = 0;
		}

		/// <summary>クラスを初期化する</summary>
		public FbdScanItem( Enum_IFbdScanItem _e, IFbdNet _fbdnet, int _x, int _y ) {
			e = _e;
			fbdnet = _fbdnet;
			fbd = fbdnet.Parent;
			x = _x;
			y = _y;
		}

		/// <summary>タイプを取得または設定する</summary>
		public Enum_IFbdScanItem E {
			get { return e; }
			set { e = value; }
		}

		/// <summary>FBDを取得または設定する</summary>
		public IFbd Fbd {
			get { return fbd; }
			set { fbd = value; }
		}

		/// <summary>ネットを取得または設定する</summary>
		public IFbdNet FbdNet {
			get { return fbdnet; }
			set { fbdnet = value; }
		}

		/// <summary>X座標を取得または設定する</summary>
		public int X {
			get { return x; }
			set { x = value; }
		}

		/// <summary>Y座標を取得または設定する</summary>
		public int Y {
			get { return y; }
			set { y = value; }
		}

		/// <summary>Y座標を取得または設定する</summary>
		public int YI {
			get { return yi; }
			set { yi = value; }
		}

		//--------------------------------------------------------------------------------

		public int HI {
			// Row count of the item: a network title with comment lines spans one row per line (3
			// lines give 3), and every other case spans 1.
			get {
				return E switch {
					Enum_IFbdScanItem.NetworkTitle => fbdnet?.LadNet != null && fbdnet.LadNet.CommentLines.Count > 0 ? fbdnet.LadNet.CommentLines.Count : 1,
					_ => 1,
				};
			}
		}

		/// <summary>ユニットを取得する</summary>
		public IFbdUnit Unit {
			get {
				// Returns the unit whose cell this is, or else a neighbour to the left, right,
				// above or below (checked in that order) that has a value at (x, y). For example,
				// at x=5 with a unit at x=4 owning a pin at (5, y), that unit is returned.
				if( fbdnet == null ) return null;
				if( e != Enum_IFbdScanItem.Unit && e != Enum_IFbdScanItem.Comment ) return null;
				return
					fbdnet.GetU( x, y ) ??
					( fbdnet.GetU( x - 1, y )?.GetValue( x, y ) != null ? fbdnet.GetU( x - 1, y ) :
					fbdnet.GetU( x + 1, y )?.GetValue( x, y ) != null ? fbdnet.GetU( x + 1, y ) :
					fbdnet.GetU( x, y - 1 )?.GetValue( x, y ) != null ? fbdnet.GetU( x, y - 1 ) :
					fbdnet.GetU( x, y + 1 )?.GetValue( x, y ) != null ? fbdnet.GetU( x, y + 1 ) :
					null );
			}
		}

		/// <summary>垂直ラインを取得する</summary>
		public IFbdUnit VLine {
			get {
				if( fbdnet == null ) return null;
				return fbdnet?.GetV( x, y );
			}
		}

		/// <summary>垂直ライン上を取得する</summary>
		public IFbdUnit VLineUp {
			get {
				if( fbdnet == null ) return null;
				// Only Unit items look at the vertical line one row above.
				if( e != Enum_IFbdScanItem.Unit ) return null;
				return fbdnet?.GetV( x, y - 1 );
			}
		}

		/// <summary>値を取得する</summary>
		public IFbdVal Val {
			get {
				return fbdnet?.GetVal( x, y );
			}
		}

		/// <summary>片側の値を取得する</summary>
		public IFbdVal ValIn0 {
			get {
				// Both inside values come from the resolved Unit, so they are null whenever Unit
				// is.
				return Unit?.GetValueLeftInside( x, y );
			}
		}

		/// <summary>片側の値を取得する</summary>
		public IFbdVal ValIn1 {
			get {
				return Unit?.GetValueRightInside( x, y );
			}
		}

		//--------------------------------------------------------------------------------

		/// <summary>複製する</summary>
		public FbdScanItem Clone() => new FbdScanItem( e, fbd ) {
			E = E,
			Fbd = Fbd,
			FbdNet = FbdNet,
			x = x,
			y = y,
			yi = yi,
		};

		/// <summary>複製する</summary>
		IFbdScanItem IFbdScanItem.Clone() => Clone();

		/// <summary>サイズを取得する</summary>
		public Size GetSize( bool isout ) {
			// Width is the whole Lad width when isout is true, and otherwise one unit width, or
			// NaN for title rows; kinds not listed give 0 by 0.
			IFbdNet net = FbdNet;
			double w = 0d;
			double h = 0d;
			switch( e ) {
				case Enum_IFbdScanItem.ProgramTitle:
				case Enum_IFbdScanItem.NetworkTitle:
					w = isout ? fbd.Lad.ActualWidth : double.NaN;
					if( e == Enum_IFbdScanItem.ProgramTitle && fbd?.Lad != null ) h = fbd.Lad.ActualHeight;
					// A title with comment lines takes the height of line yi (heights [12, 14]
					// give 14 for yi=1 and 0 for yi=2); a title without comment lines takes the
					// whole LadNet height.
					if( e == Enum_IFbdScanItem.NetworkTitle && net?.LadNet != null ) h = net.LadNet.CommentLineHeights.Count > 0 ? ( yi < 0 || yi >= net.LadNet.CommentLineHeights.Count ? 0 : net.LadNet.CommentLineHeights[yi] ) : net.LadNet.ActualHeight; // 改行を考慮してね
					if( e == Enum_IFbdScanItem.GettingNewSpaceUp ) h = LadViewItem.UnitHeight;
					break;
				case Enum_IFbdScanItem.GettingNewSpaceUp:
					w = isout ? fbd.Lad.ActualWidth : LadViewItem.UnitWidth;
					h = LadViewItem.UnitHeight;
					break;
				case Enum_IFbdScanItem.Unit:
					w = isout ? fbd.Lad.ActualWidth : LadViewItem.UnitWidth;
					h = LadViewItem.UnitHeight;
					break;
				case Enum_IFbdScanItem.Comment:
					// Comment rows take their height from row y of the network; a missing row
					// gives 0.
					IFbdRow row = net[y];
					w = isout ? fbd.Lad.ActualWidth : LadViewItem.UnitWidth;
					h = row?.CommentHeight ?? 0;
					break;
				case Enum_IFbdScanItem.Table:
					w = isout ? fbd.Lad.ActualWidth : LadViewItem.UnitWidth;
					// The margin is added only on the last table row or on a negative Y: with
					// TableCount 3, Y=2 gets the margin and Y=1 does not.
					h = LadViewItem.TableHeight + ( Y < 0 || Y >= net.LadNet.TableCount - 1 ? LadViewItem.TableMargin : 0 );
					break;
			}
			return new Size( w, h );
		}

		//--------------------------------------------------------------------------------

		/// <summary>文字列を取得する</summary>
		public string GetText( IFbdVal v ) {
			// Text is chosen by rising precedence: the default "??.?", then route arrows, then
			// v.Text, then ShowName for a stored variable, and finally the live value in Monitor
			// mode.
			string s = "??.?";
			string z = null;
			if( v != null && v.CanRoute ) {
				if( v.IsLeft ) s = "<<";
				if( v.IsRight ) s = ">>";
			}
			if( !string.IsNullOrEmpty( v?.Text ) ) s = v.Text;

			if( v?.LadVal?.Store != null ) {
				// 通常変数・定数
				s = v.ShowName;

				// Live values are shown only for global variables, meaning those that are neither
				// constant nor local.
				if( App.MC?.Pro?.Status == Enum_LadStatus.Monitor && !v.LadVal.Store.IsConst && !v.LadVal.Store.IsLocal ) {
					// グローバル変数は値を表示する
					if( v.LadVal.Type?.Ex == Enum_ILadValTypeEx.ShowAsString ) {
						// 一応コンポーネント参照を網羅しておく
						z = GetShowString( v.LadVal );
					} else {
						// 数値ならこっち
						z = v.ShowValue;
					}
				}
			}

			if( !string.IsNullOrEmpty( z ) ) s = z;
			return s;
		}

		/// <summary>文字列を取得する</summary>
		public string GetZipText( IFbdVal v, int lv ) {
			// lv is ignored.
			return GetText( v );
		}

		//--------------------------------------------------------------------------------

		public string GetLabel( IFbdVal v ) {
			// v must not be null. Only typed pins on real units get a label. Base cells, lines and
			// contacts (open or closed, the Input shape) get none.
			if( v.Parent == null ) return null;
			// A label is returned only for a typed pin on a real unit, and ENO (ID 0) and EN (ID
			// 1) are labelled only when the unit shows them.
			if( v.Type == null ) return null;
			if( v.Parent.IsBase ) return null;
			if( v.Parent.IsHLine ) return null;
			if( v.Parent.IsVLine ) return null;
			if( v.Parent.LadUnit?.Type?.Shape?.E == Enum_ILadUnitShape.Input ) return null;
			if( v.ID == 0 && !v.Parent.IsShowENO ) return null;
			if( v.ID == 1 && !v.Parent.IsShowEN ) return null;

			// While monitoring, the comment name is preferred, and ENO or EN is used only when
			// that name is empty.
			if( App.MC?.Pro?.Status == Enum_LadStatus.Monitor ) {
				// デバッグ実行中はコメントを優先的に表示
				if( v.ID == 0 ) return !string.IsNullOrEmpty( v.ShowName ) ? v.ShowName : "ENO";
				if( v.ID == 1 ) return !string.IsNullOrEmpty( v.ShowName ) ? v.ShowName : "EN";
				return v.ShowName;
			} else {
				// 未実行中は型名とかを優先的に表示
				if( v.ID == 0 ) return "ENO";
				if( v.ID == 1 ) return "EN";
				// Outside monitoring, the type name is shown, in full when the type asks for it.
				return v.Type.IsLabelFullName ? v.Type.FullName : v.Type.Name;
			}
		}

		//--------------------------------------------------------------------------------

		/// <summary>文字列を取得する</summary>
		public string GetZipLabel( IFbdVal v, int lv ) {
			return GetLabel( v );
		}

		//--------------------------------------------------------------------------------

		protected string GetShowString( ILadVal val ) {
			LadViewString result = null;
			// Instances is locked during the lookup, which implies other threads use it too; a
			// value with no entry shows as an empty quoted string.
			lock( LadViewString.Instances ) LadViewString.Instances.TryGetValue( val, out result );
			if( result == null ) return "\"\"";
			return string.Format( "\"{0}\"", result.Text );
		}

		//--------------------------------------------------------------------------------

		/// <summary>文字列を取得する</summary>
		public string GetTextAlignLeft() {
			// Left text, in order: a right-side value without a route, then the label of a left
			// inside pin, then the "more" marker on a cell where GetLadEx finds details.
			IFbdVal val = Val;
			IFbdVal v0 = ValIn0;
			if( val != null && val.IsRight && !val.HasRoute ) return GetText( val );
			if( v0 != null && v0.IsLeft ) return GetLabel( v0 );
			if( GetLadEx() != null ) return Common.Properties.Resources.LadEx_More;
			return null;
		}

		/// <summary>文字列を取得する</summary>
		public string GetTextAlignRight() {
			// Right text mirrors the left: a left-side value without a route, then the label of a
			// right inside pin.
			IFbdVal val = Val;
			IFbdVal v1 = ValIn1;
			IFbdUnit unit = Unit;
			if( val != null && val.IsLeft && !val.HasRoute ) return GetText( val );
			if( v1 != null && v1.IsRight ) return GetLabel( v1 );
			if( unit != null ) {
				IFbdVal end = null;
				// Any inside value with Y 0 sets end; if one exists, the unit's type name is shown
				// on the unit's bottom row.
				for( int i = 0 ; i < unit.Count ; i++ ) {
					IFbdVal vali = unit[i];
					if( vali.IsInside && vali.Y == 0 ) end = vali;
				}
				if( end != null && Y == unit.Y + unit.Height - 1 ) return unit.Type.Name;
			}
			return null;
		}

		/// <summary>文字列を取得する</summary>
		public string GetTextAlignCenter() {
			IFbdVal val = Val;
			IFbdUnit unit = Unit;
			if( val != null && val.IsInside ) return GetText( val );
			// The type name is drawn on the unit's top row at its middle column: X=2 with Width 5
			// gives column 4, and Width 4 gives column 3.
			if( unit != null && unit.IsInside( x, y ) && x == unit.X + ( unit.Width - 1 ) / 2 && y == unit.Y && !unit.IsHLine && !unit.IsVLine ) return unit.Type.Name;
			return null;
		}

		/// <summary>文字列を取得する</summary>
		public string GetZipTextAlignLeft( int lv ) {
			return GetTextAlignLeft();
		}

		/// <summary>文字列を取得する</summary>
		public string GetZipTextAlignRight( int lv ) {
			return GetTextAlignRight();
		}

		/// <summary>文字列を取得する</summary>
		public string GetZipTextAlignCenter( int lv ) {
			return GetTextAlignCenter();
		}

		//--------------------------------------------------------------------------------

		/// <summary>モデルを取得する</summary>
		public IFbdVal GetFbdVal() {
			// A value is returned only for a cell not occupied by a unit itself.
			if( fbdnet == null ) return null;
			if( fbdnet.GetU( x, y ) != null ) return null;
			return Val;
		}

		/// <summary>詳細を取得する</summary>
		public ILadEx GetLadEx() {
			// Details exist only at the bottom-left cell of a unit, and never for STL units.
			if( fbdnet == null ) return null;
			IFbdUnit unit = fbdnet.GetU( x, y );
			if( unit == null ) return null;
			if( y != unit.Y + unit.Height - 1 ) return null;
			if( x != unit.X ) return null;
			if( unit.LadUnit?.Type?.E == Enum_ILadUnitType.STL ) return null;
			return unit.LadUnit?.Ex;
		}

		/// <summary>エラーを取得する</summary>
		public IValError GetError() {
			// As in GetFbdVal, errors are reported only for cells without a unit.
			if( fbdnet == null ) return null;
			if( fbdnet.GetU( x, y ) != null ) return null;
			return Val?.Error;
		}

		//--------------------------------------------------------------------------------

	}
}
