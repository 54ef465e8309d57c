/*
 * Holds one argument value of a call item and picks its variable type from the called ladder's
 * argument definition. The data type selects BOOL, WORD, DWORD or FLOAT. Get access selects the
 * wider input device list, and any other access selects the narrower writable list. Items made
 * without a definition are placeholders typed Any. The types are static, built once by the first
 * argument that reaches a Root, and shared by all arguments.
 */
using System.Linq;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;

namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
	/// <summary>
	/// HSCS用引数格納アイテム
	/// </summary>
	public class HSCSItemArg
	{
		public static ILadValType	ValType_Bool_In		;
		public static ILadValType	ValType_Bool_InOut	;
		public static ILadValType	ValType_Word_In		;
		public static ILadValType	ValType_Word_InOut	;
		public static ILadValType	ValType_DWord_In	;
		public static ILadValType	ValType_DWord_InOut	;
		public static ILadValType	ValType_Float_In	;
		public static ILadValType	ValType_Float_InOut	;
		public static ILadValType	ValType_Any			;

		// 親
		private HSCSItem			parent;

		// ラダー用引数
		private ILadArgVal			ladarg;

		// 値
		private ILadVal				val;

		public HSCSItemArg( HSCSItem _parent, ILadArgVal _ladarg )
		{
			parent		= _parent;
			ladarg		= _ladarg;

			// Root is reached through the parent chain, so an argument without a full chain gets
			// no value and no types.
			if( Root != null )
			{
				if( ValType_Bool_In == null )
				{
					ValType_Bool_In = Root.CreateValType( Enum_IValDataType.BOOL, "M0", "X0", "Y0", "S0", "C0", "T0", "LB0" );
				}

				if( ValType_Bool_InOut == null )
				{
					ValType_Bool_InOut = Root.CreateValType( Enum_IValDataType.BOOL, "M0", "Y0", "S0", "LB0" );
				}

				if( ValType_Word_In == null )
				{
					ValType_Word_In = Root.CreateValType( Enum_IValDataType.WORD, "D0", "V0", "Z0", "CV0", "TV0", "AI0", "AO0", "LW0", "K0", "H0", "K4M0", "K4X0", "K4Y0" );
				}

				if( ValType_Word_InOut == null )
				{
					ValType_Word_InOut = Root.CreateValType( Enum_IValDataType.WORD, "D0", "V0", "Z0", "AO0", "LW0" );
				}

				if( ValType_DWord_In == null )
				{
					ValType_DWord_In = Root.CreateValType( Enum_IValDataType.DWORD, "D0", "CV200", "LD0", "K0", "H0", "K4M0", "K4X0", "K4Y0" );
				}

				if( ValType_DWord_InOut == null )
				{
					ValType_DWord_InOut = Root.CreateValType( Enum_IValDataType.DWORD, "D0", "LD0" );
				}

				if( ValType_Float_In == null )
				{
					ValType_Float_In = Root.CreateValType( Enum_IValDataType.FLOAT, "D0", "LF0", "K0" );
				}

				if( ValType_Float_InOut == null )
				{
					ValType_Float_InOut = Root.CreateValType( Enum_IValDataType.FLOAT, "D0", "LF0" );
				}

				if( ValType_Any == null )
				{
					ValType_Any = Root.CreateValType( Enum_IValDataType.Any );
				}

				if( ladarg != null )
				{
					// Data types other than the four listed leave val null.
					switch( ladarg.Dat.E )
					{
						// Example: a BOOL argument with Get access accepts X, C and T devices,
						// which the InOut list does not include.
						case Enum_IValDataType.BOOL		: val = Root.CreateVal( ladarg.Acc.E == Enum_ILadArgAccess.Get ? ValType_Bool_In	: ValType_Bool_InOut	);	break;
						case Enum_IValDataType.WORD		: val = Root.CreateVal( ladarg.Acc.E == Enum_ILadArgAccess.Get ? ValType_Word_In	: ValType_Word_InOut	);	break;
						case Enum_IValDataType.DWORD		: val = Root.CreateVal( ladarg.Acc.E == Enum_ILadArgAccess.Get ? ValType_DWord_In	: ValType_DWord_InOut	);	break;
						case Enum_IValDataType.FLOAT	: val = Root.CreateVal( ladarg.Acc.E == Enum_ILadArgAccess.Get ? ValType_Float_In	: ValType_Float_InOut	);	break;
					}
				}
				else
				{
					val	= Root.CreateVal( ValType_Any );
				}
			}
		}

		/// <summary>
		/// 解放時の処理。
		/// </summary>
		public void Dispose()
		{
			val?.Dispose();

			parent	= null;
			val		= null;
		}

		/// <summary>
		/// 親を取得します。
		/// </summary>
		public HSCSItem Parent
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
				// Three levels up: the item, its HSCS, then that HSCS's Parent.
				return	parent?.Parent?.Parent;
			}
		}

		/// <summary>
		/// ラダー用引数を取得します。
		/// </summary>
		public ILadArgVal LadArg
		{
			get
			{
				return	ladarg;
			}
		}

		/// <summary>
		/// 値を取得します。
		/// </summary>
		public ILadVal Val
		{
			get
			{
				return	val;
			}
		}

		/// <summary>
		/// 複製します。
		/// </summary>
		/// <returns>複製したアイテムを返却します。</returns>
		public HSCSItemArg Clone( HSCSItem _parent )
		{
			// The copy keeps the same argument definition, so it gets the same value type under
			// the new parent before the text is copied.
			HSCSItemArg returns = new HSCSItemArg( _parent, ladarg );

			returns.Load( this );

			return	returns;
		}

		/// <summary>
		/// 読み込みます。
		/// </summary>
		/// <param name="that">対象を指定します。</param>
		public void Load( HSCSItemArg that )
		{
			val.Text = that.Val.Text;
		}
	}
}
