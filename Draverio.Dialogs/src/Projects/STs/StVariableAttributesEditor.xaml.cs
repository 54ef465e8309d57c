/*
 * Edits the data type, address, initial value and comment of a variable, and copies each of them
 * into the current Scheme when that scheme implements IStFixingRequiredVarInfo. Setting Scheme
 * sets Error; the first non-null Error fills both data type combo boxes and selects BOOL. DataType
 * and StDataType mirror each other through one fixed table. A DataType change rebuilds
 * AddressEntry from the open project. Address edits rerun a conflict check against the project's
 * values or the statement's global declarations. A conflict it finds is shown as a
 * ValueConflictError on the address entry.
 */
using Draverio.Common;
using Draverio.Common.Programs;
using Draverio.Common.Programs.STs;
using Draverio.Common.Programs.Values;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Core.Programs.Values;
using Draverio.Common.UI;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using Draverio.Common.Programs.Ladders;
using System.Diagnostics;
using System.ComponentModel;

namespace Draverio.Dialogs.Projects.STs
{
	/// <summary>
	/// StVariableAttributesEditor.xaml の相互作用ロジック
	/// </summary>
	public partial class StVariableAttributesEditor : UserControl
	{
		public StVariableAttributesEditor()
		{
			InitializeComponent();
		}

		public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register(
			"Error", typeof( IStVariableError ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_Error ) );

		public IStVariableError Error
		{
			get { return (IStVariableError)GetValue( ErrorProperty ); }
			set { SetValue( ErrorProperty, value ); }
		}

		private static void OnPropertyChanged_Error( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnErrorChanged( e );
			}
		}

		protected virtual void OnErrorChanged( DependencyPropertyChangedEventArgs e )
		{
			if( Error == null ) return;

			// Each list is filled only once, on the first non-null Error. Selecting the first
			// entry (BOOL) runs OnDataTypeChanged, which builds AddressEntry and sets StDataType
			// before the string list below exists.
			if( this.CB_DataTypes.ItemsSource == null ) {
				List<IValDataType> datatypes = new List<IValDataType>() {
					ValDataType.Get( Enum_IValDataType.BOOL ),
					ValDataType.Get( Enum_IValDataType.WORD ),
					ValDataType.Get( Enum_IValDataType.UWORD ),
					ValDataType.Get( Enum_IValDataType.DWORD ),
					ValDataType.Get( Enum_IValDataType.UDWORD ),
					ValDataType.Get( Enum_IValDataType.FLOAT ),
				};
				this.CB_DataTypes.ItemsSource = datatypes;
				DataType = datatypes.FirstOrDefault();
			}
			if( this.CB_StDataTypes.ItemsSource == null ) {
				// These names pair in order with the entries above, matching the table used by
				// OnDataTypeChanged and OnStDataTypeChanged.
				List<string> datatypes = new List<string>() {
					"BOOL",
					"INT",
					"UINT",
					"DINT",
					"UDINT",
					"REAL"
				};
				this.CB_StDataTypes.ItemsSource = datatypes;
				StDataType = datatypes.FirstOrDefault();
			}

			// 画面更新を抑えるため、表示次第Commentは空にする
			Comment = string.Empty;
		}

		public static readonly DependencyProperty SchemeProperty = DependencyProperty.Register(
			"Scheme", typeof( IStFixingScheme ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_Scheme ) );

		public IStFixingScheme Scheme
		{
			get { return (IStFixingScheme)GetValue( SchemeProperty ); }
			set { SetValue( SchemeProperty, value ); }
		}

