/*
 * A user control, shown as a dialog, that lets the user choose between editing a program or
 * editing a value. Its two buttons set IsEditProgram to true or false and then raise Yes, so
 * handlers tell the choice apart by reading IsEditProgram. The other dependency properties
 * (IsEditBoolean, HitItem, LadVal, FbdVal) carry context that the host can set or bind. Their
 * change callbacks forward to instance hooks, which are empty here. The title is read from the
 * localized string table App.LS on each access.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Draverio.Common;

namespace Draverio.View.Programs.Dialogs {
	/// <summary>ラダーの切り替え設定。</summary>
	public partial class SelectEditProgramOrValueDialog : UserControl, Draverio.Common.Dialogs.IDialog {
		/// <summary>ラダーの切り替え設定。</summary>
		public SelectEditProgramOrValueDialog() {
			// Builds the XAML-defined content of the dialog.
			InitializeComponent();
		}

		/// <summary>プログラム編集可否を取得または設定する。</summary>
		public bool IsEditBoolean { set { SetValue( IsEditBooleanProperty, value ); } get { return (bool)GetValue( IsEditBooleanProperty ); } }
		/// <summary>プログラム編集可否を取得または設定する情報。</summary>
		public static readonly DependencyProperty IsEditBooleanProperty = DependencyProperty.Register( "IsEditBoolean"
			, typeof( bool )
			, typeof( SelectEditProgramOrValueDialog )
			, new PropertyMetadata( false
				, OnPropertyChanged_IsEditBoolean )
		);
		/// <summary>プログラム編集可否を取得または設定する情報が変更されたときに発生するイベントのハンドラ。</summary>
		private static void OnPropertyChanged_IsEditBoolean( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
			// The static callback forwards only when d is this dialog type; the hook it calls is
			// empty, so changing IsEditBoolean has no further effect in this class.
			if( d is SelectEditProgramOrValueDialog u ) u.OnIsEditBooleanChanged( e );
		}
		/// <summary>プログラム編集可否を取得または設定する情報が変更されたときに発生するイベント。</summary>
		protected void OnIsEditBooleanChanged( DependencyPropertyChangedEventArgs e ) { }

		/// <summary>プログラム編集中かを取得または設定する。</summary>
		public bool IsEditProgram { set { SetValue( IsEditProgramProperty, value ); } get { return (bool)GetValue( IsEditProgramProperty ); } }
		/// <summary>プログラム編集中かを取得または設定する情報。</summary>
		public static readonly DependencyProperty IsEditProgramProperty = DependencyProperty.Register( "IsEditProgram"
			, typeof( bool )
			, typeof( SelectEditProgramOrValueDialog )
			, new PropertyMetadata( false
				, OnPropertyChanged_IsEditProgram )
		);
		/// <summary>プログラム編集中かを取得または設定する情報が変更されたときに発生するイベントのハンドラ。</summary>
		private static void OnPropertyChanged_IsEditProgram( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
			// Same forwarding as for IsEditBoolean; IsEditProgram is also written by both button
			// handlers.
			if( d is SelectEditProgramOrValueDialog u ) u.OnIsEditProgramChanged( e );
		}
		/// <summary>プログラム編集中かを取得または設定する情報が変更されたときに発生するイベント。</summary>
		protected void OnIsEditProgramChanged( DependencyPropertyChangedEventArgs e ) { }

		/// <summary>フィードバックを取得する</summary>
		public object HitItem { set { SetValue( HitItemProperty, value ); } get { return GetValue( HitItemProperty ); } }
		/// <summary>フィードバックを取得する</summary>
		public static readonly DependencyProperty HitItemProperty = DependencyProperty.Register( "HitItem"
			, typeof( object )
			, typeof( SelectEditProgramOrValueDialog )
			, new PropertyMetadata( null
				, OnPropertyChanged_HitItem )
		);
		/// <summary>フィードバックを取得するが変更されたときに発生するイベントのハンドラ</summary>
		private static void OnPropertyChanged_HitItem( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
			// Forwards HitItem changes to the empty instance hook.
			if( d is SelectEditProgramOrValueDialog item ) {
				item.OnHitItemChanged( e );
			}
		}
		/// <summary>フィードバックを取得するが変更されたときに発生するイベント。</summary>
		protected void OnHitItemChanged( DependencyPropertyChangedEventArgs e ) {
		}

		/// <summary>フィードバックを取得する</summary>
		public Common.Programs.Ladders.ILadVal LadVal { set { SetValue( LadValProperty, value ); } get { return (Common.Programs.Ladders.ILadVal)GetValue( LadValProperty ); } }
		/// <summary>フィードバックを取得する</summary>
		public static readonly DependencyProperty LadValProperty = DependencyProperty.Register( "LadVal"
			, typeof( Common.Programs.Ladders.ILadVal )
			, typeof( SelectEditProgramOrValueDialog )
			, new PropertyMetadata( null
				, OnPropertyChanged_LadVal )
		);
		/// <summary>フィードバックを取得するが変更されたときに発生するイベントのハンドラ</summary>
		private static void OnPropertyChanged_LadVal( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
			// Forwards LadVal changes to the empty instance hook.
			if( d is SelectEditProgramOrValueDialog item ) {
				item.OnLadValChanged( e );
			}
		}
		/// <summary>フィードバックを取得するが変更されたときに発生するイベント。</summary>
		protected void OnLadValChanged( DependencyPropertyChangedEventArgs e ) {
		}

		/// <summary>フィードバックを取得する</summary>
		public Common.Programs.FBDs.IFbdVal FbdVal { set { SetValue( FbdValProperty, value ); } get { return (Common.Programs.FBDs.IFbdVal)GetValue( FbdValProperty ); } }
		/// <summary>フィードバックを取得する</summary>
		public static readonly DependencyProperty FbdValProperty = DependencyProperty.Register( "FbdVal"
			, typeof( Common.Programs.FBDs.IFbdVal )
			, typeof( SelectEditProgramOrValueDialog )
			, new PropertyMetadata( null
				, OnPropertyChanged_FbdVal )
		);
		/// <summary>フィードバックを取得するが変更されたときに発生するイベントのハンドラ</summary>
		private static void OnPropertyChanged_FbdVal( DependencyObject d, DependencyPropertyChangedEventArgs e ) {
			// Forwards FbdVal changes to the empty instance hook.
			if( d is SelectEditProgramOrValueDialog item ) {
				item.OnFbdValChanged( e );
			}
		}
		/// <summary>フィードバックを取得するが変更されたときに発生するイベント。</summary>
		protected void OnFbdValChanged( DependencyPropertyChangedEventArgs e ) {
		}

		/// <summary>タイトルを設定/取得する</summary>
		public Object Title { get { return App.LS[ "Dialog.SelectEditProgramOrValue" ]; } }

		//--------------------------------------------------------------------------------

		/// <summary>はいが出力されたとき</summary>
		public event RoutedEventHandler Yes;
		/// <summary>いいえが出力されたとき</summary>
		public event RoutedEventHandler No;

		//--------------------------------------------------------------------------------

		/// <summary>BN_EditProgram_Click</summary>
		private void BN_EditProgram_Click( object sender, RoutedEventArgs e ) {
			// IsEditProgram must be set before Yes is raised, so that subscribers that read it
			// inside their handler see the user's choice.
			IsEditProgram = true;
			Yes?.Invoke( this, e );
		}

		/// <summary>BN_EditValue_Click</summary>
		private void BN_EditValue_Click( object sender, RoutedEventArgs e ) {
			// Both buttons raise Yes; only the false value written here marks the choice of
			// editing a value.
			IsEditProgram = false;
			Yes?.Invoke( this, e );
		}
	}
}
