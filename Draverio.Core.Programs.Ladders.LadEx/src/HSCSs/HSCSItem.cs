/*
 * Models one row of an HSCS block: a target variable, an operation (set, reset or call), a value
 * that is a coil or the name of a called ladder, and, for calls, a list of argument items.
 * Assigning the operation or changing the value text re-resolves Call by name against the non-main
 * ladders. Assigning Call subscribes to that ladder's argument changes and rebuilds Args to match.
 * State moves through three formats (a header string pair, a binary stream and a LadExTree) and
 * through Clone/Load from another item, while the value types are static and shared by every item.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using static Draverio.Common.App;
using Draverio.Common.Files;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
	/// <summary>
	/// HSCS用アイテム
	/// </summary>
	public class HSCSItem : IDisposable, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Shared by every item. Each one is created in the constructor by the first item whose
		/// Root is non-null and is reused afterwards.
		/// </summary>
		public static ILadValType	ValType_Target		;
		public static ILadValType	ValType_CallName	;
		public static ILadValType	ValType_Coil		;

		// オペレーションリスト
		public static List<HSCSOperation> _G_Operations =
			Enum.GetValues(typeof( Enum_HSCSOperation ))
				.Cast<Enum_HSCSOperation>()
				.Select( e => new HSCSOperation( e ) )
				.ToList();

		// 代入の正規表現
		public static readonly Regex								SetRegex		= new Regex( @"^#\(SET ([A-Z]\d+)\)$", RegexOptions.IgnoreCase | RegexOptions.Compiled );
		/// <summary>
		/// Set and reset cells are stored as '#(SET M0)' or '#(RST M0)' in any letter case, and
		/// group 1 captures one letter followed by digits.
		/// </summary>
		public static readonly Regex								RstRegex		= new Regex( @"^#\(RST ([A-Z]\d+)\)$", RegexOptions.IgnoreCase | RegexOptions.Compiled );
		/// <summary>
		/// Call text has the form 'name(args)': group 1 takes everything before the first '(' and
		/// group 2 everything up to the first ')'. This is why ToSavedString escapes parentheses in
		/// the name.
		/// </summary>
		public static readonly Regex								CallRegex		= new Regex( @"^\s*([^\(]*)\(([^\)]*)\)\s*$", RegexOptions.Compiled );

		// 親
		private HSCS				parent;

		// 代入対象
		private ILadVal				target;

		// 値 又は コール名
		private ILadVal				value;

		// 方程式 又は 代入 等の動作
		private HSCSOperation		operation;

		// コール先
		private ILad				call;

		// 引数リスト
		private List<HSCSItemArg>	args;

		// ID
		private int					useid	= -1;

		/// <summary>
		/// 親を指定して初期化。
		/// </summary>
		/// <param name="_parent">親を指定します。</param>
		public HSCSItem( HSCS _parent )
		{
			parent		= _parent;
			// The field is assigned directly, so the value's type is not switched and no call
			// lookup runs until Operation is assigned through its setter.
			operation	= OperationList.FirstOrDefault();
			args		= new List<HSCSItemArg>();

			// Without a Root neither target nor value is created, so Target and Value stay null
			// for this item.
			if( Root != null )
			{
				if( ValType_Target == null )
				{
					ValType_Target = Root.CreateValType( Enum_IValDataType.DWORD, "K0", "D0" );
				}

				if( ValType_CallName == null )
				{
					ValType_CallName = Root.CreateValType( Enum_IValDataType.STRING );
					ValType_CallName.Ex = Enum_ILadValTypeEx.String;
				}

				if( ValType_Coil == null )
				{
					ValType_Coil = Root.CreateValType( Enum_IValDataType.BOOL, "M0", "Y0" );
				}

				target	= Root.CreateVal( ValType_Target );
				// Value starts with the coil type, and _SetOperation swaps it to the call-name
				// type when Call is chosen.
				value	= Root.CreateVal( ValType_Coil   );

				// Watching Text lets a typed or loaded call name reconnect Call through _FindCall;
				// Dispose detaches this handler again.
				value.PropertyChanged += OnValuePropertyChanged;
			}
		}

		/// <summary>
		/// 解放時の処理。
		/// </summary>
		public void Dispose()
		{
			if( value != null )
			{
				// The handler is removed before disposing so the value no longer refers back to
				// this item.
				value.PropertyChanged -= OnValuePropertyChanged;
			}

			target?.Dispose();
			value?.Dispose();

			parent	= null;
			target	= null;
			value	= null;
		}

		/// <summary>
		/// 親を取得します。
		/// </summary>
		public HSCS Parent
		{
			get
			{
				return	parent;
			}
		}

		/// <summary>
		/// ルート要素(ラダー回路全体の管理者)を取得します。
		/// </summary>
		public ILadUnit Root
		{
			get
			{
				// Two levels up: the owning HSCS's Parent, or null when the item has no parent.
				return	parent?.Parent;
			}
		}

		/// <summary>
		/// 代入対象の変数の取得します。
		/// </summary>
		public ILadVal Target
		{
			get
			{
				return	target;
			}
		}

		/// <summary>
		/// 値 又は コール名を取得します。
		/// </summary>
		public ILadVal Value
		{
			get
			{
				return	value;
			}
		}

		/// <summary>
		/// 方程式 又は 代入 等の動作を取得又は設定します。
		/// </summary>
		public HSCSOperation Operation
		{
			get
			{
				return	operation;
			}
			set
			{
				_SetOperation( value );
			}
		}

		/// <summary>
		/// オペレーションリストを取得します。
		/// </summary>
		public IList<HSCSOperation> OperationList
		{
			get
			{
				return	_G_Operations;
			}
		}

		/// <summary>
		/// 呼出先のラダー回路を取得又は設定します。
		/// </summary>
		public ILad Call
		{
			get
			{
				return	call;
			}
			set
			{
				_SetCall( value );
			}
		}

		/// <summary>
		/// 呼出先候補を取得します。
		/// </summary>
		public IEnumerable<ILad> CallList
		{
			get
			{
				// Without MC.Pro there are no candidates, so a Call item cannot resolve and
				// GetError reports its name as not found.
				if( MC.Pro == null )
				{
					return	new ILad[0];
				}

				// Only ladders whose IsMain is false can be called.
				return	MC.Pro.Lads.Where( _lad => !_lad.IsMain );
			}
		}

		/// <summary>
		/// 呼出に対する引数リストを取得します。
		/// </summary>
		public IList<HSCSItemArg> Args
		{
			get
			{
				return	args;
			}
		}

		/// <summary>
		/// ID番号を取得又は設定します。
		/// </summary>
		public int UseId
		{
			get
			{
				return	useid;
			}
			set
			{
				useid = value;
			}
		}

		// == 内部処理 ==============================

		/// <summary>
		/// 方程式 又は 代入 等の動作を設定します。
		/// </summary>
		/// <param name="value">動作を指定します。</param>
		protected void _SetOperation( HSCSOperation value )
		{	
			operation = value;

			// The value's type follows the operation: a call name is a string, and anything else,
			// including a null operation, is a coil.
			this.value.Type = ( operation?.E == Enum_HSCSOperation.Call
									? ValType_CallName
									: ValType_Coil );

			IvProp( "Operation" );

			// Switching to Call connects the named ladder. Switching away sets Call to null, which
			// leaves Args as it was.
			_FindCall();
		}

		/// <summary>
		/// 呼出先のラダー回路を設定します。
		/// </summary>
		/// <param name="value">呼出先のラダー回路を指定します。</param>
		protected void _SetCall( ILad value )
		{
			// Only one ladder's ArgsChanged is subscribed at a time, and the old one is detached
			// first so its later changes stop reaching this item.
			if( call != null )
			{
				call.ArgsChanged -= Call_ArgsChanged;
			}

			call = value;

			if( call != null )
			{
				call.ArgsChanged += Call_ArgsChanged;
			}

			IvProp( "Call" );

			// Args is rebuilt for the new ladder; for null the early return keeps the existing
			// list.
			_UpdateCall();
		}

		/// <summary>
		/// 呼出先のラダーを名称から探して接続します。
		/// </summary>
		protected void _FindCall()
		{
			// The name match is exact and case-sensitive. No match, or any operation other than
			// Call, yields null, and the setter then runs _SetCall.
			Call = Operation?.E == Enum_HSCSOperation.Call
					? CallList.FirstOrDefault( _call => _call.Name.Equals( Value.Text ) )
					: null;
		}

		/// <summary>
		/// 引数リストを呼出先の引数に合わせて作り直します。
		/// </summary>
		protected void _UpdateCall()
		{
			if( call == null )
			{
				return;
			}

			// A snapshot is needed because args is replaced: fresh items are made for the ladder's
			// argument definitions and the old texts are copied into them.
			List<HSCSItemArg> ols = Args.ToList();

			args = new List<HSCSItemArg>();

			// Any placeholder without a LadArg (as made by Load from a header) means definitions
			// cannot be matched, so texts are copied by position. Example: old texts D0, D1 and a
			// ladder with three arguments give D0, D1 and an empty third; a fourth old text would
			// be dropped.
			if( ols.Any( _oldarg => _oldarg.LadArg == null ) )
			{
				// 古い情報が解らないので上から順番に入れ替えます。
				for( int i = 0 ; i < call.Args.Count ; i++ )
				{
					ILadArgVal	ladarg = call.Args[ i ];
					HSCSItemArg	arg = new HSCSItemArg( this, ladarg );

					if( i < ols.Count )
					{
						arg.Val.Text = ols[ i ].Val.Text;
					}

					args.Add( arg );
				}
			}
			else
			{
				// 古い情報を解るので名前からコピーして入れ直します。
				foreach( ILadArgVal ladarg in call.Args )
				{
					HSCSItemArg arg = new HSCSItemArg( this, ladarg );
					// Matching is by reference to the same ILadArgVal, so an argument that moved
					// position keeps its text. Newly added arguments start empty.
					HSCSItemArg old = ols.FirstOrDefault( _oldarg => _oldarg.LadArg == ladarg );

					if( old != null )
					{
						arg.Val.Text = old.Val.Text;
					}

					args.Add( arg );
				}
			}

			// Raised only when a ladder is set and the list was actually rebuilt.
			IvProp( "Args" );
		}

		/// <summary>
		/// 複製します。
		/// </summary>
		/// <returns>複製したアイテムを返却します。</returns>
		public HSCSItem Clone( HSCS _parent )
		{
			// The copy is created under the given parent, so its variables come from that parent's
			// Root before Load fills them.
			HSCSItem returns = new HSCSItem( _parent );

			returns.Load( this );

			return	returns;
		}

		/// <summary>
		/// 読み込みます。
		/// </summary>
		/// <param name="that">対象を指定します。</param>
		public void Load( HSCSItem that )
		{
			Target.Text = that.Target.Text;
			// Operation is assigned before Value.Text so the value already has the matching type
			// when the text arrives. Call is then set explicitly, and its rebuilt Args are
			// replaced by clones of the source's arguments.
			Operation	= that.Operation;
			Value.Text	= that.Value.Text;
			Call		= that.Call;

			Args.Clear();

			foreach( HSCSItemArg arg in that.Args )
			{
				Args.Add( arg.Clone( this ) );
			}
		}

		/// <summary>
		/// 格納先を指定して保存します。
		/// </summary>
		/// <param name="hd">格納先を指定します。</param>
		public void Save( HSCSItemHeader hd )
		{
			// Slot 0 holds the target text and slot 1 the operation text.
			FileFormat.AllocHeaderString( hd, 0, target.Text );

			// Set and reset write their tagged form and return. Any other operation, including
			// null, falls through to the call form.
			switch( operation?.E )
			{
				case Enum_HSCSOperation.Set		:	FileFormat.AllocHeaderString( hd, 1, $@"#(SET {value.Text})" );	return;
				case Enum_HSCSOperation.Reset	:	FileFormat.AllocHeaderString( hd, 1, $@"#(RST {value.Text})" );	return;
			}

			StringBuilder builder = new StringBuilder();

			// The name is escaped so a parenthesis inside it cannot be mistaken for the argument
			// list, while arguments are joined unescaped. Example: name A with args D0 and K5
			// saves as 'A(D0,K5)'; with no args only 'A' is written.
			builder.Append( ToSavedString( value.Text ) );

			if( Args.Count > 0 )
			{
				builder.Append( @"(" );

				for( int i = 0 ; i < Args.Count ; i++ )
				{
					HSCSItemArg arg = Args[ i ];

					if( i > 0 )
					{
						builder.Append( @"," );
					}

					builder.Append( arg.Val?.Text ?? string.Empty );
				}

				builder.Append( @")" );
			}

			FileFormat.AllocHeaderString( hd, 1, builder.ToString() );
		}

		/// <summary>
		/// 格納元を指定して読込を行います。
		/// </summary>
		/// <param name="hd">格納元を指定します。</param>
		public void Load( HSCSItemHeader hd )
		{
			target.Text = FileFormat.GetString( hd.spTarget );

			// The stored text is tested against the set, reset and call patterns in that order,
			// and text matching none becomes a call name.
			string call = FileFormat.GetString( hd.spCallName );
			Match match;

			// 代入
			if( ( match = SetRegex.Match( call ) ).Success )
			{
				// The field is assigned without _SetOperation here, so the value's type is not
				// switched by this method.
				operation	= OperationList.FirstOrDefault( _oper => _oper.E == Enum_HSCSOperation.Set );
				value.Text	= match.Groups[ 1 ].Value;
			}
			// リセット
			else if( ( match = RstRegex.Match( call ) ).Success )
			{
				operation	= OperationList.FirstOrDefault( _oper => _oper.E == Enum_HSCSOperation.Reset );
				value.Text	= match.Groups[ 1 ].Value;
			}
			else if( ( match = CallRegex.Match( call ) ).Success )
			{
				operation	= OperationList.FirstOrDefault( _oper => _oper.E == Enum_HSCSOperation.Call );
				value.Text	= FromSavedString( match.Groups[ 1 ].Value );

				// 引数
				string[] rwtts = match.Groups[ 2 ].Value.Split( ',' );

				for( int i = 0 ; i < rwtts.Count() ; i++ )
				{
					// 要素の生成
					HSCSItemArg arg = null;

					// 引数の数が足りない場合は埋める。
					while( i >= Args.Count )
					{
						arg = new HSCSItemArg( this, null );

						Args.Add( arg );
					}

					arg		= Args[ i ];
					arg.Val.Text = rwtts[ i ];
				}
			}
			else
			{
				operation	= OperationList.FirstOrDefault( _oper => _oper.E == Enum_HSCSOperation.Call );
				// No parentheses were found, so the whole text, unescaped, becomes the call name;
				// this is the form Save writes for a call without arguments.
				value.Text	= call;
			}
		}

		/// <summary>
		/// バイナリライタに構造を保存します。
		/// </summary>
		/// <param name="bw">格納先を指定します。</param>
		public void Save( System.IO.BinaryWriter bw )
		{
			// Layout: target text, operation as Int32, value text, and, only for Call, an Int32
			// count followed by each argument text. Load(BinaryReader) reads the same order.
			bw.WriteSizedString( target.Text );
			bw.Write( (int)Operation.E );
			bw.WriteSizedString( value.Text );

			if( operation?.E == Enum_HSCSOperation.Call )
			{
				bw.Write( args.Count() );

				foreach( HSCSItemArg arg in args )
				{
					bw.WriteSizedString( arg.Val.Text );
				}
			}
		}

		/// <summary>
		/// バイナリリーダに構造を保存します。
		/// </summary>
		/// <param name="br">格納元を指定します。</param>
		public void Load( System.IO.BinaryReader br )
		{
			target.Text = br.ReadSizedString();

			Enum_HSCSOperation eoper = (Enum_HSCSOperation)br.ReadInt32();

			// First throws when the stored number matches no entry in OperationList.
			operation	= OperationList.First( _oper => _oper.E == eoper );

			value.Text	= br.ReadSizedString();

			// 関数コール
			if( operation?.E == Enum_HSCSOperation.Call )
			{
				int count = br.ReadInt32();

				// Call is resolved before the argument texts are read so that Args holds items for
				// the found ladder. Texts beyond Args.Count are still read, which keeps the stream
				// aligned, and then discarded.
				_FindCall();

				for( int i = 0 ; i < count ; i++ )
				{
					string val = br.ReadSizedString();

					if( i < args.Count() )
					{
						args[ i ].Val.Text = val;
					}
				}
			}
		}

		/// <summary>
		/// ラダー格納用に安全な型に変換します。
		/// </summary>
		/// <param name="text">変換を指定します。</param>
		/// <returns>変換された値を返却します。</returns>
		private string ToSavedString( string text )
		{
			StringBuilder builder = new StringBuilder();

			// Only '(' and ')' are escaped, as '&x', two hex digits and ';'. Example: 'f(x)'
			// becomes 'f&x28;x&x29;'.
			foreach( char chr in text )
			{
				if( chr == '(' || chr == ')' )
				{
					builder.Append( $@"&x{(byte)chr:X2};" );
				}
				else
				{
					builder.Append( chr );
				}
			}

			return	builder.ToString();
		}

		/// <summary>
		/// ラダー格納用から本来の型に戻します。
		/// </summary>
		/// <param name="text">変換を指定します。</param>
		/// <returns>変換された値を返却します。</returns>
		private string FromSavedString( string text )
		{
			StringBuilder builder = new StringBuilder();

			for( int i = 0 ; i < text.Length ; i++ )
			{
				if( text[ i ] == '&' )
				{
					// A sequence is decoded only when '&', 'x', two characters and ';' fit in the
					// remaining text; otherwise the '&' is copied as is.
					if( i + 4 < text.Length
						&& text[ i + 1 ] == 'x'
						&& text[ i + 4 ] == ';' )
					{
						byte chr = 0;

						// 数値を取得
						if( byte.TryParse( text.SafeSub( i + 2, 2 )
										, System.Globalization.NumberStyles.HexNumber
										, null, out chr ) )
						{
							builder.Append( (char)chr );
						}

						// Together with the loop's own increment this moves past the ';'. Example:
						// at '&x29;' a ')' is appended and scanning resumes after the sequence.
						i += 4;
					}
					else
					{
						builder.Append( text[ i ] );
					}
				}
				else
				{
					builder.Append( text[ i ] );
				}
			}

			return	builder.ToString();
		}

		/// <summary>
		/// ツリーに出力します。
		/// </summary>
		/// <returns>出力したツリーを返却します。</returns>
		public LadExTree GetTree()
		{
			LadExTree returns = new LadExTree( "Item" );

			// Operation
			{
				// Operation is written as its display text, which Load(ILadExTree) matches against
				// the OperationList entries.
				returns.Children.Add( new LadExTree( "Operation", Operation.ToString() ) );
			}

			// Target
			{
				returns.Children.Add( new LadExTree( "Target", Target ) );
			}

			// Value
			{
				returns.Children.Add( new LadExTree( "Value", Value ) );
			}

			// Arguments
			if( operation?.E == Enum_HSCSOperation.Call )
			{
				LadExTree args = new LadExTree( "Arguments" );
				args.IsConstLength = false;

				returns.Children.Add( args );

				foreach( HSCSItemArg arg in this.args )
				{
					args.Children.Add( new LadExTree( "Argument", arg.Val ) );
				}
			}

			return	returns;
		}

		/// <summary>
		/// ツリーから取得します。
		/// </summary>
		/// <param name="tree">取得を指定します。</param>
		public void Load( ILadExTree tree )
		{
			for( int i = 0 ; i < tree.Count ; i++ )
			{
				ILadExTree child = tree[ i ];

				if( child != null )
				{
					switch( child.Name )
					{
						// A display text with no match sets Operation to null. Unknown names and
						// null children are skipped.
						case "Operation"	:	Operation	= OperationList.FirstOrDefault( _operation => _operation.ToString().Equals( child.Data.ToString() ) );	break;
						case "Target"		:	target.Text	= child.Data.ToString();																				break;
						case "Value"		:	value.Text	= child.Data.ToString();																				break;

						case "Arguments":
							// Argument texts go into existing Args by index, and extra tree
							// entries are ignored.
							for( int c = 0 ; c < child.Count ; c++ )
							{
								ILadExTree arg = child[ c ];

								if( c < args.Count() )
								{
									args[ c ].Val.Text = arg.Data.ToString();
								}
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// 構造に誤りがある場合は構造の誤りを取得します。
		/// </summary>
		/// <returns>誤りのボックスを返却します。</returns>
		public ILadExError GetError()
		{
			// Checks run in order and the first failure is returned: target, value for set and
			// reset, the ladder name for calls, then each argument. Null means no error.
			if( target.Error != null )
			{
				return	new LadExError( target.Error.ToString() );
			}

			// For calls the value holds a ladder name, so its own error is ignored and the name is
			// checked against CallList instead.
			if( value.Error != null
				&& Operation.E != Enum_HSCSOperation.Call )
			{
				return	new LadExError( value.Error.ToString() );
			}

			// コール先の有無
			if( !CallList.Any( _call => _call.Name.Equals( value.Text ) )
				&& Operation.E == Enum_HSCSOperation.Call )
			{
				return	new LadExError( string.Format( Resources.Format_ConnotFound_0Program, value.Text ) );
			}

			foreach( HSCSItemArg arg in args )
			{
				if( arg.Val.Error != null )
				{
					return	new LadExError( arg.Val.Error.ToString() );
				}
			}

			return	null;
		}

		// == 外部通知 =============================

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void IvProp( string name )
		{
			PropertyChanged?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( name ) );
		}

		// == 内部通知 =============================

		internal void IvAfterLadAll()
		{
			// Re-resolves Call from the current Value text against CallList.
			_FindCall();
		}

		private void Call_ArgsChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			// Replace and Reset rebuild the whole list. Add and Remove patch Args in place,
			// keeping it index-aligned with the ladder's arguments.
			switch( e.Action )
			{
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Reset  :
					_UpdateCall();
					break;

				case NotifyCollectionChangedAction.Add:
					if( e.NewItems != null )
					{
						// Walking the new items backwards while inserting each at NewStartingIndex
						// keeps their original order. Example: items a, b at index 1 insert b and
						// then a at 1, which gives a, b.
						for( int i = e.NewItems.Count - 1 ; i >= 0 ; i-- )
						{
							if( e.NewItems[ i ] is ILadArgVal )
							{
								ILadArgVal ladarg = (ILadArgVal)e.NewItems[ i ];
								HSCSItemArg arg = new HSCSItemArg( this, ladarg );

								args.Insert( e.NewStartingIndex, arg );
							}
						}
					}
					break;

				case NotifyCollectionChangedAction.Remove:
					if( e.OldItems != null )
					{
						// Each removal shifts the next removed element down to OldStartingIndex,
						// so removing there Count times drops the whole block.
						for( int i = 0 ; i < e.OldItems.Count ; i++ )
						{
							args[ e.OldStartingIndex ].Dispose();
							args.RemoveAt( e.OldStartingIndex );
						}
					}
					break;
			}
		}

		private void OnValuePropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
		{
			// A changed name re-resolves Call, so editing the value connects to the named ladder.
			if( e.PropertyName.Equals( "Text" ) )
			{
				_FindCall();
			}
		}
	}
}