		private static void OnPropertyChanged_Scheme( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnSchemeChanged( e );
			}
		}

		protected virtual void OnSchemeChanged( DependencyPropertyChangedEventArgs e )
		{
			// Error is set first so that OnErrorChanged fills the combo boxes before the code
			// below reads CB_StDataTypes. A scheme whose Error is not an IStVariableError yields
			// null here.
			this.Error = Scheme?.Error as IStVariableError;

			// Every attribute is copied in, so the scheme holds the editor's values even if the
			// user changes nothing. Because OnErrorChanged has just run, Comment is empty whenever
			// Error is non-null.
			if( Scheme is IStFixingRequiredVarInfo ){
				var info = Scheme as IStFixingRequiredVarInfo;

				// エラーのデータタイプが候補に含まれていればそれを利用
				if( Error.DataType != null && CB_StDataTypes.ItemsSource != null
					&& CB_StDataTypes.ItemsSource.Cast<string>().Contains( Error.DataType.Text ) ){
					// This setter converts back through OnStDataTypeChanged, so DataType and
					// AddressEntry follow the error's type.
					StDataType = Error.DataType.Text;
				}

				// 空文字列やスペースのみ等は登録しない
				if( !string.IsNullOrWhiteSpace( Error?.VariableName ) ) {
					info.VariableName = Error.VariableName.Trim();
				} else {
					info.VariableName = string.Empty;
				}
				info.DataType = StDataType;
				// With no entry or no resolved store, the scheme gets an empty address rather than
				// null.
				info.Address = AddressEntry?.Store?.Address ?? string.Empty;
				info.InitialValue = InitialValue;
				info.Comment = Comment;
			}
		}

		public static readonly DependencyProperty DataTypeProperty = DependencyProperty.Register(
			"DataType", typeof( IValDataType ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_DataType ) );

		public IValDataType DataType
		{
			get { return (IValDataType)GetValue( DataTypeProperty ); }
			set { SetValue( DataTypeProperty, value ); }
		}

		private static void OnPropertyChanged_DataType( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnDataTypeChanged( e );
			}
		}

		protected virtual void OnDataTypeChanged( DependencyPropertyChangedEventArgs e )
		{
			// Any missing piece ends the method silently and leaves AddressEntry and the conflict
			// state as they were. The pieces are a data type, an open project, or the virtual
			// objects created from it.
			if( DataType == null ) return;
			var project = App.MC.Pro;
			if( project == null ) return;
			var lnet = project.Main.CreateVirtual();
			if( lnet == null ) return;
			var unit = lnet.CreateVirtual();
			if( unit == null ) return;

			// DataTypeに合致するBaseTypeの名称を登録していく
			List<string> list = new List<string>();
			// A BOOL value may sit only on base types whose default data type is BOOL; any other
			// type may sit only on the rest. Each candidate is the base type's text followed by 0.
			if( DataType.E == Enum_IValDataType.BOOL ) {
				list.AddRange( project.VS.GetBaseTypes()
					.Where( _bas => _bas.DefaultDataType.E == Enum_IValDataType.BOOL )
					.Select(_bas => string.Format("{0}0", _bas ) )
					);
			} else {
				list.AddRange( project.VS.GetBaseTypes()
					.Where( _bas => _bas.DefaultDataType.E != Enum_IValDataType.BOOL )
					.Select(_bas => string.Format("{0}0", _bas ) )
					);
			}

			// The candidate names limit which base types the new value type accepts. A null result
			// aborts before the entry is touched.
			var valtype = unit.CreateValType(DataType.E, list.ToArray() );
			if( valtype == null ) return;

			// AddressEntryを再生成する。
			string text = string.Empty;
			// The typed text is carried into the new entry, so switching the type keeps the user's
			// address. If CreateVal returns null, AddressEntry becomes null.
			if( this.AddressEntry != null ) {
				text = this.AddressEntry.Text;
			}
			var newEntry = unit.CreateVal( valtype );
			if( newEntry != null ) {
				newEntry.Text = text;
			}
			this.AddressEntry = newEntry;

			// Keeps StDataType in step with the table in OnStDataTypeChanged. The two callbacks
			// stop calling each other once a setter receives a value equal to the current one,
			// because a dependency property then raises no change callback.
			switch( DataType.E ) {
				case Enum_IValDataType.BOOL:
					StDataType = "BOOL";
					break;
				case Enum_IValDataType.WORD:
					StDataType = "INT";
					break;
				case Enum_IValDataType.UWORD:
					StDataType = "UINT";
					break;
				case Enum_IValDataType.DWORD:
					StDataType = "DINT";
					break;
				case Enum_IValDataType.UDWORD:
					StDataType = "UDINT";
					break;
				case Enum_IValDataType.FLOAT:
					StDataType = "REAL";
					break;
			}

			// アドレスの競合をチェックする。
			ConflictedValue = null;
			// Resetting to null first matters for the rebuilt entry, which carries no conflict
			// error. If the check found the same value again and ConflictedValue still held it, no
			// change callback would run and the new entry would never get its error.
			CheckConflict();
		}

		public static readonly DependencyProperty StDataTypeProperty = DependencyProperty.Register(
			"StDataType", typeof( string ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_StDataType ) );

		public string StDataType
		{
			get { return (string)GetValue( StDataTypeProperty ); }
			set { SetValue( StDataTypeProperty, value ); }
		}

		private static void OnPropertyChanged_StDataType( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnStDataTypeChanged( e );
			}
		}

		protected virtual void OnStDataTypeChanged( DependencyPropertyChangedEventArgs e )
		{
			// An unknown string leaves DataType unchanged, but the string is still written into
			// the scheme below.
			switch( StDataType ) {
				case "BOOL":
					DataType = ValDataType.Get( Enum_IValDataType.BOOL );
					break;
				case "INT":
					DataType = ValDataType.Get( Enum_IValDataType.WORD );
					break;
				case "UINT":
					DataType = ValDataType.Get( Enum_IValDataType.UWORD );
					break;
				case "DINT":
					DataType = ValDataType.Get( Enum_IValDataType.DWORD );
					break;
				case "UDINT":
					DataType = ValDataType.Get( Enum_IValDataType.UDWORD );
					break;
				case "REAL":
					DataType = ValDataType.Get( Enum_IValDataType.FLOAT );
					break;
			}

			// データタイプが変更されればScheme内のデータタイプを上書きする
			if( Scheme is IStFixingRequiredVarInfo ){
				( (IStFixingRequiredVarInfo)Scheme ).DataType = StDataType;
			}
		}

		public static readonly DependencyProperty AddressEntryProperty = DependencyProperty.Register(
			"AddressEntry", typeof( ILadVal ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_AddressEntry ) );

		public ILadVal AddressEntry
		{
			get { return (ILadVal)GetValue( AddressEntryProperty ); }
			set { SetValue( AddressEntryProperty, value ); }
		}

		private static void OnPropertyChanged_AddressEntry( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnAddressEntryChanged( e );
			}
		}

		protected virtual void OnAddressEntryChanged( DependencyPropertyChangedEventArgs e )
		{
			// The handler moves from the old entry to the new one, so only the current entry's
			// changes reach the scheme and the conflict check.
			if( e.OldValue is ILadVal ) {
				((ILadVal) e.OldValue).PropertyChanged -= OnAddressEntryPropertyChanged;
			}
			if( e.NewValue is ILadVal ) {
				((ILadVal) e.NewValue).PropertyChanged += OnAddressEntryPropertyChanged;
			}

			// アドレスが変更されればScheme内のアドレスを上書きする
			if( Scheme is IStFixingRequiredVarInfo ){
				( (IStFixingRequiredVarInfo)Scheme ).Address = AddressEntry?.Store?.Address ?? string.Empty;
			}
		}

		private void OnAddressEntryPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// A new Store carries a resolved address to the scheme; an edit of Text only reruns
			// the conflict check.
			if( e.PropertyName == nameof( AddressEntry.Store )){
				// アドレスが変更されればScheme内のアドレスを上書きする
				if( Scheme is IStFixingRequiredVarInfo ){
					( (IStFixingRequiredVarInfo)Scheme ).Address = AddressEntry?.Store?.Address ?? string.Empty;
				}
			} else
			if( e.PropertyName == nameof( AddressEntry.Text )){
				CheckConflict();
			}
		}

		public static readonly DependencyProperty InitialValueProperty = DependencyProperty.Register(
			"InitialValue", typeof( string ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_InitialValue ) );

		public string InitialValue
		{
			get { return (string)GetValue( InitialValueProperty ); }
			set { SetValue( InitialValueProperty, value ); }
		}

		private static void OnPropertyChanged_InitialValue( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnInitialValueChanged( e );
			}
		}

		protected virtual void OnInitialValueChanged( DependencyPropertyChangedEventArgs e )
		{
			if( Scheme is IStFixingRequiredVarInfo ){
				( (IStFixingRequiredVarInfo)Scheme ).InitialValue = InitialValue;
			}
		}

		public static readonly DependencyProperty CommentProperty = DependencyProperty.Register(
			"Comment", typeof( string ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_Comment ) );

		public string Comment
		{
			get { return (string)GetValue( CommentProperty ); }
			set { SetValue( CommentProperty, value ); }
		}

		private static void OnPropertyChanged_Comment( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnCommentChanged( e );
			}
		}

		protected virtual void OnCommentChanged( DependencyPropertyChangedEventArgs e )
		{
			if( Scheme is IStFixingRequiredVarInfo ){
				( (IStFixingRequiredVarInfo)Scheme ).Comment = Comment;
			}
		}

		public static readonly DependencyProperty IsLocalProperty = DependencyProperty.Register(
			"IsLocal", typeof( bool ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( false, null ) );

		public bool IsLocal
		{
			get { return (bool)GetValue( IsLocalProperty ); }
			set { SetValue( IsLocalProperty, value ); }
		}

		public static readonly DependencyProperty IsCheckingConflictProperty = DependencyProperty.Register(
			"IsCheckingConflict", typeof( bool ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( true, OnPropertyChanged_IsCheckingConflict ) );

		public bool IsCheckingConflict
		{
			get { return (bool)GetValue( IsCheckingConflictProperty ); }
			set { SetValue( IsCheckingConflictProperty, value ); }
		}

		private static void OnPropertyChanged_IsCheckingConflict( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnIsCheckingConflictChanged( e );
			}
		}

		/// <summary>
		/// Turning checking off reruns CheckConflict, which then returns at once and publishes no
		/// conflict, so any conflict error already shown is removed.
		/// </summary>
		protected virtual void OnIsCheckingConflictChanged( DependencyPropertyChangedEventArgs e )
		{
			CheckConflict();
		}

		protected void CheckConflict()
		{
			IValInfo conflicted = null;
			string conflictedlabel = null;
			// Exceptions are logged, not thrown, and finally always publishes the result. An early
			// return without a hit, a disabled check or a failure therefore clears any conflict
			// shown before.
			try {
				if( !IsCheckingConflict ) return;
				var store = AddressEntry.Store;
				if( store == null ) return;

				{
					// A value already at the same base and index is a direct clash.
					var info = GetConflictInScheme( store.Bas, store.Idx, out conflictedlabel );
					if( info != null ) { conflicted = info; return; }
				}
				
				// メンバ参照している場合、手前のアドレスもチェックする。
				if( store.Parent != null && store.Parent.DataTypeAsDefault.E != Enum_IValDataType.BOOL ) {
					// The value one index earlier clashes only if its user data type has a SizeOf
					// above 2, meaning it runs into this index. For example, SizeOf 4 at Idx-1
					// conflicts, but SizeOf 2 does not.
					var info = GetConflictInScheme( store.Bas, store.Idx - 1, out conflictedlabel );
					if( info != null && info.DataTypeFromUser != null ) {
						if( info.DataTypeFromUser.SizeOf > 2 ) { conflicted = info; return; }
					}
				}
				// 候補値が長い場合、先のアドレスがかぶらないかもチェックする。
				if( store.Parent != null && store.Parent.DataTypeAsDefault.E != Enum_IValDataType.BOOL &&
				    DataType != null && DataType.SizeOf > 2 ) {
					// Any value found at Idx+1 counts here, whatever its own size.
					var info = GetConflictInScheme( store.Bas, store.Idx + 1, out conflictedlabel );
					if( info != null ) { conflicted = info; }
				}
			} catch( Exception e ) {
				App.Log.WriteDate( e.Message );
				App.Log.WriteLine( e.StackTrace );
			} finally {
				// GetConflictInScheme may return a value without a label, in which case the
				// value's own Label is used.
				if( conflicted != null && string.IsNullOrEmpty( conflictedlabel ) ) {
					conflictedlabel = conflicted.Label;
				}
				// ConflictedValue is set before ConflictedLabel. A new conflict error therefore
				// gets the old label first, then the new one through OnConflictedLabelChanged. If
				// the label is unchanged, OnConflictedValueChanged has already applied it.
				ConflictedValue = conflicted;
				ConflictedLabel = conflictedlabel;
			}
		}

		protected IValInfo GetConflictInScheme( IValBaseType bas, int idx, out string label )
		{
			// label is reset on every call, so a caller that reuses one variable across checks
			// never keeps a label from an earlier index.
			label = null;
			if( Scheme == null ) return null;

			// The search depends on the scheme's runtime type name. These two list schemes consult
			// the project's value store and count a value only if it has a non-empty label.
			if( Scheme.GetType().Name.EndsWith( "RegisterSymbolOnGValList" ) ||
			    Scheme.GetType().Name.EndsWith( "ChangeDataTypeOnGValList" ) ) {
				var info = App.VS.GetInfo(bas, idx );
				if( !String.IsNullOrEmpty( info?.Label ) ) {
					label = info.Label;
					return info;
				}
			}
			// 既存ステートメントに対するエラーの場合
			if( Scheme.GetType().Name.EndsWith( "DeclearGlobalVar" ) ) {
				var vs = App.VS;
				// Declarations are read from the statement container that holds the error; with no
				// error or no parent, nothing is searched.
				var stc = Scheme.Error?.Parent;
				if( stc != null ) {
					foreach( var sto in stc.Objects ) {
						if( sto is IStVariableGroup ) {
							IStVariableGroup grp = (IStVariableGroup)sto;
							// Only global groups count, and within them only declarations with at
							// least one name and an address. A match needs the same base type and
							// an offset equal to idx.
							if( grp.MainAttribute == Enum_CsVar.Global ) {
								for( int i = 0; i < grp.Count; i++ ) {
									var decpart = grp[i];
									if( decpart.Names != null && decpart.Names.Count != 0 && decpart.Address != null ) {
										var decpart_bas = vs.GetBase( decpart.Address.Base );
										if( decpart_bas != null && decpart_bas.E == bas.E && decpart.Address.Offset == idx ) {
											// The first declared name labels the conflict. The
											// info returned from the store may still be null,
											// which CheckConflict treats as no conflict.
											label = decpart.Names[0].Text;
											return vs.GetInfo( bas, idx );
										}
									}
								}
							}
						}
					}
				}
			}

			// Any other scheme type, or no match, reports no conflict.
			return null;
		}


		public static readonly DependencyProperty ConflictedValueProperty = DependencyProperty.Register(
			"ConflictedValue", typeof( IValInfo ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_ConflictedValue ) );

		public IValInfo ConflictedValue
		{
			get { return (IValInfo)GetValue( ConflictedValueProperty ); }
			set { SetValue( ConflictedValueProperty, value ); }
		}

		private static void OnPropertyChanged_ConflictedValue( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnConflictedValueChanged( e );
			}
		}

		/// <summary>
		/// This throws when a conflict is set while AddressEntry is null. The clear path removes only a conflict error, so
		/// any other error already on the entry is kept.
		/// </summary>
		private void OnConflictedValueChanged( DependencyPropertyChangedEventArgs e )
		{
			if( ConflictedValue != null ) {
				AddressEntry.Error = new ValueConflictError( ConflictedValue );
			} else if( AddressEntry?.Error is ValueConflictError ) {
				AddressEntry.Error = null;
			}
			// Runs after the error object is replaced, so a fresh ValueConflictError carries the
			// current ConflictedLabel.
			UpdateConflictErrorLabel();
		}

		public static readonly DependencyProperty ConflictedLabelProperty = DependencyProperty.Register(
			"ConflictedLabel", typeof( string ), typeof( StVariableAttributesEditor ),
			new PropertyMetadata( null, OnPropertyChanged_ConflictedLabel ) );

		public string ConflictedLabel
		{
			get { return (string)GetValue( ConflictedLabelProperty ); }
			set { SetValue( ConflictedLabelProperty, value ); }
		}

		private static void OnPropertyChanged_ConflictedLabel( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			if( d is StVariableAttributesEditor ) {
				( (StVariableAttributesEditor)d ).OnConflictedLabelChanged( e );
			}
		}

		private void OnConflictedLabelChanged( DependencyPropertyChangedEventArgs e )
		{
			UpdateConflictErrorLabel();
		}

		private void UpdateConflictErrorLabel()
		{
			// Only a conflict error is relabelled; any other error on the entry is left alone.
			if( AddressEntry?.Error is ValueConflictError ) {
				((ValueConflictError)AddressEntry.Error).Label = ConflictedLabel;
			}
		}
	}

	/// <summary>
	/// Error placed on the address entry while its address clashes with an existing value. It holds
	/// the clashing value and an optional label that overrides the value's own.
	/// </summary>
	public class ValueConflictError : IValError
	{
		public ValueConflictError( IValInfo _val )
		{
			val = _val;
		}

		IValInfo val;
		string label;

		public override string ToString()
		{
			return Message;
		}

		public string Label
		{
			get { return label; }
			set { label = value; }
		}

		public Enum_IValError E
		{
			get { return Enum_IValError.ST_AlreadyLabel; }
		}

		public string Message
		{

			get {
				// A Label that has been set replaces the value's own label in the message. The
				// address always comes from the clashing value, so val must be non-null whenever
				// Message is read.
				return string.Format(
				Common.Properties.Resources.Format_ST_AlreadyLabel_0Label_1Address,
					label ?? val.Label, val.Address );
			}
		}
	}
}
